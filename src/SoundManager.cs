/*
 * Keeps one lazily created SoundManager holding a volume of 0.5 and a lookup from string names to
 * AudioClips.
 */
using UnityEngine;

public class SoundManager {

	private static SoundManager _instance;
	private float battle_volume = 0.5f;

	System.Collections.Generic.Dictionary<string, AudioClip> audio_assets = new System.Collections.Generic.Dictionary<string, AudioClip>();

	public SoundManager() {
		
	}

	/**
	 * Singleton Instance
	 * 
	 */
	public static SoundManager Instance() {
		// The instance is built on the first call, and every later call returns that same object.
		if(_instance == null) {
			_instance = new SoundManager();
		}
		return _instance;
    }

    public void Init() { }

    public void Destroy() { }

    /// <summary>
    /// Bundles a name with an AudioClip and an AudioSource.
    /// </summary>
    public class Sound {
        public string name;
        public AudioClip clip;
        public AudioSource audioSource;
    }
	
}           
