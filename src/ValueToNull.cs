using System.Collections;
using UnityEngine;

/// <summary>
/// Sees sent requests through when nobody waits for their answer, on a hidden object kept between scenes.
/// </summary>
public class ValueToNull : MonoBehaviour
{
	static ValueToNull runner;

	/// <summary>Waits for the request, logs an error, frees it, then calls callback (when given).</summary>
	public static void Set (WWW www, System.Action callback = null)
	{
		Run (Wait (www, callback));
	}

	/// <summary>Runs a coroutine for a static caller.</summary>
	public static void Run (IEnumerator routine)
	{
		if (runner == null) {
			GameObject obj = new GameObject ("ValueToNull");
			DontDestroyOnLoad (obj);
			runner = obj.AddComponent<ValueToNull> ();
		}
		runner.StartCoroutine (routine);
	}

	static IEnumerator Wait (WWW www, System.Action callback)
	{
		yield return www;
		if (www.error != null)
			Debug.Log ("Request error: " + www.error);
		www.Dispose ();
		if (callback != null)
			callback ();
	}
}
