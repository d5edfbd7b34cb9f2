/*
 * Refreshes the world-selection buttons each time the screen activates. Only worlds that have a
 * scene beyond the first loaded level are shown as active, and each of those is unlocked when its
 * world lock is above zero. The screen then restarts the grid's spring from x 700.
 */
using UnityEngine;

public class GuiScreenWorld : GuiScreen {
    
    public UIButton[] _worldButtons;
    public GuiSpringPosition _grid;
    
    //---------------------------------------
    // PUBLIC METHODS
    //---------------------------------------   
    public override void Activate() {
        base.Activate();
        
        LockManager locks = Singleton<LockManager,SingletonPersistentPolicy>.Instance;
        
        bool locked;
        bool active;
        int i = 0;
        // Example: with 4 levels in the build, worldCount is 3, so only buttons 0 and 1 pass the
        // `i+1 < worldCount` check and become active.
        int worldCount = Application.levelCount - 1;
        foreach(UIButton button in _worldButtons) {
            active = false;
            locked = true;
            // Inactive buttons keep locked true, so they show the lock sprite and their notify is
            // disabled.
            if(i+1 < worldCount) {
                active = true;
                if (locks["lock.level." + (i)] > 0) {
                    locked = false;
                }
            }

            button.GetComponent<GuiNotify>()._disabled = locked;
            CommonUtils.ActiveStateSet(button.gameObject.transform.FindChild("SprLocked"), locked, locked);
            CommonUtils.ActiveStateSet(button.gameObject.transform.FindChild("Stats"), active, active);
            CommonUtils.ActiveStateSet(button.gameObject.transform.FindChild("WorldOff"), !active, !active);
            
            i++;
        }
        
        _grid.transform.localPosition = CommonUtils.TransformPosSet(_grid.transform.localPosition, 700, CommonUtils.EAxis.X);
        _grid.enabled = true;
    }
}
