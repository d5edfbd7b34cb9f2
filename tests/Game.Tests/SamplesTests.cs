/*
 * Drives the samples scene with scripted input and checks what its effects, tools, sensors, views
 * and helpers print or leave behind. Each test builds a command script, runs it through Samples,
 * splits the printed text into looks with Start.Looks and asserts on chosen looks, indexed from
 * the start or from the end. Some checks read live engine objects after the run, because the scene
 * is still loaded once Start.Run returns. The engine collection keeps these tests from running in
 * parallel with others that share Start's static prefs path, seed and scene.
 */
using System;
using System.IO;
using Xunit;

[Collection("engine")]
public class SamplesTests
{
	/// <summary>
	/// Start.Again sets Scene back to menu right after starting, so the samples scene has to be set
	/// again before every run.
	/// </summary>
	static string Samples(string i_commands)
	{
		Start.Scene = "samples";
		return Start.Run(i_commands);
	}

	[Fact]
	public void ThePlayerSteppingOnTheStageLaunchesItsEffectAndItsConditionsDecide()
	{
		// Three looks: after picking Level00, 0.3 s after the drag ends, and 0.7 s after that. The
		// first comes before any press, so it holds the stage's untouched state.
		string[] l_looks = Start.Looks(Samples("gui Level00\nwait 3\nlook\npress 150 150\nmove 300 170\nwait 0.6\nrelease\nwait 0.3\nlook\nwait 0.7\nlook"));
		Assert.Contains("[condition] entered.and.always False", l_looks[0]);
		Assert.Contains("[sample] Stage at (2.8, 0.0, 0.6) turned 0 scale 1\n", l_looks[0]);
		Assert.Contains("EnterStep: the player steps on the stage", l_looks[0]);
		Assert.Contains("[condition] entered.and.always True", l_looks[^1]);
		Assert.Contains("[condition] entered.or.never True", l_looks[^1]);
		Assert.Contains("[sample] Stage at (2.8, 0.0, 0.6) turned 0 scale 2\n", l_looks[^1]);
		Assert.Contains("[sample] Spark(Clone) at (2.8, 0.0, 0.6)", l_looks[^1]);
		// the prop went under the stage and plays its managed sound
		Assert.Contains("[sound] Stage/Prop: coin.pickup", l_looks[1]);
		// and each value effect left its value on the prop's material
		UnityEngine.Material l_material = ((DFXMaterialSetColorEffect)UnityEngine.Object.FindObjectOfType(typeof(DFXMaterialSetColorEffect)))._material;
		// The scene is still loaded, so the material is read from a live
		// DFXMaterialSetColorEffect. Each assert checks one kind of shader property: color, float,
		// texture offset, texture scale and one matrix cell.
		Assert.Equal(UnityEngine.Color.red, l_material.GetColor("_Color"));
		Assert.Equal(1.0f, l_material.GetFloat("_Progress"));
		Assert.Equal(UnityEngine.Vector2.one, l_material.GetTextureOffset("_MainTex"));
		Assert.Equal(new UnityEngine.Vector2(2.0f, 2.0f), l_material.GetTextureScale("_MainTex"));
		Assert.Equal(1.0f, l_material.GetMatrix("_Matrix")[0, 0]);
	}

