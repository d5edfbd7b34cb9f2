/*
 * Runs a stationary rabbit turret bound to one map tile. It hides while the player is adjacent
 * with no wall between them, reappears after a hide delay, and shoots projectiles on a cadence.
 * Update recomputes adjacency only after the player changes tile. It then either counts down the
 * hidden timer, or plays idle and fires, aiming ahead in continuous mode or at the player once a
 * child trigger has detected them. The Map setter ties the rabbit to its tile and to the map's
 * tile-destroyed event, which removes it when that tile goes.
 */
using UnityEngine;

[System.Serializable]
public class EnemyRabbitVisionMesh
{
    public ERabbitVision _vision;
    public Mesh _mesh;
}

public class EnemyRabbit : MonoBehaviour
{
    public DFXSequence _fireEffect;
    public DFXSequence _dieEffect;
    public DFXSequence _hideEffect;
    public DFXSequence _appearEffect;
    public DFXSequence _idleEffect;
    public Transform _burrow;
    public ERabbitVision _vision;
    public float _hitDistance;
    public bool _continuousFire;
    public float _cadence;
    public float _hitTime;
    public float _hideTime;
    public GameObject _projectile;
    /// <summary>
    /// Maps each vision setting to a detection mesh; Start uses the first entry whose _vision
    /// matches.
    /// </summary>
    public EnemyRabbitVisionMesh[] _visionConfig;

    private DFXSequence p_currentEffect;
    private GameObject p_player;
    private PacManMovement p_playerController;
    private Vector2i p_myTile;
    private TiledMap p_map;
    private bool p_callbackSet;
    private bool p_playerTileChanged;
    private bool p_playerNear;
    private bool p_playerDetected;
    private float p_cadenceCont;
    private bool p_hidden;
    private float p_hiddenCounter;
    private Vector3 p_delta;
    private Vector3 p_initialBurrowAngles;
    private RotatingEnemy p_rotationBehaviour;

    /// <summary>
    /// Must be assigned before Update's adjacency check runs, since it supplies p_map, the rabbit's
    /// tile and p_delta. p_callbackSet records the subscription so OnDestroy only unsubscribes
    /// after a map was set.
    /// </summary>
    public TiledMap Map
    {
        set
        {
            p_map = value;
            p_myTile = p_map.World2Tile(transform.localPosition);
            p_delta = p_map._Delta;
            p_map._onTileDestroyed += OnTileDestroyed;
            p_callbackSet = true;
        }
    }
    private void MapSet(TiledMap i_map)
    {
        Map = i_map;
    }

    private void OnDestroy()
    {
        if(p_callbackSet)
        {
            p_map._onTileDestroyed -= OnTileDestroyed;
        }
    }

    private void Start()
    {
        p_currentEffect = null;
        p_rotationBehaviour = GetComponent<RotatingEnemy>();
        p_playerController = Singleton<PacManMovement>.Instance;
        p_player = p_playerController.gameObject;
        p_playerTileChanged = true;
        p_playerNear = false;
        p_playerDetected = false;
        // The handler only raises a flag, so the adjacency test in Update runs once per player
        // tile change rather than every frame. Starting the flag true forces a first test.
        p_playerController.OnTileChange += (i_pos) =>
        {
            p_playerTileChanged = true;
        };

        MeshCollider col = GetComponentInChildren<MeshCollider>();
        if(col != null)
        {
            // Continuous fire needs no detection, so the vision child is destroyed. Otherwise it
            // is enabled and given the mesh for _vision; with no matching entry the mesh stays as
            // assigned.
            if(_continuousFire)
            {
                Destroy(col.gameObject);
            }
            else
            {
                col.enabled = true;
                col.renderer.enabled = true;
                foreach(EnemyRabbitVisionMesh vis in _visionConfig)
                {
                    if(_vision == vis._vision)
                    {
                        col.sharedMesh = vis._mesh;
                        col.GetComponent<MeshFilter>().sharedMesh = vis._mesh;
                        break;
                    }
                }
            }
            
        }
        if(_burrow != null)
        {
            p_initialBurrowAngles = _burrow.eulerAngles;
        }
    }

    private void OnTriggerEnterChild(Collider i_col)
    {
        if(i_col.CompareTag("Player"))
        {
            p_playerDetected = true;
        }
    }

    private void OnTriggerExitChild(Collider i_col)
    {
        if (i_col.CompareTag("Player"))
        {
            p_playerDetected = false;
        }
    }

