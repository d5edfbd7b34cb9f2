/*
 * Plays an intro movie full screen the first time this component starts in the process, and
 * otherwise starts the main audio. When the app resumes from the pause caused by the movie, it
 * starts the audio, enables SocialWrapper and clears the static first-time flag.
 */
using UnityEngine;

public class FirstStartGame : MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared by every instance and stays cleared across scene loads.
	/// </summary>
	static bool p_firstTime = true;

	public string _videoFile;
	public AudioSource _mainAudio;

	bool p_isPlaying;

	public void Start()
	{
		p_isPlaying = false;

		if (_videoFile != null && p_firstTime)
		{
			p_isPlaying = true;
			Handheld.PlayFullScreenMovie (_videoFile, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
		}

		if (!p_isPlaying && _mainAudio != null)
		{
			_mainAudio.Play();
		}
	}

	private void OnApplicationPause(bool i_paused)
	{
		if (!i_paused && p_isPlaying)
		{
			p_isPlaying = false;

			if (p_firstTime)
			{
				if (_mainAudio != null) _mainAudio.Play();
				Singleton<SocialWrapper, SingletonPersistentPolicy>.Instance.enabled = true;

				p_firstTime = false;
			}
		}
	}
}
