/*
 * Tracks one achievement's progress as a fraction from 0 to 1 of _maxValue, stores it with a
 * pending flag in prefs under keys built from a name and _id, and reports it through Unity's
 * Social API. Load must run first, because it builds those keys. Each report sets pending and
 * saves before sending, and only one request is in flight at a time. A failed request leaves
 * pending set, so a later Check sends it again.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class SocialAchievement
{
    public string _id;
    public int    _maxValue;

    private float p_progress;
    private bool  p_pending;

    private string p_progressId;
    private string p_pendingId;

    private bool  p_reporting;
    private float p_reportedValue;

    public void Load(string i_name, bool i_reset)
    {
        p_progressId = i_name + "-ach-prg-" + _id;
        p_pendingId  = i_name + "-ach-pend-" + _id;

        if (i_reset)
        {
            p_progress = 0;
            p_pending  = false;
            Save();
        }
        else
        {
            p_progress = ObscuredPrefs.GetFloat(p_progressId, 0f);
            p_pending  = ObscuredPrefs.GetInt(p_pendingId) > 0;
        }

        Check();
    }

    public bool ReportAdd(int i_value)
    {
        // Adds to the stored fraction, while ReportValue replaces it; with _maxValue 10 and
        // i_value 3, 0.3 is added.
        float v = (float)i_value / _maxValue;

        return ReportProgress(p_progress + v);
    }

    public bool ReportValue(int i_value)
    {
        float v = (float)i_value / _maxValue;

        return ReportProgress(v);
    }

    public void Check()
    {
        if (p_pending && !p_reporting)
            Report();
    }

    private void Save()
    {
        ObscuredPrefs.SetFloat(p_progressId, p_progress);
        ObscuredPrefs.SetInt(p_pendingId, (p_pending ? 1 : 0));
    }

    private bool ReportProgress(float i_progress)
    {
        bool r = false;
        float f = Mathf.Clamp01(i_progress);

        // After progress reaches 1, no further changes are reported, and unchanged values are
        // skipped. The result is true only on the call that completes the achievement.
        if (p_progress < 1 && f != p_progress)
        {
            
            p_progress = f;

            if (p_progress >= 1)
            {
                p_progress = 1;
                r = true;
            }

            Report();
        }

        return r;
    }

    private void Report()
    {
        p_pending = true;
        Save();

        if (!p_reporting)
        {
            p_reporting = true;
            p_reportedValue = p_progress;
            Social.ReportProgress(_id, 100 * p_progress, HandleProgressReported);
        }
    }

    private void HandleProgressReported(bool i_result)
    {
        p_reporting = false;

        if (i_result)
        {
            // If progress moved while the request was out, the newer value is sent instead of
            // clearing pending.
            if (p_reportedValue == p_progress)
            {
                p_pending = false;
                Save();
            }
            else
            {
                Report();
            }
        }
    }
}
