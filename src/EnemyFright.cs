using UnityEngine;

/// <summary>
/// Makes its monster hide from the player: now and then (between _minTime and _maxTime seconds,
/// _avgTime on average) a player within _actionRadius tiles frightens it, and it hides (unseen,
/// untouchable and still) for _hideTime seconds.
/// </summary>
public class EnemyFright : MonoBehaviour
{
	public int _actionRadius = 3;
	public float _hideTime = 3f;
	public float _minTime = 2f;
	public float _maxTime = 7f;
	public float _avgTime = 3f;

	private EnemyBase p_enemy;
	private float p_timeLeft;
	private float p_hideLeft;

	private void Start()
	{
		p_enemy = GetComponent<EnemyBase>();
		p_timeLeft = CommonUtils.RandomNormal(_minTime, _avgTime, _maxTime);
	}

	private void Update()
	{
		if(p_hideLeft > 0.0f)
		{
			p_hideLeft -= Time.deltaTime;
			if(p_hideLeft <= 0.0f)
			{
				Hide(false);
			}
			return;
		}
		p_timeLeft -= Time.deltaTime;
		if(p_timeLeft > 0.0f)
		{
			return;
		}
		p_timeLeft = CommonUtils.RandomNormal(_minTime, _avgTime, _maxTime);
		Vector2i l_me = p_enemy.TileCoord, l_him = PacManMovement.Instance.TileCoord;
		if(Mathf.Abs(l_me.x - l_him.x) + Mathf.Abs(l_me.y - l_him.y) <= _actionRadius)
		{
			p_hideLeft = _hideTime;
			Hide(true);
		}
	}

	private void Hide(bool i_hidden)
	{
		p_enemy.Freeze = i_hidden ? _hideTime : 0.0f;
		foreach(Renderer l_renderer in GetComponentsInChildren<Renderer>(true))
		{
			l_renderer.enabled = !i_hidden;
		}
		collider.enabled = !i_hidden;
	}
}
