/*
 * Checks effect components on a reset engine with one empty scene. A speed-based move must end on
 * its world target whichever way the moved object faces, and effects must take a null target and
 * leave a rotation alone if they are stopped before they played.
 */
using UnityEngine;
using Xunit;

[Collection("engine")]
public class EffectTests
{
	public EffectTests() { Engine.Reset(); Engine.Echo = false; Engine.AddScene("s", () => { }); Engine.LoadScene("s"); }

	[Fact]
	public void AMoveAtSpeedGoesToItsWorldDestinationAndStopsThereHoweverTheObjectIsTurned()
	{
		GameObject l_mover = new GameObject("mover");
		l_mover.transform.rotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
		DFXMoveToEffect l_move = new GameObject("move").AddComponent<DFXMoveToEffect>();
		l_move._transform = l_mover.transform;
		l_move._targetTransform = new GameObject("destination").transform;
		l_move._targetTransform.position = new Vector3(3.0f, 0.0f, 0.0f);
		l_move._speed = 2.0f;
		l_move.Play(10.0f, false);
		// At speed 2 the 3-unit trip needs 1.5 s of the 3 s run; with the 90° turn about y, a move
		// along the object's own axes would miss (3, 0, 0).
		Engine.RunSeconds(3.0f);
		Assert.Equal(0.0f, Vector3.Distance(new Vector3(3.0f, 0.0f, 0.0f), l_mover.transform.position), 3);
	}

	[Fact]
	public void EffectsTakeANullTargetAndARotationStoppedBeforeItPlayedStays()
	{
		GameObject l_thing = new GameObject("thing");
		DFXExpressionSetEffect l_expression = new GameObject("expression").AddComponent<DFXExpressionSetEffect>();
		l_expression.SetTarget(l_thing);
		l_expression.SetTarget(null);
		DFXPlatformerRotateToEffect l_rotate = new GameObject("rotate").AddComponent<DFXPlatformerRotateToEffect>();
		l_rotate.SetTarget(l_thing);
		l_thing.transform.rotation = Quaternion.Euler(0.0f, 30.0f, 0.0f);
		l_rotate.Stop();
		Assert.Equal(30.0f, l_thing.transform.eulerAngles.y, 3);
		l_rotate.SetTarget(null);
	}
}
