/*
 * Each coin bounces from where it spawned out to a random ground offset over _bounceTime and can
 * only be picked up once that bounce finishes. It flashes during its last _flashingTime seconds
 * and destroys itself once _liveTime has passed. Awake caches and hides the renderers and places
 * the coin on the tiled map. OnEnable then calls Spawn, which resets the counters, picks the
 * offset and height, and shows the renderers again. Update drives both the motion and the lifetime
 * from counters that accumulate Time.deltaTime. PickedUp reports the coin to the shared Logic
 * instance, shows the value text, plays a sound and destroys the object.
 */
using UnityEngine;

#region class Coin
public class Coin : PickableItem {

    #region Interface
    public int	_value;
    public float _bounceTime;
    public float _bounceMinHeight;
    public float _bounceMaxHeight;
    public float _radius;
    public float _liveTime;
    public float _flashingTime;
    #endregion

    #region Attributes
    private Vector3 p_initialPos;
    private float p_bounceHeight;
	private float p_bounceCounter;
    private Vector2 p_finalGroundPos;
    private float p_liveCounter;
    private float p_flashCounter;

    Renderer[] p_renderers;
    #endregion

    #region Debug
    /// <summary>
    /// Static, so every coin shares one Logic reference, and it is fetched only by the first coin
    /// to wake.
    /// </summary>
    private static Logic p_logic;
    #endregion

    #region Methods
    #region MonoBehaviour Methods
    protected override void Awake() {
        // Basic initializations
        base.Awake();

        // Store GameManager script instance
        // Warning: must exist
        if(p_logic == null) {
            p_logic = Singleton<Logic>.Instance;
        }
        
        // Hide initially
        p_renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in p_renderers) {
            r.enabled = false;
        }

        // Set tiled map
        Singleton<PacManMovement>.Instance.GetTiledMap.PlaceLevelObject(gameObject);

        // Being spawned
        p_pickable = false;
    }

    private void OnEnable() {
        Spawn();
    }

    protected override void Update() {
        // Parent
        base.Update();

		// Bounce it!
        p_bounceCounter += Time.deltaTime;
		// The fraction is clamped at 1, so the coin stays at its landing spot; for example,
		// _bounceTime 0.5 with 0.25 s elapsed gives 0.5.
		float fraction = p_bounceCounter / _bounceTime;
		if(fraction >= 1) {
			fraction = 1;
            p_pickable = true;
		}
        float bounce = p_bounceHeight * Mathfx.Bounce(fraction);
        float movX = Mathfx.Lerp(0, p_finalGroundPos.x, fraction);
        float movY = Mathfx.Lerp(0, p_finalGroundPos.y, fraction);
        // The ground offset's x maps to world X, its y maps to world Z, and the bounce curve
        // drives Y.
        transform.position = p_initialPos + new Vector3(movX,  bounce, movY);

        
        p_liveCounter += Time.deltaTime;

        // Check flashing start
        if (p_liveCounter > _liveTime-_flashingTime) {
            p_flashCounter += Time.deltaTime;
        }
        // Check life
        if(p_liveCounter > _liveTime) {
            Destroy(gameObject);
        }

        // Flash
        if (p_flashCounter > 0.1f) {
            foreach (Renderer r in p_renderers) {
                r.enabled = !r.enabled;
            }
            p_flashCounter = 0;
        }
    }
    #endregion

    #region Coin
    public void Spawn() {
        // Restore rotation
        transform.eulerAngles = new Vector3(0, 60, 0);

        // Reset parameters
        p_liveCounter = 0;
        p_bounceHeight = 0;
        p_flashCounter = 0;

        // Init pos
        p_initialPos = transform.position;

        // Final ground vector
        p_finalGroundPos.x = Random.Range(0, _radius);
        // x is random in [0, _radius] and y takes the rest, so x + y always equals _radius; for
        // example, radius 2 and x 0.5 give y 1.5.
        p_finalGroundPos.y = _radius - p_finalGroundPos.x;

        // Desviation from middle height
        p_bounceHeight = Random.Range(_bounceMinHeight, _bounceMaxHeight);

        // Visibility
        gameObject.SetActiveRecursively(true);
        foreach (Renderer r in p_renderers) {
            r.enabled = true;
        }
    }

    /// <summary>
    /// Spawn() must run first because it records the current position as p_initialPos; the override
    /// comes after it.
    /// </summary>
    public void Spawn(Vector3 i_pos) {
        // Set position
        Spawn();

        // Change position
        p_initialPos = i_pos;
    }
    #endregion

    #region PickableItem
    protected override void PickedUp() {
        // Coin Value
        p_logic.CoinPickUp(this);

        // Add text with the coin value
        GetComponentInChildren<Text3DSpawn>().AddText("+" + _value, Text3DSpawn.TextTypes.Default, true);

        // Sound
        Singleton<AudioManager, SingletonAutoCreatePolicy>.Instance["coin.pickup"].Play(transform);

        // Destroy prefab instance
        Destroy(gameObject);
    }
    #endregion
    #endregion
}
#endregion
