/*
 * On Play, passes _achievementId and _increment to AchievmentProgressAdd on the shared
 * SocialWrapper instance, whatever the duration.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Extensions/Achievement")]
public class DFXAchievementEffect : DFXBaseEffect {
	public string _achievementId;
	public int _increment = 1;
	
	public override void Play( float i_duration )
	{
		Singleton< SocialWrapper, SingletonPersistentPolicy >.Instance.AchievmentProgressAdd(_achievementId, _increment);
	}
}
