using UnityEngine;


//Plugin del zombi
public class ZombiPlugin : EnemyAIPlugin 
{
	private AnimationManager p_animMngr;	//AnimationManager
	
	public override void Init()
	{
		p_animMngr = GetComponentInChildren<AnimationManager>();
	}
	
	public override void AI()
	{
		//La típica IA clásica
	}

	public override void AI_Started()
	{
		float speed = CommonUtils.MaxAbs(_enemyAI._speed.x,_enemyAI._speed.y);
		
		//Animación normal
		p_animMngr.Play(strMove, false, 0);
		// The walk animation speed is twice the larger speed component. Example: 1.5 plays at 3.
		p_animMngr.SetSpeed(strMove, 2.0f*speed);
	}
	
	//Strings de animaciones
	private string strMove = "Zombi_andar";
}
