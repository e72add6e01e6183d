/*
 * Plays game sound effects through a single SoundManager object that is found or created on first
 * use and survives scene loads. Awake loads each GameSounds clip from Resources/Sounds into a
 * dictionary and makes sure an AudioSource exists. Play swaps that one source's clip, so a new
 * sound cuts off the one already playing.
 */
using System.Collections.Generic;
using UnityEngine;

public enum GameSounds {
	Note1,
	Note2,
	Note3,
	Note4,
	Note5,
	WordMatch,
	LevelFinished,
	WorldFinished,
}

public class SoundManager : MonoBehaviour {
	private static SoundManager _instance;

	public static SoundManager Instance {
		get {
			// Looks first for a scene object named SoundManager; if there is none, it creates one,
			// and AddComponent runs Awake so the clips load.
			if (_instance == null) {
				var obj = GameObject.Find ("SoundManager");
				if (obj == null) {
					obj = new GameObject ();
					obj.name = "SoundManager";
					_instance = obj.AddComponent<SoundManager> ();
				} else {
					_instance = obj.GetComponent<SoundManager>();
				}
			}
			return _instance;
		}
	}

	Dictionary<GameSounds, AudioClip> _sounds;
	AudioSource _source;

	void Awake () {
		DontDestroyOnLoad (this);
		Initialize ();
	}

	public void Initialize () {
		if (_sounds == null) {
			LoadAudioResources();
		}
		_source = GetComponent<AudioSource>();
		if (_source == null) {
			_source = this.gameObject.AddComponent<AudioSource>();
		}
	}

	void LoadAudioResources () {
		_sounds = new Dictionary<GameSounds, AudioClip>();
		LoadAudio (GameSounds.Note1, "Tile_1");
		LoadAudio (GameSounds.Note2, "Tile_2");
		LoadAudio (GameSounds.Note3, "Tile_3");
		LoadAudio (GameSounds.Note4, "Tile_4");
		LoadAudio (GameSounds.Note5, "Tile_5");
		LoadAudio (GameSounds.WordMatch, "WordMatch");
		LoadAudio (GameSounds.LevelFinished, "LevelFinished");
		LoadAudio (GameSounds.WorldFinished, "WorldFinished");
	}

	public void Play (GameSounds sound) {
		// A sound that was never added to the dictionary throws here, while a missing resource was
		// stored as null.
		_source.clip = _sounds [sound];
		_source.Play ();
	}

	void LoadAudio(GameSounds sound, string resName) {
		_sounds[sound] = Resources.Load<AudioClip>("Sounds/" + resName);
	}
}
