/*
 * Bridges in-app purchases to an Android Java plugin: a lazily found or created singleton calls
 * the plugin's static instance through JNI for Init and purchase. MMIapHandler turns a
 * '&'-separated key=value result string into an MMResponse and raises OnCallBack, and OnDestroy
 * removes every subscriber. The sample calls Init before any purchase.
 */
using UnityEngine;

public class UnisocialNativeBinding : MonoBehaviour
{

#region 单例模式
	private static UnisocialNativeBinding s_instance = null;
	
	public static UnisocialNativeBinding instance
	{
		get
		{
			// Searches the scene first; a new object is created and kept across scene loads only
			// when none exists.
			if (s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(UnisocialNativeBinding)) as UnisocialNativeBinding;
			}
			if (s_instance == null)
			{
				GameObject obj = new GameObject("UnisocialNativeBinding");
				DontDestroyOnLoad(obj);
				s_instance = obj.AddComponent(typeof(UnisocialNativeBinding)) as UnisocialNativeBinding;
				Debug.Log("Could not locate an UnisocialNativeBinding object. UnisocialNativeBinding was Generated Automaticly");
			}
			
			return s_instance;
		}
	}
#endregion

		public delegate void CallBack(MMResponse response);

		public event CallBack OnCallBack;

		void Start ()
		{
		}

		public void Init(string appId, string appKey)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.belderenstudio.grumpyreaper.mm.UnisocialPlugin"))
			{
				using (AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("instance"))
				{
					jo.Call("Unity_Init", appId, appKey);
				}
			}
		}

		public void purchase(string payCode)
		{
			string sessionId = "asjfasdfsadf";

			using (AndroidJavaClass jc = new AndroidJavaClass("com.belderenstudio.grumpyreaper.mm.UnisocialPlugin"))
			{
				using (AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("instance"))
				{
					if(jo == null)
					{
						Debug.Log("--------------------------in purchase, jo == null----------------------------------");
					}
					else
					{
						jo.Call("Unity_purchase",payCode, sessionId);	
					}
				}
			}
		}
		        
		#region 计费回调Callback函数
		void MMIapHandler(string info)
		{
			Debug.Log("info=" + info);
			string[] strs = info.Split('&');		
			string orderId = string.Empty;
			string tradeID = string.Empty;
			string payCode = string.Empty;
			bool isSuccess = false;
			int returnCode = 0;				 
			MMResponse response = new MMResponse();
			// With fewer than three '&' parts nothing is parsed, so subscribers get empty strings,
			// false and 0.
			if(strs.Length >= 3)
			{
				// Matching uses case-sensitive substrings, so 'paycode' is tested before 'code',
				// which it contains; e.g. 'tradeID=T1&paycode=P1&result=1&code=0' yields IsSuccess
				// true, Code 0 and an empty OrderID.
				foreach(string str in strs)
				{
					if(str.Contains("tradeID"))
					{
						string[] infos = str.Split('=');
						tradeID = infos[1];
					}
					else if (str.Contains("paycode"))
					{
						string[] infos = str.Split('=');
						payCode = infos[1];
					}
					else if (str.Contains("orderID"))
					{
						string[] infos = str.Split('=');
						orderId = infos[1];
					}
					else if (str.Contains("result"))
					{
						string[] infos = str.Split('=');
						// Only a result of exactly 1 counts as success.
						isSuccess = (System.Convert.ToInt32(infos[1]) == 1);
					}
					else if (str.Contains("code"))
					{
						string[] infos = str.Split('=');
						returnCode = System.Convert.ToInt32(infos[1]);
					}
				}
			}
				
			response.TradeID = tradeID;
			response.OrderID = orderId;
			response.Paycode = payCode;
			response.IsSuccess = isSuccess;
			response.Code = returnCode;
			if (OnCallBack != null)
				OnCallBack(response);
		}
		#endregion

		void OnDestroy()
		{
			// Removing each delegate in turn leaves the event null, so the destroyed binding keeps
			// no subscriber references.
			if (OnCallBack != null)
			{
				var invocationList = OnCallBack.GetInvocationList();
				foreach (var ic in invocationList)
				{
					OnCallBack -= ic as CallBack;
				}
			}
		}
}
