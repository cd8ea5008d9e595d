// Stands in for the AudioController audio toolkit: it keeps which audio ids are playing and each
// category's volume, and logs what would be heard. There is no sound device.
using UnityEngine;
using System.Collections.Generic;

public class AudioController : MonoBehaviour {
	static Dictionary<string, AudioObject> mPlaying = new Dictionary<string, AudioObject>();
	static Dictionary<string, float> mCategoryVolume = new Dictionary<string, float>();

	public static AudioObject Play (string audioID) {
		Debug.Log("AudioController.Play " + audioID);
		AudioObject audio = new AudioObject();
		audio.audioID = audioID;
		mPlaying[audioID] = audio;
		return audio;
	}

	public static bool Stop (string audioID) {
		Debug.Log("AudioController.Stop " + audioID);
		return mPlaying.Remove(audioID);
	}

	public static bool IsPlaying (string audioID) {
		return mPlaying.ContainsKey(audioID);
	}

	public static void SetCategoryVolume (string name, float volume) {
		Debug.Log("AudioController.SetCategoryVolume " + name + " " + volume);
		mCategoryVolume[name] = volume;
	}
}

// One playing sound. It is a plain object here, not put on a GameObject.
public class AudioObject : MonoBehaviour {
	public string audioID;
}
