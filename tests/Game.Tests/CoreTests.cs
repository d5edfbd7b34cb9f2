/*
 * Checks core game helpers on the Engine harness: singletons that are looked up, created on
 * demand, kept across a scene load or refused a second copy, the object pool, a timed popup,
 * microphone analysis and rect centring. The constructor runs before every test, so each one
 * starts from a reset engine, emptied prefs and two empty scenes, with "a" loaded and "b" ready to
 * switch to.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class CoreTests
{
	public CoreTests()
	{
		Engine.Reset();
		Engine.Echo = false;
		// TestFiles deletes this same temp file once all the tests have run.
		Environment.SetEnvironmentVariable("UNITY_PREFS", Path.Combine(Path.GetTempPath(), "core-tests-prefs.txt"));
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		Engine.AddScene("a", () => { });
		Engine.AddScene("b", () => { });
		Engine.LoadScene("a");
	}

	[Fact]
	public void SingletonPoliciesFindCreateKeepAndRefuse()
	{
		Assert.Null(GVars.Instance);
		Assert.Contains("Warning: GVars object not found!", Engine.Log);
		InstanceManager pool = InstanceManager.Instance;
		LockManager locks = LockManager.Instance;
		Assert.NotNull(pool);
		GVars first = new GameObject("first").AddComponent<GVars>();
		new GameObject("second").AddComponent<GVars>();
		Assert.Same(first, GVars.Instance);
		Assert.Contains("Warning: GVars instance already exists!", Engine.Log);

		Application.LoadLevel("b");
		Engine.Frame();
		// Assert.True and Assert.False here use the Object bool test, which is false once an
		// object is destroyed: LockManager outlived the load, while the pool and the first GVars
		// did not.
		Assert.True(locks);
		Assert.Same(locks, LockManager.Instance);
		Assert.False(pool);
		Assert.False(first);
		Assert.Null(GVars.Instance);
	}

	[Fact]
	public void PooledInstancesAreGivenOutAgain()
	{
		GameObject prefab = new GameObject("coin");
		GameObject a = InstanceManager.Instance.InstanceGet(prefab, Vector3.one, Quaternion.identity);
		InstanceManager.Instance.InstanceReturn(a);
		Assert.False(a.activeSelf);
		GameObject b = InstanceManager.Instance.InstanceGet(prefab, Vector3.zero, Quaternion.identity);
		Assert.Same(a, b);
		Assert.True(b.activeSelf);
	}

	[Fact]
	public void APopupShownBeforeItsFirstFrameStillHidesOnTime()
	{
		GameObject go = new GameObject("popup");
		go.SetActive(false);
		go.AddComponent<GenericPopup>().ShowFor(1.0f);
		Engine.RunSeconds(2.0f);
		Assert.False(go.activeSelf);
	}

	[Fact]
	public void TheMicrophoneIsAnalysedAtTheDefaultFrameRate()
	{
		Application.targetFrameRate = -1;
		GameObject go = new GameObject("mic");
		go.SetActive(false);
		go.AddComponent<AudioSource>();
		go.AddComponent<MicRecorder>();
		go.AddComponent<MicAnalyzer>()._parameters = new MicAnalysisParams();
		go.SetActive(true);
		Engine.Frames(3);
		Assert.True(go.audio.isPlaying);
	}

	[Fact]
	public void ARectIsCentredOnItsPosition()
	{
		// A rect at (100, 50) sized 10 by 10 becomes (95, 45), because the position moves back by
		// half the size.
		Assert.Equal(new Rect(95.0f, 45.0f, 10.0f, 10.0f), CommonUtils.RectCenter(new Rect(100.0f, 50.0f, 10.0f, 10.0f)));
	}
}
