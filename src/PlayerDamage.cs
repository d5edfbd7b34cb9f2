/*
 * Handles the player being hurt by enemies, along with armor and the flashing after a hit. Trigger
 * contacts with enemy-layer colliders lead to DoDamage, which either spends armor (aborting
 * power-ups) or takes one point of health through the globals manager. A hit the player survives
 * starts a flash period: further enemy hits are ignored and the controller runs at high speed.
 * Update counts that period down, and pauses the hurt and flash effects while the controller is
 * disabled during a running level. Other entry points set armor and invincibility and run the
 * level-start and raise sequences.
 */
using System.Collections;
using UnityEngine;

public class PlayerDamage : MonoBehaviour
{

    public DFXSequence _hurtEffect;
    public DFXSequence _dieEffect;
    public DFXSequence _raiseEffect;
    public DFXSequence _restartEffect;
    public DFXSequence _armorDestroyEffect;
    public DFXSequence _flashOnEffect;
    public DFXSequence _flashOffEffect;

    public float _flashTime;
    public bool _invincible = false;
    public Renderer[] _armor;

    private PlayerDecorations p_decorations;
    private PacManMovement p_controller;
    private Renderer[] p_renderers;
    private float p_flashCounter;
    private GVars p_vars;
    private GlobalsManager p_varMng;
    private bool p_armor;

    void Awake()
    {
        p_vars = GVars.Instance;
        p_controller = GetComponent<PacManMovement>();
        p_decorations = GetComponent<PlayerDecorations>();
        p_renderers = GetComponentsInChildren<Renderer>(false);
        // A negative duration skips the armor-off sound and effect, so at startup this only hides
        // the shields and shows the decorations.
        Armor(false, -1);

        if (_dieEffect != null)
        {
            Logic.Instance.DelayGameOver(_dieEffect);
        }

        if (_raiseEffect != null)
        {
            _raiseEffect._onStopCallback += OnRaiseEffectFinished;
        }
    }

    void Start()
    {
        // Read in Start, after every Awake has run.
        p_varMng = p_vars._manager;
    }

    void Update()
    {
        if (!p_controller.enabled && p_vars._levelRunning)
        {
            if (_hurtEffect != null)
            {
                _hurtEffect.Pause();
            }
            
            if (_flashOnEffect != null)
            {
                _flashOnEffect.Pause();
            }
        }
        else
        {
            if (_hurtEffect != null)
            {
                _hurtEffect.Resume();
            }

            if (_flashOnEffect != null)
            {
                _flashOnEffect.Resume();
            }

            // The countdown runs only while the controller is enabled or the level isn't running,
            // and it ends early if the level stops. With _flashTime 2, frames totalling 2 seconds
            // end the flash.
            if (p_flashCounter > 0.0f)
            {
                p_flashCounter -= Time.deltaTime;
                if (p_flashCounter <= 0.0f || !p_vars._levelRunning)
                {
                    FlashEnd();
                    p_flashCounter = 0.0f;
                }
            }
        }
    }

    void OnTriggerEnter(Collider i_col)
    {
        OnCollided(i_col);
    }

    void OnTriggerStay(Collider i_col)
    {
        OnCollided(i_col);
    }

    void OnTriggerExit(Collider i_col)
    {
        // Leaving an enemy tells it to stop attacking.
        if (i_col.gameObject.layer == LayerMask.NameToLayer("Enemies"))
        {
            EnemyBase enemyBase = i_col.GetComponent<EnemyBase>();
            if (enemyBase != null)
            {
                enemyBase.Attack(false);
            }
        }
    }

    void OnCollided(Collider i_col)
    {
        if (_invincible)
        {
            return;
        }

        // This stays true when the collider has no EnemyBase, so such enemies hit from any tile.
        // With an EnemyBase, only sharing the player's tile counts as a hit.
        bool attacked = true;
        if (i_col.gameObject.layer == LayerMask.NameToLayer("Enemies"))
        {
            EnemyBase enemyBase = i_col.GetComponent<EnemyBase>();
            if (enemyBase != null)
            {
                attacked = p_controller.TileCoord.Equals(enemyBase.TileCoord);
                enemyBase.Attack(attacked);
            }

            // No damage is taken while flashing, or while LawnMowerController's _current is above
            // zero.
            if (attacked && p_flashCounter <= 0.0f && LawnMowerController.Instance._current <= 0)
            {
                LevelStats.Instance.NewEvent("hit-by:" + i_col.gameObject.name, true);
                DoDamage();
            }
        }
    }

