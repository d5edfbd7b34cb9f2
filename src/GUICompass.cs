using UnityEngine;

// Represent a compass over a gui (in 3D space)
public class GUICompass: MonoBehaviour {
    // Variables
    public Camera _camera;              // The camera to use (or null to use current one)
    /// <summary>
    /// The depth passed to ViewportToWorldPoint, so the compass sits on a plane this far in front
    /// of the camera.
    /// </summary>
    public float _distanceFromCamera;   // Distance of this object to the camera
    /// <summary>
    /// In viewport units; the compass is placed on the ellipse inscribed in this rect according to
    /// the target direction.
    /// </summary>
    public Rect _viewportRect;          // The viewport
    public Transform _arrow;            // An arrow to show direction
    /// <summary>
    /// Set every frame by GrassCompass or PowerUpCompass, so it is hidden from the inspector.
    /// </summary>
    [HideInInspector]
    public Transform _target;           // The target (usually player, not shown in inspector)

    // Data
    Transform p_me;                 // Own transform
    Camera p_cam;                   // The camera to use
    Transform p_camTrans;           // Camera transform
    Transform p_playerTrans;        // Player transform
    Vector3 p_lastDir;              // Last reached dir
    UISprite p_sprite;              // The ui sprite that we're controlling
    UISprite p_arrowSprite;         // Arrow ui sprite

    // Use this for initialization
    void Awake() {
        // Init
        Init();
        // Must be seeded before the first UpdateRotation, because Slerp blends from it.
        p_lastDir = Vector3.forward;

        // Update rotation
        UpdateRotation(Vector3.forward);

        // Don't update
        enabled = false;
    }

    // On enabling ..
    void OnEnable()
    {
        // Init
        Init();

        // Set stuff enabled
        EnableSet(true);
    }

    // OnDiable ...
    void OnDisable()
    {
        // Init
        Init();

        // Set stuff disabled
        EnableSet(false);
    }

    // Update the game object position and rotation to target
    void LateUpdate()
    {
        // Valid target?
        if(p_playerTrans != null && _target != null)
            UpdateRotation(_target.position - p_playerTrans.position);
    }

    // Update the rotation (size too)
    public void UpdateRotation(Vector3 i_direction)
    {
        // Vector desired direction to get
        p_lastDir = Vector3.Slerp(p_lastDir, i_direction.normalized, Time.deltaTime).normalized;

        // First create a vector that goes from the viewport boundaries to target
        Vector3 targetDir, dirDepth;
        // Taken in Camera.main's space even when p_cam is a parent GUI camera, so screen direction
        // follows the main view.
        targetDir = p_camTrans.InverseTransformDirection(p_lastDir.normalized);
        // Only the horizontal plane matters; the camera-space z then acts as viewport up.
        targetDir.y = 0.0f;
        targetDir.Normalize();

        // Maps the unit direction to the rect edge: x = 1 gives xMax, x = -1 gives xMin, and the
        // same for z on the height.
        dirDepth = new Vector3(_viewportRect.xMin + _viewportRect.width * 0.5f * (1.0f + targetDir.x), _viewportRect.yMin + _viewportRect.height * 0.5f * (1.0f + targetDir.z), _distanceFromCamera);

        // Update world position
        p_me.position = p_cam.ViewportToWorldPoint(dirDepth);

        // Is there an arrow?
        if(_arrow != null)
        {
            // Makes it point at target (rotation only)
            float degAngle = Quaternion.LookRotation(new Vector3(targetDir.x, 0.0f, targetDir.z)).eulerAngles.y;

            // Rotate the arrow around its own Z
            _arrow.localEulerAngles = new Vector3(0.0f, 0.0f, -degAngle);

            // Move to our own point
            _arrow.position = p_me.position;
        }
    }

    // Init method
    void Init()
    {
        // Already done?
        if(p_me == null)
        {
            // Find refrenences needed
            PacManMovement player = PacManMovement.Instance;

            // Find stuff
            p_me = transform;
            // A camera on the parent wins over both _camera and Camera.main.
            p_cam = _camera == null ? Camera.main : _camera;
            if(p_me.parent != null && p_me.parent.camera != null)
                p_cam = p_me.parent.camera;
            p_camTrans = Camera.main.transform;
            p_playerTrans = player == null ? null : player.transform;
            p_sprite = GetComponent<UISprite>();
            p_arrowSprite = _arrow == null ? null : _arrow.GetComponent<UISprite>();
        }
    }

    // Set all sprites enabled (or disabled)
    void EnableSet(bool i_enable)
    {
        // Set stuff disabled
        if(p_arrowSprite != null)
            p_arrowSprite.enabled = i_enable;
        else if(_arrow != null)
            _arrow.gameObject.SetActiveRecursively(i_enable);

        // Works with whatever visuals are present: NGUI sprites, the arrow object, or a plain
        // renderer.
        if(p_sprite != null)
            p_sprite.enabled = i_enable;

        if(renderer != null)
            renderer.enabled = i_enable;
    }
}
