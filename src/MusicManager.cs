/*
 * Cross-fades background tracks between two music sources and plays effects and interrupts on a
 * third. Start plays the first soundtrack and launches Fadeover, which cycles through
 * _SoundTracks. It starts each next track on the idle source shortly before the current one ends,
 * then lets FadeUpDown swap the volumes. Music volumes pass through GetVolume, so the mute and
 * interrupt flags force silence. p_fading keeps HardInterrupt and UnMuteMusic from overriding a
 * running fade.
 */
using System.Collections;
using UnityEngine;

public class MusicManager : Singleton<MusicManager>
{
    //declare array of soundtracks
	public AudioClip[]    _SoundTracks;
	public AudioClip[]    _MixEffects;
    public AudioClip[]    _Interrupts;
    public GameObject     _MusicSource1;
    public GameObject     _MusicSource2;
    public GameObject     _EffectsSource;
	
	public float          _FadeLength = 2f;
    public float          _MusicVolume = 1f;
    public float          _MixEffectVolume = 1f;

	//is a sound running?
	private bool p_soundRunning = true;
    private GameObject p_CurrentMusicSource;
    private GameObject p_OtherMusicSource;
    private bool p_MuteMusic;
    private int p_currentSourceActive;
    private int p_currentTrack;
    private bool p_interrupted;
    private bool p_fading;
    
    /////////////////////////////////////////////////
	// init
	private void Start(){		
		// With no soundtracks, neither source is assigned, and only the mute state below is
		// applied.
		if(_SoundTracks.Length != 0)
        {		
            _MusicSource1.audio.volume = GetVolume(_MusicVolume);
            _MusicSource2.audio.volume = 0;
            p_CurrentMusicSource = _MusicSource1;
            p_OtherMusicSource = _MusicSource2;
    		p_CurrentMusicSource.audio.PlayOneShot(_SoundTracks[0]);
            StartCoroutine(Fadeover());
        }
        
        if (MusicIsMuted())
        {
            MuteMusic();
        }
        else
        {
            UnMuteMusic();
        }
	}

    /////////////////////////////////////////////////
    // override to tell whether music starts muted
    protected virtual bool MusicIsMuted()
    {
        return false;
    }

    /////////////////////////////////////////////////
    //this happens at the end of every track
    IEnumerator Fadeover() 
    {
        while (p_soundRunning)
        {
            Debug.Log("waiting for end...");

            // The next track starts _FadeLength early; for example, a 120 s track with a 2 s fade
            // waits 118 s. Each wait uses the length of the track now playing, measured from when
            // it began.
            yield return StartCoroutine(UTime.WaitForSeconds(_SoundTracks[p_currentTrack].length - _FadeLength));

            p_currentTrack++;
            if (p_currentTrack >= _SoundTracks.Length)
                p_currentTrack = 0;
            Debug.Log("next track: " + p_currentTrack);
            
            GameObject auxObject = p_CurrentMusicSource;
            p_CurrentMusicSource = p_OtherMusicSource;
            p_OtherMusicSource = auxObject;
            // This only feeds the log line and alternates between 0 and 1.
            p_currentSourceActive = (p_currentSourceActive + 1) % 2;             
            Debug.Log("switching to source " + (p_currentSourceActive + 1));

            p_CurrentMusicSource.audio.PlayOneShot(_SoundTracks[p_currentTrack]);
            StartCoroutine(FadeUpDown(p_CurrentMusicSource.audio, p_OtherMusicSource.audio, _FadeLength));
        }
    }
	
	IEnumerator FadeUpDown(AudioSource up, AudioSource down, float duration)
    {
        float MyVolume = 0f;
        p_fading = true;
		// MyVolume rises by deltaTime / duration per step, so going from 0 to 1 takes about
		// duration seconds, and the outgoing source takes the remainder. Muting ends the loop at
		// once.
		while (!p_MuteMusic && MyVolume < _MusicVolume)
        {
			MyVolume += Time.deltaTime / duration;
			up.volume = GetVolume(MyVolume);
			down.volume = GetVolume(_MusicVolume - MyVolume);
			yield return new WaitForFixedUpdate();
		}
		up.volume = GetVolume(_MusicVolume);
		down.volume = 0;
        p_fading = false;
	}

    private float GetVolume(float i_volume)
    {
        return (!p_MuteMusic && !p_interrupted) ? i_volume : 0;
    }

    //Plays an effect over the current music for a couple of seconds
	public IEnumerator MixEffect(int effectIndex)
    {        
        // Skipped while an interrupt plays. The wait lets a caller that yields on this coroutine
        // resume when the effect ends.
        if (!p_interrupted)
        {
    		_EffectsSource.audio.volume= _MixEffectVolume;
            Debug.Log("eeeeeefect");
            _EffectsSource.audio.PlayOneShot(_MixEffects[effectIndex]);
    	    float len = _MixEffects[effectIndex].length;
            Debug.Log(len);
            yield return StartCoroutine(UTime.WaitForSeconds(len));
    	}
	}

    public IEnumerator HardInterrupt(int interruptIndex)
    {        
        Debug.Log("interrupting " + interruptIndex);
        
        p_interrupted = true;
        p_CurrentMusicSource.audio.volume = 0;
        p_OtherMusicSource.audio.volume = 0;
        _EffectsSource.audio.PlayOneShot(_Interrupts[interruptIndex]);
        float len = _Interrupts[interruptIndex].length;
        yield return StartCoroutine(UTime.WaitForSeconds(len));
        p_interrupted = false;
        // A fade that is still running sets the volumes itself, so they are restored here only
        // when no fade is running.
        if (!p_fading)
        {
            p_CurrentMusicSource.audio.volume = GetVolume(_MusicVolume);
        }
	}

	//mutes the Music
	public void MuteMusic()
    {
		p_MuteMusic = true;
		// Both sources are set directly, and GetVolume keeps later fades at zero while p_MuteMusic
		// is set.
		_MusicSource1.audio.volume = 0;
		_MusicSource2.audio.volume = 0;
	}

	//un-mutes de music
	public void UnMuteMusic()
    {
		p_MuteMusic = false;
        // A running fade takes over the volume itself, so it is not set here; with no soundtrack
        // there is no current source.
        if (!p_fading && p_CurrentMusicSource != null)
        {
            p_CurrentMusicSource.audio.volume = GetVolume(_MusicVolume);
        }
    }
}        
