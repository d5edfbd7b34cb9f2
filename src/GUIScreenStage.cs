/*
 * Builds the level-selection grid for one world and fills each level button from saved lock
 * values. Awake creates ten buttons once: five under the top grid and five under the bottom grid.
 * Each Activate call reuses them. It converts the 1-based world number to the 0-based p_world and
 * then initialises every button through InitLevelBox. It also rewires the kills and time special
 * boxes to the same notify target and hides them. The `lock.level.<world>` key is shared by all of
 * these steps: it gates which levels can be clicked, and keys built on it hold the per-level
 * trophy flags.
 */
using UnityEngine;

/**
 * 
 * Stage selection screen
 * 
 **/
public class GuiScreenStage : GuiScreen {

    public GameObject _levelBoxPrefab;
    public GuiLevelSpecialBox _levelBoxKills;
    public GuiLevelSpecialBox _levelBoxTime;

    public GuiNotifyTarget _guiLogic;

    public UILabel _tittle;
    public string _tittleString;
    public string[] _worldTittles;

    public GuiSpringPosition _topGrid;
    public GuiSpringPosition _bottomGrid;

    private int p_world;
    private GameObject[] p_levelBoxes;

    
    
    //---------------------------------------
    // PUBLIC METHODS : INTERACTION
    //---------------------------------------
    
    void Awake() {
        // Slots 0–4 hold the top-grid buttons and slots 5–9 the bottom-grid buttons, so Activate's
        // loop over 0–9 runs left to right across the top row first.
        p_levelBoxes = new GameObject[10];
        for(int i =0; i < 5; i++) {
            GameObject box = NGUITools.AddChild(_topGrid.gameObject, _levelBoxPrefab);
            p_levelBoxes[i] = box;
        }

        for (int i = 0; i < 5; i++) {
            GameObject box = NGUITools.AddChild(_bottomGrid.gameObject, _levelBoxPrefab);
            p_levelBoxes[i+5] = box;
        }
    }
    
    //---------------------------------------
    // PRIVATE METHODS : INTERACTION
    //---------------------------------------
    private void InitLevelBox(GameObject i_go, int i_id) {
        // The label combines world and level: for world 2 (p_world 1) and level 3 it shows 13.
        i_go.GetComponentInChildren<UILabel>().text = ((p_world * 10) + i_id).ToString();
         
        i_go.GetComponent<GuiNotify>()._parameter = i_id;
        i_go.GetComponent<GuiNotify>()._target = _guiLogic;
        
        LockManager locks = Singleton<LockManager,SingletonPersistentPolicy>.Instance;
        bool disabled = true;
        // The world lock holds the highest level that can be played, so with a value of 3, levels
        // 1–3 are enabled and 4–10 are disabled.
        if(locks["lock.level."+(p_world)] >= i_id) {
            disabled = false;
        }

        i_go.GetComponent<UIButton>().isEnabled = !disabled;

        // From here the id is 0-based: the trophy keys and the LevelModes _levels index use level
        // minus one, so level 3 reads `lock.level.1.2.*`.
        i_id--;
        bool[] stars = new bool[3];
        stars[0] = locks["lock.level." + (p_world) + "." + i_id + ".completed"] != 0;
        stars[1] = locks["lock.level." + (p_world) + "." + i_id + ".time"] != 0;
        stars[2] = locks["lock.level." + (p_world) + "." + i_id + ".kills"] != 0;
        GuiLevelBox levelBox = i_go.GetComponent<GuiLevelBox>();
        if(levelBox) {
			levelBox.UpdateTrophies(stars[0], stars[1], stars[2]);
			LevelModeConfig.ELevelType levelType = Singleton<LevelModes,SingletonStandardPolicy>.Instance._worlds[p_world]._levels[i_id];
			levelBox.UpdateMode(levelType);
        }
    }

    public void Activate(int i_world) {
        int dispWorld = i_world;
        string title = _tittleString+" (world "+i_world+")";
        dispWorld--;
        if(dispWorld < _worldTittles.Length) {
            title = _worldTittles[dispWorld];
        }
        
        Activate(i_world, GLang.TextGet("choose-level"));
    }

    public void Activate(int i_world, string i_title) {
        base.Activate();

        _tittle.text = i_title;
        
        // The grids are moved to x 600 and x -1400 before their spring components are enabled, so
        // each opening of the screen starts the grids from these offsets.
        _topGrid.transform.localPosition = CommonUtils.TransformPosSet(_topGrid.transform.localPosition, 600, CommonUtils.EAxis.X);
        _bottomGrid.transform.localPosition = CommonUtils.TransformPosSet(_bottomGrid.transform.localPosition, -1400, CommonUtils.EAxis.X);
        _topGrid.enabled = true;
        _bottomGrid.enabled = true;

        // Callers pass a 1-based world; p_world must be set before InitLevelBox runs, because both
        // the label and the lock keys read it.
        p_world = i_world -1;
        // generate levels list
        for(int i = 0; i < 10; i++) {
            int level = i+1;
            p_levelBoxes[i].name = "BtnLevel";
            p_levelBoxes[i].name += string.Empty+level;

            InitLevelBox(p_levelBoxes[i], level);
        }

        if(_levelBoxKills != null) {
            _levelBoxKills.UpdateValue("lock.level."+(p_world)+".kills");
            // The parameters -1 (kills) and -2 (time) cannot clash with level ids 1–10 when the
            // shared _guiLogic target receives a click.
            _levelBoxKills.GetComponent<GuiNotify>()._parameter = -1;
            _levelBoxKills.GetComponent<GuiNotify>()._target = _guiLogic;
            NGUITools.SetActive(_levelBoxKills.gameObject, false);
        }

        if(_levelBoxTime != null) {
            _levelBoxTime.UpdateValue("lock.level."+(p_world)+".time");
            _levelBoxTime.GetComponent<GuiNotify>()._parameter = -2;
            _levelBoxTime.GetComponent<GuiNotify>()._target = _guiLogic;
            NGUITools.SetActive(_levelBoxTime.gameObject, false);
        }
    }
}
