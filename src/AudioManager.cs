/*
 * Maps string ids to groups of sound variants. Each read of the indexer picks one variant by
 * weighted random choice and returns it for the caller to play. An unknown id, an unbuilt table or
 * an empty selection returns a shared element with no clip, whose Play methods do nothing. Each
 * element sets rolloff, distances, volume and a random pitch on the AudioSource before playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : Singleton<AudioManager, SingletonAutoCreatePolicy>
{
    public AudioManagerItem[] _items;

	private Dictionary<string, AudioManagerItem> p_table;
	private AudioManagerElement p_nullElement;

    protected override void OnSetAsSingletonInstance()
    {
		p_table = new Dictionary<string, AudioManagerItem>();
		foreach (AudioManagerItem i in _items) {
			// Dictionary.Add throws on a duplicate _id.
			p_table.Add(i._id, i);
		}

		// Returned in place of null, so callers can call Play without checking.
		p_nullElement            = new AudioManagerElement();
		p_nullElement._clip      = null;
		p_nullElement._pitchVariation = 0f;
		p_nullElement._probability    = 1f;
		p_nullElement._volume         = 0f;
	}

	// The AudioManager getter - an interface to the AudioManager singleton
	public AudioManagerElement this[string i_id] {
		get {
			// p_table is null until OnSetAsSingletonInstance has run.
			AudioManagerElement element = (p_table == null || !p_table.ContainsKey(i_id)) ? null : p_table[i_id].Select();
			return (element == null) ? p_nullElement : element;
		}
	}
}

[System.Serializable]
public class AudioManagerElement
{
	public AudioClip _clip;

	public float _probability = 1f;
	public float _volume = 1f;
	/// <summary>
	/// Pitch is drawn from 1 ± this value; for example, 0.1 gives a pitch between 0.9 and 1.1.
	/// </summary>
	public float _pitchVariation;

	public float _minDistance = 1f;
	public float _maxDistance = 500f;

	public AudioRolloffMode _rolloff;
	
	public void Play(AudioSource i_source)
	{
		if (_clip != null) {
			i_source.clip   = _clip;
			Configure(i_source);
			i_source.Play();
		}
	}

	public void Play(Transform i_trans)
	{
		if (_clip != null) {
			// Configure is passed as a delegate, so the same settings reach the source the helper
			// plays through.
			CommonUtils.OneShotAudio(_clip, i_trans.position, Configure);
		}
	}

	private void Configure(AudioSource i_source)
	{
		i_source.rolloffMode  = _rolloff;
		i_source.minDistance  = _minDistance;
		i_source.maxDistance  = _maxDistance;
		i_source.volume       = _volume;
		i_source.pitch        = Random.Range(1f - _pitchVariation, 1f + _pitchVariation);
	}
}

[System.Serializable]
public class AudioManagerItem
{
	public string _id;
	public AudioManagerElement[] _audios;

	private float[] p_probabilities;

	public void Play(AudioSource i_source)
	{
		AudioManagerElement element = Select();
		if (element != null) {
			element.Play(i_source);
		}
	}

	public void Play(Transform i_transform)
	{
		AudioManagerElement element = Select();
		if (element != null) {
			element.Play(i_transform);
		}
	}

	public AudioManagerElement Select()
	{
		// The weights are copied on the first call only, so later edits to an element's
		// _probability are not seen.
		if (p_probabilities == null) {
			p_probabilities = new float[_audios.Length];
			for (int i = 0, i_max = _audios.Length; i < i_max; ++i) {
				p_probabilities[i] = _audios[i]._probability;
			}
		}
		int selected = CommonUtils.ProbabilitiesSelect(p_probabilities, -1);
		// A negative index from the helper means nothing was chosen and becomes null.
		return (selected < 0) ? null : _audios[selected];
	}
}
