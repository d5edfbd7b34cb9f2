/*
 * Registers the editor-assigned AnimationItem entries by clip name on Awake, and Play and Stop
 * dispatch to the matching item. Play runs the item's coroutine on this component. Reset fills
 * _animations from the clips already on the Animation component. Start disables the component,
 * which stops its per-frame callbacks but not the coroutines started from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Animation))]
public class AnimationManager : MonoBehaviour
{
	public AnimationItem[] _animations;

	protected Animation p_animation;
	protected bool p_initialized;
	protected Dictionary<string, AnimationItem> p_table = new Dictionary<string, AnimationItem>();

	public virtual void Reset()
	{
		ArrayList list = new ArrayList();
		foreach (AnimationState state in animation) {
			AnimationItem item = new AnimationItem();
			item._clipName = state.name;
			item._speed    = state.speed;
			item._wrapMode = state.wrapMode;
			list.Add(item);
		}
		_animations = (AnimationItem[])list.ToArray(typeof(AnimationItem));
	}

    public virtual void Awake()
    {
		Init();
    }

    public virtual void Start()
    {
		enabled = false;
    }

    /// <summary>
    /// Unknown clip names are ignored without error.
    /// </summary>
    public virtual void Play(string i_clipName, bool i_autoStop, float i_time = -1f)
    {
		if (p_table.ContainsKey(i_clipName)) {
			AnimationItem item = p_table[i_clipName];
			StartCoroutine(item.Play(i_autoStop, i_time));
		}
    }
	
    public virtual void Stop(string i_clipName)
    {
		if (p_table.ContainsKey(i_clipName)) {
			AnimationItem item = p_table[i_clipName];
			item.Stop();
		}
    }

	public virtual void StopAll()
	{
		foreach (AnimationItem item in p_table.Values) {
			item.Stop();
		}
		// Also stops clips that are not in the table.
		p_animation.Stop();
	}

	protected void Init()
	{
		if (!p_initialized) {
			p_animation = animation;

			foreach (AnimationItem item in _animations) {
				// The first item for each clip name wins; later duplicates and items whose clip is
				// missing from the Animation are skipped.
				if (!p_table.ContainsKey(item._clipName) && item.Init(p_animation)) {
					p_table.Add(item._clipName, item);
				}
			}
			p_initialized = true;
		}
	}

	/// <summary>
	/// Works on any clip on the Animation, registered or not, once Init has run.
	/// </summary>
	public void SetSpeed(string i_clipName, float i_speed)
	{
		if (p_initialized) {
			AnimationState state = p_animation[i_clipName];
			if (state != null) {
				state.speed = i_speed;
			}
		}
	}
}
