/*
 * A persistent singleton that maps the configured achievements by id and authenticates the local
 * user on Start. After that it loads each achievement's stored progress, the friend list and the
 * platform's achievement descriptions. Progress calls reach an achievement only while the user is
 * authenticated and the id is known. They raise _onAchievementComplete when the achievement's
 * report returns true. Check re-runs every achievement's own check and reloads achievements from
 * the platform, whose results are only logged.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

public class SocialWrapper : Singleton<SocialWrapper,SingletonPersistentPolicy> {

    public bool _resetAchievments;

    public SocialAchievement[] _achievements;
    /// <summary>
    /// Built in Start from _achievements; NonSerialized so Unity neither saves nor shows it.
    /// </summary>
    [System.NonSerialized]
    public Dictionary<string,SocialAchievement> _achievementTable = new Dictionary<string,SocialAchievement>();

    public event System.Action<SocialAchievement> _onAchievementComplete;


    public void Start() {
        // Disabling the component does not stop the Social callbacks or the public calls below,
        // which are plain method calls.
        this.enabled = false;

        foreach (SocialAchievement achievement in _achievements) {
            // The first entry with an id wins; later duplicates are logged and left out of the
            // table.
            if (_achievementTable.ContainsKey(achievement._id)) {
                Debug.LogWarning("Duplicated achievement: "+achievement._id);
            }
            else {
                _achievementTable.Add(achievement._id, achievement);
            }
        }

        Social.localUser.Authenticate(OnAuthenticationComplete);
    }

    public void Check() {
        if (Social.localUser.authenticated) {
            foreach (KeyValuePair<string,SocialAchievement> pair in _achievementTable) {
                pair.Value.Check();
            }

            Social.LoadAchievements(HandleAchievementsLoaded);
        }
    }

    protected override void OnDoubleInstanceDetected() {
        // Only this component is destroyed when a second instance appears, not its GameObject.
        Destroy(this);
    }

    public void AchievmentProgressAdd(string i_id, int i_value) {
        // Ignored without any message when the user is not authenticated or the id is not
        // configured.
        if (Social.localUser.authenticated && _achievementTable.ContainsKey(i_id)) {
            SocialAchievement achievement = _achievementTable[i_id];
            bool achievementComplete = achievement.ReportAdd(i_value);
            if (achievementComplete && _onAchievementComplete != null) {
                _onAchievementComplete(achievement);
            }
        }
    }

    public void AchievmentProgressValue(string i_id, int i_value) {
        if (Social.localUser.authenticated && _achievementTable.ContainsKey(i_id)) {
            SocialAchievement achievement = _achievementTable[i_id];
            bool achievementComplete = achievement.ReportValue(i_value);
            if (achievementComplete && _onAchievementComplete != null) {
                _onAchievementComplete(achievement);
            }
        }
    }

    void OnAuthenticationComplete(bool i_result) {
        if (i_result) {
            Debug.Log("Authenticated, loading friends and achievements");

            foreach (KeyValuePair<string,SocialAchievement> pair in _achievementTable) {
                // Every achievement's Load receives the _resetAchievments flag together with the
                // local user id.
                pair.Value.Load(Social.localUser.id, _resetAchievments);
            }

            Social.localUser.LoadFriends(HandleFriendsLoaded);
            Social.LoadAchievementDescriptions(HandleAchievementDescriptionsLoaded);

        }
        else {
            Debug.Log("Authentication error");
        }
    }

    void
    HandleFriendsLoaded(bool success) {
        Debug.Log("*** HandleFriendsLoaded: success = " + success);
        foreach (IUserProfile friend in Social.localUser.friends)
            Debug.Log("*   friend = " + friend);
    }

    void
    HandleAchievementDescriptionsLoaded(IAchievementDescription[] achievementDescriptions) {
        Debug.Log("*** HandleAchievementDescriptionsLoaded");
        foreach (IAchievementDescription achievementDescription in achievementDescriptions) {
            Debug.Log("*   achievementDescription = " + achievementDescription);
            // Description ids with no configured achievement are only logged.
            if(! _achievementTable.ContainsKey(achievementDescription.id)) {
                Debug.Log("*   (WARN) NOT CONFIGURED!");
            }
        }

        // Achievements are loaded after the descriptions by chaining this call inside the
        // descriptions callback.
        Social.LoadAchievements(HandleAchievementsLoaded);
    }

    void
    HandleAchievementsLoaded(IAchievement[] achievements) {
        Debug.Log("*** HandleAchievementsLoaded");
        foreach (IAchievement achievement in achievements)
            Debug.Log("*   achievement = " + achievement);
    }
}
