/*
 * Defines the "engine" xUnit collection that every test class joins, so tests sharing the engine's
 * static state run one after another. Its fixture, TestFiles, is disposed once all of them have
 * run and deletes the prefs files they left. One test checks that GlobalsManager passes a set
 * value to its listener and logs bad types and unknown fields.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine's state is static: tests that run frames go one at a time.
[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection : ICollectionFixture<TestFiles> { }

/// <summary>Deletes the files the tests left once they have all run.</summary>
public class TestFiles : System.IDisposable
{
	public void Dispose()
	{
		System.IO.File.Delete(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "core-tests-prefs.txt"));
		if(Start.Prefs != null)
		{
			System.IO.File.Delete(Start.Prefs);
		}
	}
}

[Collection("engine")]
public class EngineTests
{
	public EngineTests() { Engine.Reset(); Engine.Echo = false; }

	[Fact]
	public void GlobalsManagerSetReachesItsListenerInTheFrameLoop()
	{
		List<object> heard = new List<object>();
		Engine.AddScene("s", () =>
		{
			GameObject go = new GameObject("globals");
			// The object stays inactive until _managedScript is set, so both components wake with
			// it already filled in.
			go.SetActive(false);
			CameraTargetAttributes managed = go.AddComponent<CameraTargetAttributes>();
			GlobalsManager manager = go.AddComponent<GlobalsManager>();
			manager._managedScript = managed;
			go.SetActive(true);
			manager.Listen("heightOffset", (v, by) => heard.Add(v));
		});
		Engine.LoadScene("s");
		Engine.Frames(2);
		GlobalsManager m = (GlobalsManager)Object.FindObjectOfType(typeof(GlobalsManager));
		m.Set("heightOffset", 2.5f);
		m.Set("heightOffset", "wrong type");
		m.Set("nothing", 1);
		Assert.Equal(new object[] { 2.5f }, heard);
		Assert.Equal(2.5f, m.Get("heightOffset"));
		Assert.Contains("Error: Invalid type", Engine.Log);
		Assert.Contains("Error: Invalid field", Engine.Log);
		Assert.Empty(Engine.Errors);
	}
}
