/*
 * Makes an object bob along one axis, spin about another and wobble around its x and z axes,
 * driven by game time or by real time. The bob is a cosine around the position saved on enable,
 * with a random phase per enable so that copies drift apart. The component turns itself off when
 * its renderer leaves view and back on when it becomes visible, with tempEnabled carrying that
 * state into LateUpdate. When set to, it restores the saved pose on disable.
 */
using UnityEngine;

public class FloatingBehaviour : MonoBehaviour
{
    public float floatingAmplitude;
    public float floatingSpeed;
    public float rotatingSpeed;
    public int rollingAmplitude;
    public float rollingSpeed;
    public Vector3 floatingAxis = Vector3.up;
    public Vector3 rotationAxis = Vector3.up;
    public bool restoreOnDisable;
    public bool ignoreTimeScale;

    private float amplitudeRandomOffset;
    private Vector3 posOrig, rotOrig;
    private bool tempEnabled;

    private void OnEnable()
    {
        posOrig = transform.localPosition;
        amplitudeRandomOffset = UnityEngine.Random.Range(-Mathf.PI, Mathf.PI);
        rotOrig = transform.eulerAngles;
        tempEnabled = true;
    }

    private void OnDisable()
    {
        if(restoreOnDisable)
        {
            transform.localPosition = posOrig;
            transform.eulerAngles = rotOrig;
        }
    }

    /// <summary>
    /// Defaults that Unity applies when the component is added or reset in the editor.
    /// </summary>
    void Reset()
    {
        floatingAmplitude = 1.0f;
        floatingSpeed = 0.3f;
        rotatingSpeed = 100.0f;
        rollingAmplitude = 5;
        rollingSpeed = 0.3f;
    }

    void Update()
    {
        float l_time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
        float l_delta = ignoreTimeScale ? UTime.DeltaTime : Time.deltaTime;

        if(floatingAmplitude > 0.0f && floatingSpeed > 0.0f)
        {
            Vector3 l_position = transform.localPosition;
            // Position is posOrig + amplitude * axis * cos(2π·t·speed + phase); amplitude 1 and
            // speed 0.3 sweep ±1 unit about every 3.3 seconds.
            l_position = posOrig + floatingAmplitude * floatingAxis * Mathf.Cos(2 * Mathf.PI * l_time * floatingSpeed + amplitudeRandomOffset);
            transform.localPosition = l_position;
        }
        // The spin is degrees per second times the frame delta, and it runs whatever the bob
        // settings are.
        transform.Rotate(rotationAxis, l_delta * rotatingSpeed);
        if(rollingSpeed > 0.0f)
        {
            Vector3 l_rotation = transform.localEulerAngles;
            // Overwrites x and z each frame on a circle rollingAmplitude degrees wide, without the
            // random phase, so all copies wobble in step; y keeps the spin.
            l_rotation.z = rollingAmplitude * Mathf.Cos(2 * Mathf.PI * l_time * rollingSpeed);
            l_rotation.x = rollingAmplitude * Mathf.Sin(2 * Mathf.PI * l_time * rollingSpeed);
            transform.localEulerAngles = l_rotation;
        }
    }

    private void OnBecameVisible()
    {
        if(!enabled)
        {
            enabled = true;
            tempEnabled = true;
        }
    }

    private void OnBecameInvisible()
    {
        tempEnabled = false;
    }

    void LateUpdate()
    {
        // If visibility was lost while enabled, the renderer is checked once more before the
        // component is switched off.
        if(enabled && !tempEnabled)
        {
            tempEnabled = renderer.isVisible;
        }
        enabled = tempEnabled;
    }
}
