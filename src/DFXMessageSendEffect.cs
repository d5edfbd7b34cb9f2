/*
 * On Play, calls the method named _message on the affected object's components, and with
 * _recursive on its children's too, passing this effect itself as the argument.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Object/Send Message")]
public class DFXMessageSendEffect : DFXTransformModifyEffect
{
	public bool _recursive = false;
	public string _message = string.Empty;
	public string _parameter = string.Empty;
	public SendMessageOptions _options = SendMessageOptions.DontRequireReceiver;

	public override void Play( float i_duration )
	{
		if( _transform != null )
		{
			if( _recursive )
			{
				_transform.BroadcastMessage( _message, this, _options );
			}
			else
			{
				_transform.SendMessage( _message, this, _options );
			}
		}
	}
}
