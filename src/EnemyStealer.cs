using UnityEngine;

[RequireComponent(typeof(Collider))]
public class EnemyStealer : MonoBehaviour
{
	private enum EState
	{
		Idle, Going, Result, Returning
	}

	public float _idleTime; 		//Tiempo que está quieta y espera
	public float _goingSpeed;		//Velocidad con la que va
	public float _returningSpeed;		//Velocidad con la que retrocede
	public DFXSequence _idleEffect;		//Secuencia en idle
	public DFXSequence _idleToGoingEffect;	//Al ir a por el coge coge
	public DFXSequence _winEffect;		//Efecto de éxito
	public DFXSequence _looseEffect;	//Efecto de fracaso
	public DFXSequence _returnEffect;	//Secuencia de preparación para volver
	public DFXSequence _returnToIdleEffect;	//Secuencia de vuelta a la normalidad

	private Transform p_me;			//Mi Transform
	private CharacterController p_controller;	//Controlador
	
	private EState p_state;			//Estado actual
	private float p_idleCounter; 		//Contador en idle

	//Power up
	private PowerUp p_powerUp;		//Power Up a por el que vamos
	private Vector2i[] p_route;		//Ruta a por el power up
	private int p_routeIndex;		//Indice de los puntos dentro de la ruta
	private Vector3 p_targetPoint;		//Punto al que me muevo
	
	//Movimiento
	private Vector3 p_originalPosition;	//Posición original
	private float p_speed;			//Velocidad

	private bool p_running;			//¿Está corriendo el juego?
	
	//MonoBehaviour
	private void Start()
	{
		//El juego está corriendo
		p_running = true;

		//Referencias
		p_me = transform;
		p_controller = GetComponent<CharacterController>();
		
		//Posición original
		p_originalPosition = p_me.position;

		//Config efectos
		ConfigEffect(_idleEffect, OnIdleFinished);
		ConfigEffect(_idleToGoingEffect, OnIdleToGoingFinished);
		ConfigEffect(_winEffect, OnResultFinished);
		ConfigEffect(_looseEffect, OnResultFinished);
		ConfigEffect(_returnEffect, OnReturnFinished);
		ConfigEffect(_returnToIdleEffect, OnReturnToIdleFinished);
		
		//Estado inicial
		Idle();
	}

	private void Update()
	{
		// When the level starts or stops, show or hide the enemy. On stop, snap it back to its
		// start and reset to idle so the next run begins fresh.
		if(Singleton<GVars, SingletonStandardPolicy>.Instance._levelRunning != p_running)
		{
			p_running = Singleton<GVars, SingletonStandardPolicy>.Instance._levelRunning;
			CommonUtils.VisibilitySet(gameObject, p_running);
			
			if(!p_running)
			{
				p_me.position = p_originalPosition;
				Idle();
			}
		}
		
		if(p_running)
		{
			switch(p_state)
			{
				case EState.Idle:
					p_idleCounter += Time.deltaTime;
					if(p_idleCounter >= _idleTime)
					{
						p_idleCounter = 0.0f;
						PowerUpCheck();
					}
					break;
				case EState.Result:
					break;
				case EState.Going:
				case EState.Returning:
					Move();
					break;
			}
		}
	}

	private void OnTriggerEnter(Collider i_other)
	{
		if(i_other.CompareTag("Player"))
		{
			// Only Going and Returning react to the player. Idle and Result ignore contact, so
			// Loose cannot fire twice.
			if(p_state != EState.Idle && p_state != EState.Result)
			{
				Loose();
			}
		}
	}

	private void Move()
	{
		if(p_speed > 0.0f)
		{
			Vector3 direction;
			bool endOfTravel = false;

			direction = p_targetPoint - p_me.position;
			Vector3 trans = (direction.normalized)*Time.deltaTime*p_speed;
			// Clamp the last step to the remaining distance so it lands exactly on the target.
			// That landing is what marks the end of the leg.
			if(Time.deltaTime*p_speed >= direction.magnitude)
			{
				endOfTravel = true;
				trans = direction;
			}
			
			//Miramos al destino
			p_me.LookAt(p_targetPoint);

			// The CharacterController is optional. Without one the enemy moves by a plain world
			// translate, which ignores collisions.
			if(p_controller != null)
			{
				p_controller.Move(trans);
			}
			else
			{
				p_me.Translate(trans, Space.World);
			}

			//Fin del movimiento?
			if(endOfTravel)
			{
				bool finish = false;
				if(p_route == null)
				{
					finish = true;
				}
				else 
				{
					//Ruta de ida?
					if(p_state == EState.Going)
					{
						// Going walks the route forward. Returning walks it backward from the
						// index where it stopped, ending at index 0.
						p_routeIndex++;
						if(p_routeIndex >= p_route.Length)
						{
							finish = true;
						}
					}
					else
					{
						p_routeIndex--;
						if(p_routeIndex < 0)
						{
							finish = true;
						}
					}
				}

				//Lo que prosiga
				if(finish)
				{
					EndOfTravel();
				}
				else
				{
					p_targetPoint = Singleton<PacManMovement, SingletonStandardPolicy>.Instance.GetTiledMap.Tile2World(p_route[p_routeIndex]);
				}
			}
		}
	}