    void Damage()
    {
        if (p_flashCounter <= 0.0f)
        {
            DoDamage();
        }
    }

    void DoDamage()
    {
        if (GVars.Instance._levelRunning)
        {
            // Armor absorbs the hit: health is untouched, power-ups are aborted and the flash
            // starts.
            if (p_armor)
            {
                PowerUps.Instance.Abort();
                FlashStart();
            }
            else
            {
                if (p_vars._health > 0)
                {
                    AudioManager.Instance["player.hurt"].Play(transform);
                    p_varMng.Set(GVars._health_str, p_vars._health - 1);
                    // p_vars._health is read again after Set. At 1 health the hit drops it to 0,
                    // so no flash or hurt effect plays.
                    if (p_vars._health > 0)
                    {
                        FlashStart();
                        if (_hurtEffect != null)
                        {
                            _hurtEffect.Play();
                        }
                    }
                }
            }
        }
    }

    void Invincible(float i_duration)
    {
        // A positive duration is not timed here. Invincibility lasts until a later call,
        // LevelStarted or Raise clears it.
        if (i_duration <= 0.0f)
        {
            _invincible = false;
        }
        else
        {
            // Stops any fallback flash coroutine and ends the flash before turning invincible.
            StopAllCoroutines();
            FlashEnd();
            _invincible = true;
        }
    }

    public void Armor(bool i_value, float i_duration)
    {
        // The removal sound and effect play only for a non-negative duration; adding armor always
        // plays the on sound.
        if (!i_value && i_duration >= 0.0f)
        {
            AudioManager.Instance["armor.off"].Play(transform);

            if (_armorDestroyEffect != null)
            {
                _armorDestroyEffect.Play();
            }
        }
        else if (i_value)
        {
            AudioManager.Instance["armor.on"].Play(transform);
        }

        // Decorations are shown only while there is no armor.
        p_decorations.VisibleStateSet(!i_value);
        p_armor = i_value;

        foreach (Renderer shield in _armor)
        {
            shield.gameObject.SetActive(i_value);
        }
    }

    public void LevelDisabled()
    {
        _invincible = true;
    }

    public void LevelStarted()
    {
        _invincible = false;

        if (_restartEffect != null)
        {
            _restartEffect.Play();
        }
    }

    public void Raise()
    {
        _invincible = false;

        if (_raiseEffect != null)
        {
            _raiseEffect.Play();
        }
        else
        {
            Logic.Instance.PlayerEnable();
        }
    }

    void OnRaiseEffectFinished(DFXSequence i_seq)
    {
        Logic.Instance.PlayerEnable();
    }

    void FlashStart()
    {
        p_flashCounter = _flashTime;
        p_controller.HighSpeed(true);

        // Both flash sequences are needed; otherwise the coroutine blinks the renderers instead.
        if (_flashOnEffect != null && _flashOffEffect != null)
        {
            _flashOffEffect.Stop();
            _flashOnEffect.Play(gameObject);
        }
        else
        {
            Debug.LogWarning("Flash effects not set. Using old behaviour");
            StartCoroutine(Co_Flash());
        }
    }

    void FlashEnd()
    {
        if (_flashOnEffect != null && _flashOffEffect != null)
        {
            _flashOnEffect.Stop();
            _flashOffEffect.Play();
        }
        else
        {
            // Turns back on any renderers the fallback blink may have left hidden.
            foreach (Renderer renderer in p_renderers)
            {
                renderer.enabled = true;
            }
        }

        p_controller.HighSpeed(false);
    }

    IEnumerator Co_Flash()
    {
        while (p_flashCounter > 0.0f)
        {
            // While the controller is disabled the blink holds its current state. The loop checks
            // again every 0.1 s until the counter reaches zero.
            if (p_controller.enabled)
            {
                foreach (Renderer renderer in p_renderers)
                {
                    renderer.enabled = !renderer.enabled;
                }
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
