/*
 * Sets the sibling UILabel's text to GLang's text for _key at Start or on Translate, fetching the
 * label first when needed.
 */
using UnityEngine;

public class LocalizedUILabel : MonoBehaviour
{
	public string _key;

	UILabel p_label;

	void Start()
	{
		Init();
		Translate();
	}

	void Init()
	{
		p_label = GetComponent<UILabel>();
	}

	public void Translate()
	{
		if(p_label == null) Init();
		if(p_label == null) return;

		p_label.text = GLang.TextGet(_key);
	}
	public void Translate(string i_key)
	{
		_key = i_key;
		Translate();
	}
}
