/*
 * Fuel pickup that stays hidden until enough grass has been mowed, then bounces out of the mowed
 * spot so the player can collect it. Seed subscribes to Logic's mow event and rolls a grass
 * threshold. OnGrassMowed calls Spawn once the reported count reaches that threshold. Update then
 * animates the bounce and turns on pickup through PickableItem when it lands. Collecting it
 * reports to Logic and destroys the object.
 */
using UnityEngine;

public class Fuel : PickableItem
{
	public GrassCountConfig _config;

	public float _bounceTime;

	public float _bounceHeight;

	public float _radius;

	public int SpawnGrassValue
	{
		get
		{
			return p_grass;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		if (p_logic == null)
		{
			p_logic = Logic.Instance;
		}

		// The item is not subscribed yet and cannot be collected until the bounce has landed;
		// Update stays off until Spawn runs.
		p_callbackOn = false;
		p_pickable = false;
		enabled = false;
	}

	protected override void Update()
	{
		base.Update();

		p_counter += Time.deltaTime;

		// Progress runs from 0 to 1 over _bounceTime; with _bounceTime 0.5, after 0.25 s t is 0.5
		// and the item has covered half its horizontal offset.
		float t = p_counter/_bounceTime;
		if (t >= 1)
		{
			t = 1;
			p_pickable = true;
		}
		float height = _bounceHeight*Mathfx.Bounce(t);
		float x = Mathfx.Lerp(0, p_finalGroundPos.x, t);
		float y = Mathfx.Lerp(0, p_finalGroundPos.y, t);

		// The y component of the ground offset is applied along world z.
		transform.position = p_initialPos+new Vector3(x, height, y);
	}

	void OnDestroy()
	{
		if (p_callbackOn)
		{
			Logic logic = Logic.Instance;
			p_callbackOn = false;
			if (logic != null)
				logic._onGrassMowed -= OnGrassMowed;
		}
	}

	private void OnGrassMowed(int i_count, Vector3 i_position)
	{
		// Unsubscribes before spawning so the fuel appears only once.
		if (i_count >= p_grass)
		{
			p_callbackOn = false;
			Logic.Instance._onGrassMowed -= OnGrassMowed;
			Spawn(i_position);
		}
	}

	public void Seed()
	{
		p_callbackOn = true;
		Logic.Instance._onGrassMowed += OnGrassMowed;
		gameObject.SetActiveRecursively(false);

		// A Gaussian roll centred between the limits with a quarter of the range as spread. The
		// operands are ints, so min 10 and max 25 give mean 17 and spread 3 before the clamp.
		p_grass = Mathf.RoundToInt(CommonUtils.RandomNormal((_config._maxGrass+_config._minGrass)/2, (_config._maxGrass-_config._minGrass)/4));
		p_grass = Mathf.Clamp(p_grass, _config._minGrass, _config._maxGrass);
	}

	public void Spawn(Vector3 i_pos)
	{
		p_initialPos = i_pos;

		PacManMovement player = PacManMovement.Instance;

		// The landing offset depends on the player's rotation: Rotation0 moves it _radius along
		// +z, 90 along +x, 180 along -z and 270 along -x.
		if (player.Rotation == EActorRotation.Rotation0)
		{
			p_finalGroundPos.x = 0;
			p_finalGroundPos.y = _radius;
		}
		else if (player.Rotation == EActorRotation.Rotation90)
		{
			p_finalGroundPos.x = _radius;
			p_finalGroundPos.y = 0;
		}
		if (player.Rotation == EActorRotation.Rotation180)
		{
			p_finalGroundPos.x = 0;
			p_finalGroundPos.y = -_radius;
		}
		else if (player.Rotation == EActorRotation.Rotation270)
		{
			p_finalGroundPos.x = -_radius;
			p_finalGroundPos.y = 0;
		}

		p_counter = 0;

		enabled = true;
		gameObject.SetActiveRecursively(true);
	}

	protected override void PickedUp()
	{
		p_logic.FuelPickUp(this);

		GetComponentInChildren<Text3DSpawn>().AddText("+1 fuel", Text3DSpawn.TextTypes.Default, true);
		Destroy(gameObject);
	}

	Vector3 p_initialPos;

	Vector2 p_finalGroundPos;

	float p_counter;

	int p_grass;
	bool p_callbackOn;

	static Logic p_logic;
}
