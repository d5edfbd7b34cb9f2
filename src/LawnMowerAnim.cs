using UnityEngine;

/// <summary>
/// Plays run or idle on every frame from the player's walking state; Play is called with false each
/// time.
/// </summary>
[RequireComponent(typeof(AnimationManager))]
public class LawnMowerAnim : MonoBehaviour {
    // Animation names
    public string _idleAnimation;
    public string _runAnimation;

    // Internal
    AnimationManager p_animMngr;
    PlayerAnim p_playerAnim;

    // Use this for initialization
    void Awake () {
        // Init
        p_animMngr = GetComponent<AnimationManager>();
        // PlayerAnim must exist by Awake, because Update uses it with no null check.
        p_playerAnim = PlayerAnim.Instance;
	}
	
	// Update is called once per frame
	void Update () {
        // Monitor player state and play animations
        if(p_playerAnim.Walking)
            p_animMngr.Play(_runAnimation, false);
        else
            p_animMngr.Play(_idleAnimation, false);
	}
}
