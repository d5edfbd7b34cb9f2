using UnityEngine;

/// <summary>
/// A monster that walks straight the way its _speed points (its generator sets it from the monster's
/// rotation) and turns back where the way is shut.
/// </summary>
public class EnemyLinear : EnemyBase
{
	protected override void Init()
	{
		base.Init();
		p_movementReq = Mathf.Abs(_speed.x) > Mathf.Abs(_speed.y) ? new Vector2i(System.Math.Sign(_speed.x), 0) : new Vector2i(0, System.Math.Sign(_speed.y));
	}
}
