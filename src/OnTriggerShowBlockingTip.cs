/*
 * Plays the BlockingTipEffect whose id equals _tipId instead of a timed tip, and marks itself
 * shown at once, so that effect handles the pause and the dismissal.
 */
using UnityEngine;
using System.Collections;

public class OnTriggerShowBlockingTip : OnTriggerShowTip {
	protected override IEnumerator Co_Show() {
		TweenScale tween = ShopButtonTweenStart();
		
		BlockingTipEffect effect = BlockingTipEffect.FindById(_tipId);
		
		if(effect != null){
			effect.Play(_isImportant);
		}
		
		ShopButtonTweenStop(tween);
		p_shown = true;
		
		yield return null;
	}
}
