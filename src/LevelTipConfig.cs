/*
 * Serialized data for one in-level tip. LevelConfig.Generate copies these fields onto a trigger
 * object placed at _position.
 */
using UnityEngine;

[System.Serializable]
public class LevelTipConfig 
{
  public Vector2i _position;
	public string _tipId;
  public float _duration;
  public OnTriggerShowTip.EWhen _show;
  public string _lockId;
  public bool _isBlocking;
  /// <summary>
  /// When true, "ShopButton" is tweened instead of _tagToBeTweened.
  /// </summary>
  public bool _shopButtonEffect;
  public string _tagToBeTweened;

  public bool _isImportant;

  public LevelTriggerConfig _trigger;
}
