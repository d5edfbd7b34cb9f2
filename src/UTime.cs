/*
 * Keeps unscaled frame time in statics read from Time.realtimeSinceStartup. Each LateUpdate stores
 * the real time since the previous one as DeltaTime and adds it to TotalTime, so Time.timeScale
 * does not affect them. WaitForSeconds yields frames until a real-time span has passed.
 */
using UnityEngine;
using System.Collections;

public class UTime : MonoBehaviour {

	public void
    Start () {
        // Seeding the last time here keeps the first LateUpdate delta from covering the whole time
        // since startup.
        sp_lastRealTime = Time.realtimeSinceStartup;
	}
	
	public void
    LateUpdate () {
        sp_deltaTime = Time.realtimeSinceStartup - sp_lastRealTime;
        sp_lastRealTime = Time.realtimeSinceStartup;

		sp_time += sp_deltaTime;
	}

    public static float DeltaTime {
        get {
            return sp_deltaTime;
        }
    }
    private static float sp_deltaTime = 0.0f;
    private static float sp_lastRealTime;

    public static float TotalTime {
        get {
            return sp_time;
        }
    }
    private static float sp_time;

    public static IEnumerator
    WaitForSeconds (float i_seconds) {
        float endTime = Time.realtimeSinceStartup + i_seconds;
		// A zero or negative span ends at once without yielding a frame.
		while (Time.realtimeSinceStartup < endTime) {
			yield return null;
		}
    }
}
