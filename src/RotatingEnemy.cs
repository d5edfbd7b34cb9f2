using UnityEngine;

//Clase de paso de la configuración
[System.Serializable]
public class RotatingEnemyStep
{
	public float _waitTime;		//Tiempo de espera antes de girar
	public float _targetAngle;	//Angulo al que gira
	public float _rotationTime;	//Tiempo que tarda en girar
}

//Enemigo que gira respecto a un eje
public class RotatingEnemy : MonoBehaviour
{
	//Config
	public RotatingEnemyStep[] _config;

	//Campos de estado
	private int p_currentStep;		//Index de la config actual
	private float p_waitingCounter;		//Tiempo en espera antes de rotar
	private float p_movingCounter;		//Tiempo en rotación
	private Vector3 p_startingAngles;	//Angulos iniciales del paso actual
	private Vector3 p_targetAngles;		//Angulos de destino del paso actual

	private Transform p_me;			//Mi transform

	//MonoBehaviour
	private void Start()
	{
		//Campos
		p_me = transform;
		// Starts at -1 so the first advance picks step 0.
		p_currentStep = -1;	//Inicio en un estado cualquiera antes del primer paso
		p_waitingCounter = 0.0f;
		p_movingCounter = 0.0f;
	}

	private void Update()
	{
		if(p_waitingCounter > 0.0f)
		{
			p_waitingCounter -= Time.deltaTime;
		}
		else if(p_movingCounter > 0.0f)
		{
			p_movingCounter -= Time.deltaTime;
			// The counter counts down, so progress runs from 1 to 0. That is why Slerp takes
			// target first and start second. Example: _rotationTime 2 with 0.5 s left gives 0.25,
			// which is 75% of the way to the target.
			float progress = Mathf.Clamp01(p_movingCounter/_config[p_currentStep]._rotationTime);

			//Aplicamos una rotación utilizando un slerp progresivo, que nos evita hacer cálculos de ángulos a mano.
			//Le damos la vuelta a los valores porque queremos el otro ángulo coterminal
			p_me.eulerAngles = Vector3.Slerp(p_targetAngles, p_startingAngles, progress);
		}
		else if(_config == null || _config.Length == 0)
		{
			//Sin config no hay nada que hacer
			enabled = false;
		}
		else
		{
			//Nos pasamos al siguiente estado de la config, en loop
			p_currentStep = (p_currentStep+1) % _config.Length;
			p_waitingCounter = _config[p_currentStep]._waitTime;
			p_movingCounter = _config[p_currentStep]._rotationTime;

			//Angulos de partida del paso
			p_startingAngles = p_me.eulerAngles;

			//Giramos respecto al eje Y
			p_targetAngles = CommonUtils.Vector3AxisSet(p_startingAngles, _config[p_currentStep]._targetAngle, CommonUtils.EAxis.Y);
		}
	}

}
