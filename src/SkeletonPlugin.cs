/*
 * Drives a skeleton's animations from enemy AI hooks: starting the AI plays the run loop at a rate
 * tied to its speed, and Bury or Raise commands play the matching animation plus an optional
 * effect.
 */
using UnityEngine;


//Plugin del esqueleto
public class SkeletonPlugin : EnemyAIPlugin 
{
	public DFXSequence _buryEffect;
	public DFXSequence _raiseEffect;
	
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
		// The run animation rate is half the value MaxAbs derives from the two speed components.
		p_animMngr.SetSpeed(strMove, 0.5f*speed);
	}

	//La IA nos puede mandar comandos
	public override void Cmd(string i_name)
	{
		// Any other command name is ignored.
		if(i_name == "Bury")
		{
			p_animMngr.Play(strBury, false, 0);

			if(_buryEffect != null)
			{
				_buryEffect.Play();
			}
		}
		else if(i_name == "Raise")
		{
			p_animMngr.Play(strRise, false, 0);
			p_animMngr.Play(strMove, false, 0);

			if(_raiseEffect != null)
			{
				_raiseEffect.Play();
			}
		}
	}
	
	//Strings de animaciones
	private string strMove = "Esqueleto_correr";
	private string strRise = "Esqueleto_desenterrarse";
	private string strBury = "Esqueleto_enterrarse";
}
