using System.IO;
using UnityEngine;

/// <summary>
/// The recorder of the levels' play (videos in Video in the data folder): on from a level's start,
/// paused while a menu covers the game. The engine gives no screen capture, so it keeps only its state.
/// </summary>
public class VideoCapture : MonoBehaviour
{
	public static VideoCapture instance;

	[HideInInspector] public bool recording;

	static string path
	{
		get { return Application.persistentDataPath + "/Video"; }
	}

	void Awake ()
	{
		instance = this;
	}

	/// <summary>Removes the videos recorded in earlier runs.</summary>
	public static void RemoveVideos ()
	{
		if (Directory.Exists (path))
			Directory.Delete (path, true);
	}

	/// <summary>A level starts: recording starts.</summary>
	public void _Start ()
	{
		Directory.CreateDirectory (path);
		recording = true;
	}

	public void PauseRecording (bool pause)
	{
		recording = !pause;
	}
}
