/*
 * Animates one slot reel by scrolling a UITexture's UV rect and stops it on a chosen item.
 * Enabling the component calls Run, which picks the target and a random start offset. Update then
 * accelerates over _initTime, spins for _onTime, and slows to _brakeSpeed over _stopTime. Finally
 * it keeps turning until the offset reaches the target, where it stops, plays the end sound and
 * raises _onFinished.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UITexture))]
public class SlotMachineCylinder : MonoBehaviour
{
	public Vector2 _direction = Vector2.right;
	public float _speed = 10.0f;
	public float _brakeSpeed = 0.5f;

	public int _numItems = 2;
	public int _targetItem = -1;

	public float _initTime = 2.0f;
	public float _onTime = 10.0f;
	public float _stopTime = 4.0f;

	public string _slotEndAudio;


	public event Action<SlotMachineCylinder> _onFinished;

	/// <summary>
	/// Scroll offset in texture widths, brought back to at most 1 after each step.
	/// </summary>
	float p_desp;
	float p_speed;
	float p_time;
	float p_targetOffset;

	enum EState {Init, On, Stop, End};
	EState p_state;

	UITexture p_texture;



	void Awake()
	{
		p_texture = GetComponent<UITexture>();
	}



	void OnEnable()
	{
		Run();
	}



	void Update()
	{
		switch(p_state)
		{
		case EState.Init:
			{
				p_time += Time.deltaTime;
				// Linear ramp: with _speed 10 and _initTime 2, the speed is 5 after one second.
				p_speed = _speed * Mathf.Min(p_time, _initTime) / _initTime;
				if(p_time >= _initTime)
				{
					p_time = 0.0f;
					p_state = EState.On;
				}
			}
			break;
		case EState.On:
			{
				p_time += Time.deltaTime;

				if(p_time >= _onTime)
				{
					p_time = _stopTime;
					p_state = EState.Stop;
				}
			}
			break;
		case EState.Stop:
			{
				p_time -= Time.deltaTime;
				p_speed = _brakeSpeed + (_speed - _brakeSpeed) * Mathf.Max(0.0f, p_time) / _stopTime;

				if(p_time <= 0.0f)
				{
					p_state = EState.End;
				}
			}
			break;
		case EState.End:
			{
				// Stops only when this frame's step crosses the target from below, so the reel may
				// wrap once more before landing.
				if(p_desp < p_targetOffset && p_desp + p_speed * Time.deltaTime >= p_targetOffset)
				{
					p_desp = p_targetOffset;
					p_speed = 0.0f;
					enabled = false;

					Singleton<AudioManager, SingletonAutoCreatePolicy>.Instance[_slotEndAudio].Play(transform);

					if(_onFinished != null)
					{
						_onFinished(this);
					}
				};
			}
			break;
		}

		p_desp += p_speed * Time.deltaTime;

		while(p_desp > 1.0f)
		{
			p_desp--;
		}

		var t_rect = p_texture.uvRect;
		t_rect.x = _direction.x * p_desp;
		t_rect.y = _direction.y * p_desp;

		p_texture.uvRect = t_rect;
	}



	public void Run()
	{
		int t_targetitem = _targetItem;
		if(t_targetitem == -1)
		{
			t_targetitem = UnityEngine.Random.Range(0, _numItems);
		}

		p_state = EState.Init;
		p_desp = UnityEngine.Random.value;
		p_speed = 0.0f;
		p_time = 0.0f;

		// Item k of n maps to k/n, mirrored for negative directions; with 4 items, item 1 gives
		// 0.25, or 0.75 reversed. Zero becomes 1 so the target can be reached from below.
		p_targetOffset = t_targetitem * 1.0f / _numItems;
		if(_direction.x < 0.0f || _direction.y < 0.0f)
		{
			p_targetOffset = 1.0f - p_targetOffset;
		}

		if(p_targetOffset == 0.0f)
		{
			p_targetOffset = 1.0f;
		}

		enabled = true;
	}
}