    private void Update()
    {
        // Between levels the rabbit stays hidden, and the flag forces adjacency to be re-evaluated
        // as soon as the level runs.
        if(!Singleton<GVars>.Instance._levelRunning)
        {
            Hide();
            p_playerTileChanged = true;
            return;
        }
        //Is player near
        if(p_playerTileChanged)
        {
            p_playerNear = false;
            Vector2i playerCoord = p_playerController.TileCoord;

            if (p_myTile.x == playerCoord.x)//Can be top or bottom
            {
                if(p_myTile.y == playerCoord.y)//Same tiles
                {
                    p_playerNear = true;
                }
                else if(p_myTile.y == (playerCoord.y + 1))
                {
                    // A vertical neighbour counts as near only when no wall is found, and the wall
                    // is always looked up on the tile with the larger y. Example: rabbit (5,6) and
                    // player (5,5) check (5,6); rabbit (5,4) checks the player's (5,5). Horizontal
                    // neighbours do the same on the larger x, with the extra true argument.
                    p_playerNear = p_map.WallInstanceGet(p_myTile) == null;
                }
                else if (p_myTile.y == (playerCoord.y - 1))
                {
                    p_playerNear = p_map.WallInstanceGet(playerCoord) == null;
                }
            }
            else if (p_myTile.y == playerCoord.y)//Can be right or left
            {
                if (p_myTile.x == (playerCoord.x + 1))
                {
                    p_playerNear = p_map.WallInstanceGet(p_myTile, true) == null;
                }
                else if (p_myTile.x == (playerCoord.x - 1))
                {
                    p_playerNear = p_map.WallInstanceGet(playerCoord, true) == null;
                }
            }

            // Hide runs on each tile change that leaves the player near, which also resets the
            // hidden timer to _hideTime.
            if (p_playerNear)
            {
                Hide();
            }

            p_playerTileChanged = false;
        }
        if (p_hidden)
        {
            // The hidden countdown advances only while the player is away, so a rabbit next to the
            // player stays hidden indefinitely.
            if(!p_playerNear)
            {
                p_hiddenCounter -= Time.deltaTime;
                if(p_hiddenCounter <= 0)
                {
                    Appear();
                }
            }
        }
        else
        {
            bool canFire = false;

            // Idle starts whenever nothing is playing, such as after a fire or appear effect ends.
            // It also re-enables the rotation behaviour that Hide switched off.
            if(p_currentEffect == null || !p_currentEffect._isPlaying)
            {
                EffectPlay(_idleEffect, gameObject);
                if(p_rotationBehaviour != null)
                {
                    p_rotationBehaviour.enabled = true;
                }
            }
            if(_continuousFire)
            {
                canFire = true;
            }
            else
            {
                canFire = p_playerDetected;
            }
            
            p_cadenceCont -= Time.deltaTime;
            // Clamped at zero so the counter does not drift negative while firing is blocked. A
            // shot resets it to _cadence, so with _cadence 1.5 shots are at least 1.5 s apart.
            if(p_cadenceCont < 0)
            {
                p_cadenceCont = 0;
            }

            if (canFire && p_cadenceCont <= 0)
            {
                Fire();
            }
        }
    }

    private void LateUpdate()
    {
        if(_burrow != null)
        {
            // Runs after other updates and resets the burrow's world rotation every frame, so it
            // keeps its starting orientation even while the rabbit turns.
            _burrow.eulerAngles = p_initialBurrowAngles;
        }
    }
    //EVENTS
    private void OnTileDestroyed(TiledMap i_map, Vector2i i_tile)
    {
        // Only the rabbit's own tile matters. It unsubscribes and disables itself first, so no
        // Update or tile event runs during the death effect. The object is destroyed when that
        // effect stops, or at once if there is none.
        if (i_tile.Equals(p_myTile))
        {
            i_map._onTileDestroyed -= OnTileDestroyed;
            p_callbackSet = false;
            enabled = false;
            if(_dieEffect != null)
            {
                _dieEffect._onStopCallback += (DFXSequence a)=>
                {
                    Destroy(gameObject);
                };
                EffectPlay(_dieEffect);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

	//STATES
    private void Hide()
    {
        if(!p_hidden)
        {
            EffectPlay(_hideEffect, gameObject);
            // Without a hide effect, visibility is switched off directly.
            if(_hideEffect == null)//No effect was defined
            {
                CommonUtils.VisibilitySet(gameObject, false);
            }
            if (p_rotationBehaviour != null)
            {
                p_rotationBehaviour.enabled = false;
            }
        }
        p_hiddenCounter = _hideTime;
        p_hidden = true;
        p_playerDetected = false;
    }

    private void Appear()
    {
        if(p_hidden)
        {
            EffectPlay(_appearEffect, gameObject);
            if (_appearEffect == null)//No effect was defined
            {
                CommonUtils.VisibilitySet(gameObject, true);
            }
        }
        p_hidden = false;
    }

    private void Fire()
    {
        p_cadenceCont = _cadence;
        Vector3 target;
        if (_continuousFire)
        {
            // Aims _hitDistance ahead along the forward axis, scaled by p_delta.x. Example:
            // _hitDistance 3 with p_delta.x 0.5 targets 1.5 units ahead.
            target = transform.position + transform.TransformDirection(Vector3.forward) * _hitDistance*p_delta.x;
        }
        else
        {
            // Otherwise the target is a copy of the player's position at the moment of firing.
            target = new Vector3(p_player.transform.position.x, p_player.transform.position.y, p_player.transform.position.z);
        }
        GameObject shot = (GameObject)Instantiate(_projectile, transform.position, Quaternion.identity);
        shot.GetComponent<RabbitShot>().Shot(target, _hitTime);
        EffectPlay(_fireEffect, gameObject, shot);
    }

    //############## EFFECTS
    private void EffectStop()
    {
        if (p_currentEffect != null)
        {
            p_currentEffect.Stop();
            p_currentEffect = null;
        }
    }

    private void EffectPlay(DFXSequence i_seq, GameObject i_origin, GameObject i_target)
    {
        // Only one effect is tracked: the previous one is stopped before the new one starts. A
        // null sequence leaves nothing tracked, so Update falls back to idle.
        EffectStop();
        p_currentEffect = i_seq;
        if (p_currentEffect != null)
        {
            p_currentEffect.Play(i_origin, i_target);
        }
    }

    private void EffectPlay(DFXSequence i_seq, GameObject i_target)
    {
        EffectStop();
        p_currentEffect = i_seq;
        if (p_currentEffect != null)
        {
            p_currentEffect.Play(i_target);
        }
    }

    private void EffectPlay(DFXSequence i_seq)
    {
        EffectStop();
        p_currentEffect = i_seq;
        if (p_currentEffect != null)
        {
            p_currentEffect.Play();
        }
    }

}
