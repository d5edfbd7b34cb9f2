/*
 * One end of a paired teleport. When an object with PacManMovement enters, HUD buttons, joystick,
 * animation and movement are disabled and a chain runs: the enter effect plays here, then on the
 * partner Teleported runs the travel effect, Exit runs the exit effect, and TravelEnd gives
 * control back. Each step either waits for its effect's stop callback, which unsubscribes itself,
 * or calls the next step directly when no effect is assigned.
 */
using UnityEngine;

public class LevelTeleport : MonoBehaviour
{
	// Inspector variables
	public DFXSequence _enterEffect;
	public DFXSequence _travelEffect;
	public DFXSequence _exitEffect;
	
	// Private variables
	private LevelTeleport p_other;
	private Vector2i p_tilePos;
	private TiledMap p_map;
	private GameObject p_player;
	private GameObject p_wallInstance;
	
	// Private methods
	void OnTriggerEnter(Collider i_other)
	{
		PacManMovement movement = i_other.GetComponent<PacManMovement>();
		
		if (movement != null)
		{
			p_player = i_other.gameObject;
			PlayerDisable(movement);
			
			if (_enterEffect != null)
			{
				_enterEffect._onStopCallback += EnterEffectStop;
				_enterEffect.Play(p_wallInstance, p_player);
			}
			else p_other.Teleported(p_player);
		}
	}
	
	/// <summary>
	/// Stores the partner, tile and map. When PlaceObject returns false, it allows a movement
	/// exception at the tile toward the wall, shifts the object half a tile toward that wall,
	/// rotates it and fetches the wall instance. For example, Right at (4,2) uses the vertical wall
	/// at (5,2), a shift of +delta.x/2 and 270 degrees.
	/// </summary>
	public void ConfigSet(TiledMap i_map, Vector2i i_pos, MovementDirection i_wall, LevelTeleport i_other, Transform i_parent)
	{
		p_other = i_other;
		p_tilePos = i_pos;
		p_map = i_map;
		
		
		if (!i_map.PlaceObject(gameObject, i_pos, i_parent))
		{
			Vector3 delta = i_map._Delta;
			Vector3 translate = Vector3.zero;
			float yRot = 0;
			bool vertical = false;
			int wallXOffset = 0, wallZOffset = 0;
			
			i_map.MovementExceptionAllow(i_pos, i_wall);
			
			switch(i_wall)
			{
				// Down and any other direction fall here: a shift of half a tile toward negative z
				// and no rotation.
				default : // z--
					translate = new Vector3(0, 0, -delta.z * 0.5f);
					yRot = 0;
					break;
				case MovementDirection.Up : // z++
					translate = new Vector3(0,0,delta.z * 0.5f);
					yRot = 180;
					wallZOffset = 1;
					break;
				case MovementDirection.Right : // x++
					translate = new Vector3(delta.x * 0.5f, 0, 0);
					yRot = 270;
					vertical = true;
					wallXOffset=1;
					break;
				case MovementDirection.Left : // x--
					translate = new Vector3(-delta.x * 0.5f, 0, 0);
					yRot = 90;
					vertical = true;
					break;
			}
			
			// Up and Right add 1 to the wall index. When PlaceObject returns true, p_wallInstance
			// stays null and the effects receive it as it is.
			p_wallInstance = i_map.WallInstanceGet(
				new Vector2i(i_pos.x+wallXOffset, i_pos.y+wallZOffset), vertical);
		
			transform.Translate(translate);
			transform.Rotate(0, yRot, 0);		
		}
	}
	
	public void Teleported(GameObject i_player)
	{
		// Disabled so the arriving player does not trigger this end; TravelEnd enables it again.
		collider.enabled = false;
		p_player = i_player;
		SetPlayerLocation();
		TravelStart();
	}
	
	private void Exit()
	{
		SetPlayerLocation();
		
		if (_exitEffect != null)
		{
			_exitEffect._onStopCallback += ExitEffectStop;
			_exitEffect.Play(p_wallInstance, p_player);
		}
		else TravelEnd();
	}
	
	private void TravelStart()
	{
		if (_travelEffect != null)
		{
			_travelEffect._onStopCallback += TravelEffectStop;
			
			// The effect plays from this end's object to its partner's object.
			_travelEffect.Play(gameObject, p_other.gameObject);
		}
		else Exit();
	}
	
	private void ExitEffectStop(DFXSequence i_seq)
	{
		i_seq._onStopCallback -= ExitEffectStop;
		TravelEnd();
	}
	
	private void TravelEffectStop(DFXSequence i_seq)
	{
		i_seq._onStopCallback -= TravelEffectStop;
		Exit();
	}
	
	private void EnterEffectStop(DFXSequence i_seq)
	{
		i_seq._onStopCallback -= EnterEffectStop;
		p_other.Teleported(p_player);
	}
	
	private void SetPlayerLocation()
	{
		p_player.transform.position = p_map.Tile2World(p_tilePos);
		
		PacManMovement movement = p_player.GetComponent<PacManMovement>();
		
		if (movement != null)
		{
			movement.RotationSet(transform.localEulerAngles.y);
			movement.TilePosSet(p_tilePos);
		}
	}
	
	private void TravelEnd()
	{
		// Same as SetPlayerLocation, but it passes true to TilePosSet and then gives control back.
		p_player.transform.position = p_map.Tile2World(p_tilePos);
		
		PacManMovement movement = p_player.GetComponent<PacManMovement>();
		
		if (movement != null)
		{
			movement.RotationSet(transform.localEulerAngles.y);
			movement.TilePosSet(p_tilePos, true);
			PlayerEnable(movement);
		}
		
		collider.enabled = true;
	}
	
	private void PlayerDisable(PacManMovement i_movement)
	{
		HUDLogic.Instance.ButtonsEnableSet(false);
		JoystickControl.Instance.EnableSet(false);
		PlayerAnim.Instance.enabled = false;
		i_movement.enabled = false;
	}
	
	private void PlayerEnable(PacManMovement i_movement)
	{
		HUDLogic.Instance.ButtonsEnableSet(true);
		JoystickControl.Instance.EnableSet(true);
		PlayerAnim.Instance.enabled = true;
		i_movement.enabled = true;
	}
}
