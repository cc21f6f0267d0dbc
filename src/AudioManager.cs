using UnityEngine;

/// <summary>
/// The scene's sounds, each an AudioSource on an object named as the sound.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager instance;

	[SerializeField] AudioSource[] sounds;

	void Awake ()
	{
		instance = this;
	}

	/// <summary>Plays the named sound of the scene, when the scene has sounds.</summary>
	public static void Play (string name)
	{
		if (instance == null)
			return;
		for (int i = 0; i < instance.sounds.Length; i++) {
			if (instance.sounds[i].name == name)
				instance.sounds[i].Play ();
		}
	}
}
