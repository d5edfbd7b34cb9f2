using UnityEngine;

/// <summary>
/// A monster that walks its patrol points in turn, starting with the first; past the last it starts
/// again from the first, or with _reverseAtEnd walks them back in reverse order.
/// </summary>
public class EnemyPatrol : EnemyBase
{
	public Vector2i[] _patrolPoints;
	public bool _reverseAtEnd;

	protected int p_patrolPoint;
	protected bool p_patrolStarted;

	private int p_patrolStep = 1;

	protected override void Init()
	{
		base.Init();
		p_patrolPoint = 0;
		p_patrolStep = 1;
		p_patrolStarted = false;
	}

	protected override void AI()
	{
		base.AI();
		if(!p_patrolStarted)
		{
			PatrolNext();
		}
	}

	/// <summary>
	/// Heads for the next patrol point (the first one on the first call).
	/// </summary>
	protected void PatrolNext()
	{
		if(_patrolPoints == null || _patrolPoints.Length == 0)
		{
			return;
		}
		if(p_patrolStarted)
		{
			p_patrolPoint += p_patrolStep;
			if(p_patrolPoint >= _patrolPoints.Length || p_patrolPoint < 0)
			{
				if(_reverseAtEnd && _patrolPoints.Length > 1)
				{
					p_patrolStep = -p_patrolStep;
					p_patrolPoint += 2 * p_patrolStep;
				}
				else
				{
					p_patrolPoint = p_patrolStep > 0 ? 0 : _patrolPoints.Length - 1;
				}
			}
		}
		p_patrolStarted = true;
		p_movementReq = new Vector2i(_patrolPoints[p_patrolPoint].x - p_tileX, _patrolPoints[p_patrolPoint].y - p_tileY);
		p_movementReq.MakeUnitary();
		// Already there: on to the one after.
		if(p_movementReq.Equals(Vector2i.zero) && _patrolPoints.Length > 1)
		{
			PatrolNext();
		}
	}

	protected override void OnCenterCrossed(Vector2i i_tileIndex)
	{
		base.OnCenterCrossed(i_tileIndex);
		if(!p_patrolStarted || _patrolPoints == null || _patrolPoints.Length == 0)
		{
			return;
		}
		if(i_tileIndex.Equals(_patrolPoints[p_patrolPoint]))
		{
			PatrolNext();
		}
		else
		{
			// Keeps heading for the point, one axis at a time.
			p_movementReq = new Vector2i(_patrolPoints[p_patrolPoint].x - i_tileIndex.x, _patrolPoints[p_patrolPoint].y - i_tileIndex.y);
			p_movementReq.MakeUnitary();
		}
	}
}
