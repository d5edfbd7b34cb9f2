/*
 * Draws a debug IMGUI overlay in a 1024x768 layout. Two buttons activate lawn mower types 0 and 1,
 * and a window shows the fuel value, which a GVars listener keeps current.
 */
using UnityEngine;

public class TestHUD : MonoBehaviour
{
    public LawnMowerController _lawnMowerController;

    static int guiDepth = 0;

    GlobalsManager p_varMngr;
    int p_fuel;
    
    Vector2i p_res;
    Vector2i p_bSize;
    Rect p_b1Rect, p_b2Rect;
    Vector2i p_winSize;
    Rect p_winRect;
    Matrix4x4 p_guiMatrix;

    void Awake()
    {
        print("Current res: " + Screen.width + "x" + Screen.height);

        p_res = new Vector2i(1024, 768);
        p_bSize = new Vector2i(150, 100);
        // The buttons sit side by side at the top right: the first spans x 724 to 874, the second
        // 874 to 1024.
        p_b1Rect = new Rect(p_res.x - p_bSize.x * 2, 0, p_bSize.x, p_bSize.y);
        p_b2Rect = new Rect(p_res.x - p_bSize.x * 1, 0, p_bSize.x, p_bSize.y);

        p_winSize = new Vector2i(200, 50);
        p_winRect = CommonUtils.RectFromVector2(Vector2.zero, (Vector2)p_winSize);

        p_guiMatrix = CommonUtils.GUIMatrixCalc(p_res.x, p_res.y, true);

        p_varMngr = GVars.Instance._manager;
        // Fuel is read once here; later values arrive through OnFuelChange.
        p_fuel = (int)p_varMngr.Get(GVars._fuel_str);
        p_varMngr.Listen(GVars._fuel_str, OnFuelChange);
    }    

    void OnFuelChange(object i_newVal, object i_by)
    {
        p_fuel = (int)i_newVal;
    }

    void OnGUI()
    {
        GUI.depth = guiDepth;
        GUI.matrix = p_guiMatrix;

        if (GUI.Button(p_b1Rect, "TIPO 1"))
        {
            _lawnMowerController.Activate(0);
        }

        if (GUI.Button(p_b2Rect, "TIPO 2"))
        {
            _lawnMowerController.Activate(1);
        }

        GUI.Window(1, p_winRect, DrawWindow, "Info");
    }

    void DrawWindow(int i_id)
    {
        GUILayout.Label("FUEL: " + p_fuel);
    }
}