	//Estados
	private void Idle()
	{
		p_state = EState.Idle;
		p_idleCounter = 0.0f;
		p_speed = 0.0f;

		//Efecto
		if(_idleEffect != null)
		{
			_idleEffect.Play();
		}
	}

	//Comprobamos si merece la pena ir a por el power up
	private void PowerUpCheck()
	{
		p_powerUp = PowerUp.NearestTo(p_me);
		if(p_powerUp != null)
		{
			// Without a route the target is the power-up itself, and the return goes straight back
			// to the original position.
			p_targetPoint = p_powerUp.transform.position;
			p_routeIndex = 0;
			p_route = p_powerUp._stealerRoute;
			if(p_route != null)
			{
				p_targetPoint = Singleton<PacManMovement, SingletonStandardPolicy>.Instance.GetTiledMap.Tile2World(p_route[p_routeIndex]);
			}
			Go();
		}
	}

	private void Go()
	{
		p_state = EState.Going;
		
		//Efectos
		if(_idleEffect != null)
		{
			_idleEffect.Stop();
		}
		
		//Efecto de arranque, o ir directamente?
		if(_idleToGoingEffect != null)
		{
			// With a start effect, speed stays zero until OnIdleToGoingFinished sets _goingSpeed.
			p_speed = 0.0f;
			_idleToGoingEffect.Play();
		}
		else
		{
			p_speed = _goingSpeed;
		}
	}

	private void Return()
	{
		p_state = EState.Returning;
		
		//El punto final es el inicial (si no hay ruta)
		if(p_route == null)
		{
			p_targetPoint = p_originalPosition;
		}
		
		if(_returnEffect != null)
		{
			p_speed = 0.0f;
			_returnEffect.Play();
		}
		else
		{
			p_speed = _returningSpeed;
		}
	}

	//Fin del viaje
	private void EndOfTravel()
	{
		p_speed = 0.0f;
		
		//Final en el power up?
		if(p_state == EState.Going)
		{
			// Check the nearest power-up again, so one that was taken or replaced in the meantime
			// counts as a failure.
			if(p_powerUp != null && PowerUp.NearestTo(p_me) == p_powerUp)
			{
				p_powerUp.Stolen();
				Win();
			}
			else
			{
				Loose();
			}
		}
		//Final de vuelta en idle
		else
		{
			if(_returnToIdleEffect != null)
			{
				_returnToIdleEffect.Play();
			}
			else
			{
				Idle();
			}
		}

	}

	//Resultados
	private void Win()
	{
		Result(_winEffect);
	}
	private void Loose()
	{
		//Vuelta unos pasos atrás, sobre la ruta (si hubiera)
		if(p_state == EState.Going && p_route != null && p_routeIndex > 0)
		{
			p_routeIndex--;
			p_targetPoint = Singleton<PacManMovement, SingletonStandardPolicy>.Instance.GetTiledMap.Tile2World(p_route[p_routeIndex]);
		}
		Result(_looseEffect);
	}
	private void Result(DFXSequence i_seq)
	{
		//Sin secuencia -> No hay resultado final, volvemos directamente
		if(i_seq == null)
		{
			Return();
		}
		else
		{
			p_state = EState.Result;
			p_speed = 0.0f;
			i_seq.Play();
		}
	}

	private void ConfigEffect(DFXSequence i_seq, System.Action<DFXSequence> i_callback)
	{
		if(i_seq != null)
		{
			i_seq.SetTarget(gameObject);
			// The state chain moves on through these stop callbacks. Each effect's end triggers
			// the next transition.
			i_seq._onStopCallback += i_callback;
		}
	}

	//Fin de los efectos
	private void OnIdleFinished(DFXSequence i_seq)
	{
		// The idle effect loops by replaying itself, but only while the state is still Idle.
		if(p_state == EState.Idle)
		{
			_idleEffect.Play();
		}
	}
	private void OnIdleToGoingFinished(DFXSequence i_seq)
	{
		p_speed = _goingSpeed;
	}
	private void OnResultFinished(DFXSequence i_seq)
	{
		Return();
	}
	private void OnReturnFinished(DFXSequence i_seq)
	{
		p_speed = _returningSpeed;
	}
	private void OnReturnToIdleFinished(DFXSequence i_seq)
	{
		Idle();
	}
}