	[Fact]
	public void TheToolsPickALevelSwitchTheMowerAndAreAnsweredUnpaid()
	{
		string l_out = Samples("wait 1\nlook\ntap Unfold/Button\ngui Level00\nwait 3\ngui TIPO 2\nwait 0.5\nlook\ntap GeneratePowerUp\ngui 100个元宝\nframes 3\ntap Launch\nwait 1\nlook");
		string[] l_looks = Start.Looks(l_out);
		// no player control, and so no error, before a level is picked
		Assert.DoesNotContain("Exception", l_out);
		Assert.Contains("[gui] [button] Level09", l_looks[^3]);
		Assert.DoesNotContain("Unfold/Grid/Item", l_looks[^3]);
		Assert.Contains("Samples/Unfold/Grid/Item: an unfolded item", l_looks[^1]);
		// the long label is shrunk across to its width: 100 of its 460
		Assert.InRange(UnityEngine.GameObject.Find("LongLabel").transform.localScale.x, 4.3f, 4.4f);
		Assert.Contains(" mower 1", l_looks[^2]);
		Assert.Contains("[sample] Flag(Clone) at (5.0, 0.0, 3.9)", l_looks[^2]);
		Assert.Contains("powerups:", l_out);
		Assert.Contains("PaySample: isSuccess=False", l_looks[^1]);
		Assert.Equal(1000, Start.Lock("coins"));
		Assert.Contains("EffectStep: the sample effect runs", l_out);
		// Lock reads the prefs file that this Run created fresh, so the count covers this run's
		// launches only.
		Assert.Equal(1, Start.Lock("samples.launched"));
		Assert.Contains("called back", l_out);
		// the shorter routine waits for the one queued before it
		int l_first = l_out.IndexOf("the first queued routine ends");
		// The l_first check is needed because IndexOf gives -1 when the first text is missing, and
		// any second index that is found would beat it.
		Assert.True(l_first >= 0 && l_out.IndexOf("the second queued routine ends") > l_first);
	}

