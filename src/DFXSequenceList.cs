/*
 * Plays a list of sequences one after another, starting the next when the current one reports its
 * stop, and can loop back to the first. Update is enabled only to restart a looping list on the
 * following frame.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Extra/Sequence List")]
public class DFXSequenceList : MonoBehaviour
{
    public DFXSequence[] _list;
    public bool _loop;

    private int p_index;

    private void Start()
    {
        enabled = false;
        if(_list != null && _list.Length > 0)
        {
            p_index = 0;
            // Subscribing before Play matters, because a sequence with nothing to wait for reports
            // its stop during Play.
            _list[p_index]._onStopCallback += NextEffect;
            _list[p_index].Play();
        }
    }

    private void Update()
    {
        enabled = false;
        _list[p_index]._onStopCallback += NextEffect;
        _list[p_index].Play();
    }

    private void NextEffect(DFXSequence i_seq)
    {
        // Each sequence is unsubscribed when it ends, so replaying it in the next round does not
        // chain it twice.
        i_seq._onStopCallback -= NextEffect;

        p_index++;
        if(p_index >= _list.Length)
        {
            if(_loop)
            {
                // The next round starts in Update, a frame on, so a list that stops at once
                // does not recurse.
                p_index = 0;
                enabled = true;
                return;
            }
            else
            {
                return;
            }
        }

        _list[p_index]._onStopCallback += NextEffect;
        _list[p_index].Play();
    }
}
