/*
 * Drives the Animation component found on _transform or its children. Play either crossfades or
 * plays _clipName with _mode, optionally blending it to weight _blend. An empty clip name instead
 * stops and rewinds all animations. Stop halts and rewinds the clip unless _keepRunning is set.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Animation/Clip")]
public class DFXAnimationClipEffect : DFXTransformModifyEffect
{
  public string _clipName = string.Empty;
  /// <summary>
  /// Any negative value skips Blend; likewise a negative _fadeLength uses Play instead of
  /// CrossFade.
  /// </summary>
  public float _blend = -1;
  public float _fadeLength = -1;
  public bool _keepRunning = false;
  public PlayMode _mode;
  private Animation p_anim;
  #region DFXBaseEffect implementation

	public override void Play (float i_duration)
	{
		p_anim = null;
		if(_transform != null)
		{
			p_anim = _transform.GetComponentInChildren<Animation>();
			if(p_anim != null)
			{
			  if (_clipName.Length > 0)
			  {
          if (_fadeLength >= 0)
          {
            p_anim.CrossFade(_clipName, _fadeLength, _mode);
          }
          else
          {
            p_anim.Play(_clipName, _mode);
          }

          if (_blend >= 0)
          {
            p_anim.Blend(_clipName, _blend);
          }
			  }
        else//if no animation specified = stopping effect
			  {
				  p_anim.Stop();
				  p_anim.Rewind();
			  }
			}
		}
	}

	public override void Stop ()
	{
		if(p_anim != null)
		{
			if(_keepRunning == false)
			{
  			p_anim.Stop(_clipName);
	  		p_anim.Rewind(_clipName);
			}
			p_anim = null;
		}
	}
#endregion
}