	[Fact]
	public void AVoiceHeardShowsTalkingAndAShakeOrGestureIsSeen()
	{
		string l_wav = Path.Combine(Path.GetTempPath(), "game-tests-voice.wav");
		// a second of silence, a second of a 300 Hz tone, a second of silence
		short[] l_samples = new short[3 * 48000];
		// Only samples 48000 to 95999 are set, which is the middle second at 48000 samples per
		// second. The array's default zeros leave the first and last seconds silent.
		for(int i = 48000; i < 96000; ++i)
		{
			// The phase is 2π·300·t with t = i/48000 s. An amplitude of 16000 stays under short's
			// 32767 limit, so the cast never wraps.
			l_samples[i] = (short)(16000 * Math.Sin(2 * Math.PI * 300 * i / 48000.0));
		}
		using(BinaryWriter l_w = new BinaryWriter(File.Create(l_wav)))
		{
			// This writes a standard 44-byte PCM WAV header. The RIFF size is 36 plus the data
			// bytes: 36 + 144000·2 = 288036. BinaryWriter writes little-endian, as the format
			// needs, and each ASCII tag takes 4 bytes.
			l_w.Write("RIFF".ToCharArray()); l_w.Write(36 + l_samples.Length * 2); l_w.Write("WAVEfmt ".ToCharArray());
			// The fmt chunk is 16 bytes: PCM format 1, one channel, 48000 Hz, a byte rate of
			// 48000·2 = 96000, block align 2 and 16 bits per sample. These values must agree with
			// each other or the audio is read at the wrong timing.
			l_w.Write(16); l_w.Write((short)1); l_w.Write((short)1); l_w.Write(48000); l_w.Write(96000); l_w.Write((short)2); l_w.Write((short)16);
			l_w.Write("data".ToCharArray()); l_w.Write(l_samples.Length * 2);
			foreach(short l_s in l_samples) l_w.Write(l_s);
		}
		string l_out = Samples("mic " + l_wav + "\nwait 1.7\nlook\nwait 1.3\nlook\nwait 1.7\nlook\ntilt 0 0 -1\nframes 5\ntilt 0.1 0 -1\nframes 5\nlook\ntilt 3 0 -1\nframes 2\npress 751 528\nrelease\npress 751 528\nmove 939 528\nrelease\npress 630 562\nmove 635 421\nrelease");
		// Cleanup runs before the asserts, so a failing assert leaves neither the wav setting nor
		// the temp file behind.
		UnityEngine.Microphone.wavFile = null;
		File.Delete(l_wav);
		// The look at 1.7 s falls inside the tone, which spans 1 s to 2 s, and the look at 3.0 s
		// falls in the last silent second. The third look, at 4.7 s, is 1.7 s into the loop again.
		Assert.Contains("Microphone/Talk: Talking", Start.Looks(l_out)[0]);
		Assert.Contains("Microphone/Talk: Not talking", Start.Looks(l_out)[1]);
		// the recording loops: the voice is heard again
		Assert.Contains("Microphone/Talk: Talking", Start.Looks(l_out)[2]);
		// a slow tilt is no shake, a sharp one is
		Assert.DoesNotContain("[Samples] shake", Start.Looks(l_out)[2]);
		Assert.Contains("[Samples] shake", Start.Looks(l_out)[3]);
		// the tap is a tap, the throw is not
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(l_out, @"\[Samples\] tapped GestureBox"));
		Assert.Contains("[Samples] thrown towards (1024.0", l_out);
		Assert.Contains("[Samples] dropped at (939.0, 528.0)", l_out);
		Assert.Contains("[Samples] the parcel is in the bin at (635.0, 421.0)", l_out);
	}

	[Fact]
	public void TheArrowsWalkThePlatformerAndTheHeroesAndSpaceJumps()
	{
		string[] l_looks = Start.Looks(Samples("wait 1\nkey Space\nframes 3\nlook\nkey RightArrow 1\nwait 1\nlook"));
		Assert.Contains("[sample] Platformer at (20.0, 1.7, 0.0) turned 0 scale 1 playing edgeFall", l_looks[^2]);
		Assert.Contains("[sample] Hero at (40.0, 1.0, 0.0) turned 0 scale 1 playing jump", l_looks[^2]);
		Assert.Contains("[sample] Platformer at (23.0, 0.5, 0.0) turned 90", l_looks[^1]);
		Assert.Contains("[sample] Hero at (41.5, 0.5, 0.0) turned 90", l_looks[^1]);
		Assert.Contains("[sample] Walker at (40.0, 1.0, 10.0) turned 0 scale 1 playing jump", l_looks[^2]);
		Assert.Contains("[sample] Walker at (41.5, 0.5, 10.0) turned 90", l_looks[^1]);
		Assert.DoesNotContain("[sample] Turner at (0.0, 0.0, 0.0) turned 0 ", l_looks[^1]);
	}

	[Fact]
	public void TheViewsFollowLookTurnScrollAndDrag()
	{
		string[] l_looks = Start.Looks(Samples("wait 1\nlook\nkey RightArrow 1\nwait 1\npress 500 300\nmove 600 300\nwait 0.3\nrelease\nlook\ngui Level00\nwait 3\npress 150 150\nmove 300 170\nwait 0.6\nrelease\nwait 2\nlook"));
		Assert.Contains("[sample] Follower2D at (23.0, 0.5, 0.0)", l_looks[^1]);
		Assert.Contains("[sample] Watcher at (0.0, 0.0, 0.0) turned 90", l_looks[^1]);
		// the scrolling view follows the player at its offset band's height, and stops at the bounds
		Assert.Contains("[sample] ScrollView at (0.0, 1.0, -15.0)", l_looks[^3]);
		Assert.Contains("[sample] ScrollView at (1.5, 1.0, -14.5)", l_looks[^1]);
		Assert.DoesNotContain("[sample] Rotation at (0.0, 0.0, 0.0) turned 0 ", l_looks[^1]);
		// the main camera is dragged: a finger 100 px to the right moves it left, however long it is held
		Samples("wait 1\npress 500 300\nmove 600 300\nwait 1\nrelease");
		// The second run only moves the camera; its output is dropped, and the live main camera's
		// x is read after it.
		Assert.InRange(UnityEngine.Camera.main.transform.position.x, -1.4f, -1.2f);
	}

	[Fact]
	public void TheHelpersLightByDistanceAndSightFloatFollowAndInstantiate()
	{
		// the post's collider is off while the player is far
		Samples("wait 1");
		// The run's output is ignored; the live Post object is checked afterwards, which works
		// because the scene stays loaded.
		Assert.False(UnityEngine.GameObject.Find("Post").collider.enabled);
		string[] l_looks = Start.Looks(Samples("wait 1.5\nlook\nwait 3\nlook\ngui Level00\nwait 3\nlook\npress 150 150\nmove 300 170\nwait 0.6\nrelease\nwait 1\nlook\npress 700 300\nmove 200 300\nrelease\nwait 1\nlook"));
		// the post's collider came on with the player near
		Assert.True(UnityEngine.GameObject.Find("Post").collider.enabled);
		Assert.DoesNotContain("[sample] Lamp", l_looks[0]);
		Assert.Contains("[sample] Floater at (10.0, 1.4, 0.0)", l_looks[0]);
		Assert.Contains("[sample] Satellite at (11.0, 1.4, 0.0)", l_looks[0]);
		// Splitting on the name gives one more part than there are matches, so two Drop clones
		// give three parts.
		Assert.Equal(2, l_looks[1].Split("[sample] Drop(Clone)").Length - 1);
		Assert.DoesNotContain("[sample] BillboardLamp", l_looks[3]);
		Assert.Contains("[player] tile (2, 0)", l_looks[3]);
		Assert.Contains("[sample] Lamp", l_looks[3]);
		Assert.Contains("NearStep: the player is near the lamp", l_looks[2]);
		// the camera dragged to the right of the map sees the billboard
		Assert.Contains("[sample] BillboardLamp", l_looks[4]);
		Assert.Contains("InViewStep: the billboard comes into view", l_looks[3]);
	}

	[Fact]
	public void EffectsStartByThemselvesWhenSeenAndWhenATriggerTellsTheirLauncher()
	{
		string l_out = Samples("wait 0.5\nlook\nwait 1.5\nlook\ngui Level00\nwait 3\npress 150 150\nmove 160 250\nwait 0.3\nrelease\nwait 1\nlook");
		string[] l_looks = Start.Looks(l_out);
		Assert.Contains("[sample] Spinner at (0.0, 0.0, 0.0) turned 90", l_looks[0]);
		Assert.True(l_out.IndexOf("ChimeStep: the chime rings") > l_out.IndexOf("SpinStep: the spinner turns"));
		Assert.Contains("SeenStep: the beacon is seen", l_out);
		Assert.Contains("EffectStep: the sample effect runs", l_looks[^2]);
		Assert.Equal(1, Start.Lock("samples.launched"));
	}

	[Fact]
	public void AListPlaysItsEffectsInTurnFlashingABeeperThenMovingThePlayersPlaneThatAnExitButtonTakesBack()
	{
		// Looks: after two frames, after 1.5 s more, and 0.5 s after the press and release at
		// (874, 493).
		string l_out = Samples("frames 2\nlook\nwait 1.5\nlook\npress 874 493\nrelease\nwait 0.5\nlook");
		string[] l_looks = Start.Looks(l_out);
		Assert.True(l_out.IndexOf("DongStep: dong") > l_out.IndexOf("DingStep: ding"));
		Assert.DoesNotContain("[sample] Crate", l_out);
		Assert.Contains("[sample] Beeper at (0.0, 0.0, 0.0) turned 0 scale 1 hidden", l_looks[0]);
		Assert.Contains("[sample] Beeper at (0.0, 0.0, 0.0) turned 0 scale 1\n", l_looks[1]);
		Assert.Contains("[sample] PlaneRider at (0.0, 0.0, 0.0)", l_looks[0]);
		Assert.DoesNotContain("[sample] ExitPanel", l_looks[0]);
		Assert.Contains("[sample] PlaneRider at (0.0, 0.0, 5.0) turned 270", l_looks[1]);
		Assert.Contains("[sample] ExitPanel", l_looks[1]);
		Assert.Contains("LeaveStep: the rider leaves plane 5", l_looks[1]);
		Assert.Contains("[sample] PlaneRider at (0.0, 0.0, 0.0) turned 270", l_looks[2]);
		Assert.DoesNotContain("[sample] ExitPanel", l_looks[2]);
	}

	[Fact]
	public void AGateTheHeroWalksIntoTurnsSolidAndHoldsHim()
	{
		// The looks come after 3 s of right arrow, 2 s more of right arrow, then 1.3 s of left
		// arrow. The hero's x stays at 44 in the first two.
		string[] l_looks = Start.Looks(Samples("wait 1\nkey RightArrow 3\nlook\nkey RightArrow 2\nlook\nkey LeftArrow 1.3\nlook"));
		Assert.Contains("[sample] Hero at (44.0, 0.5, 0.0)", l_looks[^3]);
		Assert.Contains("[sample] Hero at (44.0, 0.5, 0.0)", l_looks[^2]);
		// he turns round on the ground and walks back
		Assert.Matches(@"\[sample\] Hero at \(4[01]\.\d, 0\.5, -?\d\.\d\) turned 270", l_looks[^1]);
	}
}
