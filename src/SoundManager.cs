/*
 * Keeps one lazily made object, kept across scene loads, whose AudioSource plays clips. SetMute
 * and PlaySound both go through Instance, so whichever is called first creates it.
 */
using UnityEngine;

/// <summary>
/// Plays the effect sounds through one AudioSource, kept across scene loads.
/// </summary>
public class SoundManager : MonoBehaviour
{
	private static SoundManager _instance;
	public static SoundManager Instance {
		get {
			if( _instance == null ) {
				GameObject go = new GameObject( "SoundManager" );
				_instance = go.AddComponent<SoundManager>();
				DontDestroyOnLoad( go );
			}
			return _instance;
		}
	}

	private AudioSource _audioSource;

	void Awake()
	{
		_audioSource = gameObject.AddComponent<AudioSource>();
	}

	public static void SetMute( bool isMute )
	{
		Instance._audioSource.mute = isMute;
	}

	public static void PlaySound( AudioClip clip, float volume )
	{
		// A null clip, or any clip while muted, is dropped rather than queued.
		if( clip == null || Instance._audioSource.mute )
			return;
		Instance._audioSource.PlayOneShot( clip, volume );
	}
}
