/*
 * A grass tile the player mows by entering its trigger. It registers with Logic when started or
 * enabled. On a valid touch it reports the mow, plays a sound for good grass and deactivates
 * itself, after the pick effect stops when one is set. Bad grass is mowed only when the player is
 * neither god nor under an enabled Twister. Good grass is mowed only when the player is not
 * invisible.
 */
using UnityEngine;

public class Grass : MonoBehaviour {

    public bool _bad;
    public DFXSequence _pickEffect;

    private Logic p_logic;
    private AudioSource p_source;


    void
    Awake () {
        // Awake runs before OnEnable, so p_logic is already set for the SowGrass call there.
        p_logic = Singleton<Logic, SingletonStandardPolicy>.Instance;
        p_source = gameObject.AddComponent<AudioSource>();
    }

	void
    Start () {
        p_logic.SowGrass(this);
	}
	
	void
    OnEnable () {
        p_logic.SowGrass(this);

        gameObject.SetActiveRecursively(true);

        // Passing false skips renderers on inactive children, so the SetActiveRecursively just
        // above has to activate them first.
        Renderer[] renderers = GetComponentsInChildren<Renderer>(false);
        foreach (Renderer r in renderers) {
            r.enabled = true;
        }
    }
	
	void
    OnTriggerEnter () {
        bool pickForGod = !Singleton<PacManMovement,SingletonStandardPolicy>.Instance.IsGod
                            && !Singleton<Twister,SingletonStandardPolicy>.Instance.enabled;
        bool pickForVisible = !Singleton<PacManMovement,SingletonStandardPolicy>.Instance.IsInvisible;
        if ((_bad && pickForGod) ||
            (!_bad && pickForVisible))
        {
            p_logic.MowGrass(this);

            if (!_bad){
                Singleton<AudioManager,SingletonAutoCreatePolicy>.Instance["grass.mow"].Play(p_source);
            }

            if (_pickEffect != null) {
                _pickEffect._onStopCallback += effectEnded;
                _pickEffect.Play();
            }
            else {
                Mow();
            }
        }
    }
    
    private void Mow () {
        gameObject.SetActiveRecursively(false);
    }
    
    private void
    effectEnded (DFXSequence i_seq) {
        i_seq._onStopCallback -= effectEnded;

        Mow();
    }
}
