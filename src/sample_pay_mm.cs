/*
 * Holds one parsed purchase result and drives a test screen: Start initializes the binding and
 * subscribes, three buttons request purchases with different pay codes, and the callback prints
 * each MMResponse field to a GUIText and the log.
 */
using UnityEngine;

public class MMResponse
{
	//计费订单 交易ID
	public string TradeID { get; set; }
	//Paycode
	public string Paycode { get; set; }
	//订单订购ID
	public string OrderID { get; set; }
	/// <summary>
	/// Numeric value parsed from the 'code' key; 0 when absent.
	/// </summary>
	public int Code{ get; set;}
	//true false
	public bool IsSuccess {get;set;}
}

public class sample_pay_mm : MonoBehaviour {

    /// <summary>
    /// Must be assigned; OnPurchaseCallBack writes to it without a null check.
    /// </summary>
    public GUIText logText;

	// Use this for initialization
	void Start () {
	        //初始化
	        UnisocialNativeBinding.instance.Init("YOUR_MM_APP_ID", "YOUR_MM_APP_KEY");

	        //订阅回调事件
	        UnisocialNativeBinding.instance.OnCallBack += OnPurchaseCallBack;
        }
	
    // Update is called once per frame
    void Update()
    {
        // Escape or the Menu key quits the application.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
        {
            Application.Quit();
        }
    }

    void OnGUI()
    {
        if (GUILayout.Button("100个元宝", GUILayout.Height(100), GUILayout.Width(Screen.width)))
        {
			UnisocialNativeBinding.instance.purchase("YOUR_MM_PAYCODE_01");
        }
        if (GUILayout.Button("200个元宝", GUILayout.Height(100), GUILayout.Width(Screen.width)))
        {
			UnisocialNativeBinding.instance.purchase("YOUR_MM_PAYCODE_02");
        }
        if (GUILayout.Button("300个元宝", GUILayout.Height(100), GUILayout.Width(Screen.width)))
        {
			UnisocialNativeBinding.instance.purchase("YOUR_MM_PAYCODE_03");
        }
    }

	/// <summary>
	/// Runs synchronously inside MMIapHandler when a result arrives.
	/// </summary>
	void OnPurchaseCallBack(MMResponse response)
	{
		var text = string.Format("isSuccess={0},\nPaycode={1},\nTradeID={2},\nOrderID={3},\ncode={4}\n", 
			response.IsSuccess, response.Paycode, response.TradeID, response.OrderID, response.Code);
		logText.text = text;
		Debug.Log(text);
	}
}
