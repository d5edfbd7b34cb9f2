using UnityEngine;


//Plugin del fantasma
public class GhostPlugin : EnemyAIPlugin 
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

	/// <summary>
	/// Slowing down switches to the floating animation; speeding up switches to the flying loop.
	/// </summary>
	public override void OnSlowDown()
	{
		//Animación normal
		p_animMngr.Play(strIdle, false, 0);
	}
	public override void OnSpeedUp()
	{
		//Animación superokupada
		p_animMngr.Play(strMove, false, 0);
	}
	
	
	//Strings de animaciones
	private string strIdle = "Fantasma_flotar";
	private string strMove = "Fantasma_volar_loop";
}
