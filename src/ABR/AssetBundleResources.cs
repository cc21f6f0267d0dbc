using System.Collections;
using System.IO;
using UnityEngine;
using LitJson;

namespace ABR
{
	/// <summary>
	/// Downloads the asset bundles whose version on the server is newer than the one on the device, into
	/// AssetData in the data folder; isDone when finished.
	/// </summary>
	public static class AssetBundleResources
	{
		public static bool isDone;

		/// <param name="checkUrl">Answers the versions of the names (a JSON object of name and version).</param>
		/// <param name="baseUrl">Where the bundle files are.</param>
		/// <param name="folder">Names the set of versions kept on the device (PlayerPrefs folder + name).</param>
		public static void Download (string checkUrl, string baseUrl, string[] names, string folder)
		{
			isDone = false;
			ValueToNull.Run (_Download (checkUrl, baseUrl, names, folder));
		}

		static IEnumerator _Download (string checkUrl, string baseUrl, string[] names, string folder)
		{
			WWWForm form = new WWWForm ();
			form.AddField ("names", string.Join (",", names));
			WWW check = new WWW (checkUrl, form);
			yield return check;
			if (check.error == null) {
				JsonData versions = JsonMapper.ToObject (check.text);
				string path = Application.persistentDataPath + "/AssetData/";
				Directory.CreateDirectory (path);
				for (int i = 0; i < names.Length; i++) {
					int version = int.Parse (versions[names[i]].ToString ());
					if (version > PlayerPrefs.GetInt (folder + names[i])) {
						WWW file = new WWW (baseUrl + names[i]);
						yield return file;
						if (file.error == null) {
							File.WriteAllBytes (path + names[i], file.bytes);
							PlayerPrefs.SetInt (folder + names[i], version);
						}
					}
				}
				PlayerPrefs.Save ();
			} else
				Debug.Log ("Asset bundles check error: " + check.error);
			isDone = true;
		}
	}
}
