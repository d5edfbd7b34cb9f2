/*
 * Saves the panel's position and clip range the first time it is enabled. Each later enable
 * restores them, and on disable any SpringPanel on the object is switched off.
 */
using UnityEngine;

public class GuiShopDragPanel : MonoBehaviour {
    
    private UIPanel p_panel;
    private Vector3 p_startPos;
    private Vector4 p_startClip;
    private bool p_firstTime;
    
    //---------------------------------------
    // INTERACTION METHODS
    //---------------------------------------
    void Awake() {
        // The first-time flag keeps OnEnable's capture to a single run, and it stops Reposition
        // and OnDisable from using p_panel before that capture.
        p_firstTime = true;    
    }

    void OnEnable() {
        if(p_firstTime) {
            p_panel = GetComponent<UIPanel>();
            p_startClip = p_panel.clipRange;
            p_startPos = transform.localPosition;
            p_firstTime = false;
        }
        else {
            SetStartPos();
        }
    }

    void OnDisable() {
        if(!p_firstTime) {
    	    SpringPanel spring = GetComponent<SpringPanel>();
    	    if(spring) {
    	        spring.enabled = false;
    	    }
        }
    }

    //---------------------------------------
    // PRIVATE METHODS
    //---------------------------------------

    private void SetStartPos() {
        transform.localPosition = p_startPos;
        p_panel.clipRange = p_startClip;
    }

    public void Reposition() {
        // Before the first enable there is no saved state to restore, so the call does nothing.
        if(!p_firstTime) {
            SetStartPos();
        }
    }
}
