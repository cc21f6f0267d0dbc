using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;
using System.IO;
using System.Security.Cryptography;
using System;
using System.Linq;
using System.Text;
using UnityEngine.UI;
using System.Xml;

public class LoadGame : MonoBehaviour
{

#pragma warning disable 0169

	private bool removePrefs = true;
	public static bool debug;

	public static bool loadSave = false;
	public static bool loadJson = false;

	public static LoadGame instance;

	private float timer;

	[SerializeField] GameObject panelBeta;
	[SerializeField] GameObject panelBetwenLevel;

	private float timeLoad = 3;

	public TMPro.TextMeshProUGUI versionGame;

	public TMPro.TextMeshProUGUI textId;

	[Space (20)]
	[SerializeField] GameObject panel;
	[SerializeField] TMPro.TextMeshProUGUI panelText;
	[SerializeField] TMPro.TextMeshProUGUI panelLabel;
	[SerializeField] GameObject[] buttonPanel;

	[SerializeField] TMPro.TextMeshProUGUI[] textLang;

	public string updateAndroid;
	public string updateIos;

	[SerializeField] GameObject panelLogo;
	[SerializeField] GameObject imgLoad;

	[SerializeField] GameObject panelStory;
	[SerializeField] TextEffect story;

	[Space (20)]

	[Header ("Help")]
	[SerializeField] TMPro.TextMeshProUGUI textHelp;
	[SerializeField] UnityEngine.Animator _animLoad;
	[SerializeField] Image spriteLoad;

	[SerializeField] GameObject butLog;
	[SerializeField] GameObject imgLoadLog;
	[SerializeField] GameObject okLog;
	[SerializeField] GameObject butMenu;

	public bool checkOnWorkServer = true;

	string logScene;

	public static bool startKeyEncrupt = false;

	private int attemptLoad = 0;

	[SerializeField] Button buttonOkPrivacy;
	[SerializeField] GameObject panelPrivacy;

	[SerializeField] UpdateGameInfo updateGameInfo;

	public static bool privacy;

	bool checkHost = true;

	private void Awake ()
	{
		GameAnalyticsSDK.GameAnalytics.Initialize ();
#if UNITY_EDITOR
#else
			skipHistory = false;
#endif

		AudioListener.pause = true;
		instance = this;
		Time.timeScale = 1f;

		try {
			PlayerSave.Load ();
		} catch (System.Exception e) {
			UnityEngine.Debug.Log ("Bad player save: " + e);
		}

		if (ControlGame.canvasLoadLevel != null)
			Destroy (ControlGame.canvasLoadLevel);

		_animLoad.enabled = false;

		DontDestroyOnLoad (this);
		ControlGame.canvasLoadLevel = gameObject;

		ServerData.localhost = (Application.isEditor) ? localhost : false;

#if UNITY_EDITOR
#else
			debug = false;
#endif

		if (!startKeyEncrupt) {
			string[] keys = new string[3] { "PLACEHOLDER_KEY_1", "PLACEHOLDER_KEY_2", "PLACEHOLDER_KEY_3" };

			EncriptValue.keyChange = keys[UnityEngine.Random.Range (0, keys.Length)];
			startKeyEncrupt = true;
		}

		Progress (0f);

		ZPlayerPrefs.Initialize ("PLACEHOLDER_PASSWORD", "PLACEHOLDER_SALT");

		if (PlayerSave.GetInt ("Tutorial", false) == 0)
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("FirstStart:Start");
	}

	private void FinishPing ()
	{
		if (ServerData.debug)
			UnityEngine.Debug.Log ("Servers error: " + ServerData.error);
		if (UnityEngine.Application.isEditor)
			UnityEngine.Debug.Log ("Host: " + ServerData.hosts[ServerData.valueHost]);
		if (!ServerData.error)
			checkHost = false;
		else
			OpenPanel (LocalizationManager.GetWord ("ServerRepair"), 3);
	}

	public IEnumerator Start ()
	{
		for (int j = 0; j < textLang.Length; j++) {
			if (textLang[j] != null)
				textLang[j].text = LocalizationManager.GetWord ("LoadGame_" + j);
		}
		if (ServerData.secretKey == string.Empty) {
			ServerData.CheckPing (FinishPing);
			while (checkHost) {
				yield return new WaitForSeconds (0.1f);
				yield return null;
			}
		}
		SetHelp (UnityEngine.Random.Range (0, 22));

		panelLogo.SetActive (load);
		imgLoad.SetActive (!load);
		panelBetwenLevel.SetActive (!load);

		timeLoad = 1;

		CheckInternet.Connect (true);

		while (CheckInternet.load) {
			yield return new WaitForSeconds (0.1f);
			yield return null;
		}

		if (!CheckInternet.connect) {
			OpenPanel (LocalizationManager.GetWord ("NotConnection"), 1);
			yield break;
		}

		if (RemoteSettings.GetBool ("Active_Privacy_Panel"))
			while (PlayerSave.GetInt ("PrivacyPolicy", false) == 0) {
				if (!panelPrivacy.activeSelf) {
					panelPrivacy.SetActive (true);
				}
				yield return new WaitForSeconds (0.1f);
				yield return null;
			}

		if (PlayerSave.GetInt ("Tutorial") == 0)
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("FirstStart:Start_load_AB_tutorial");
		if (PlayerSave.GetInt ("Tutorial", false) == 0) {
			if (removePrefs)
				PlayerPrefs.DeleteAll ();

			removePrefs = false;

			if (firstStart) {
				Debug.Log ("Asset bundle in time tutorial");

				if (!loadTestBundle) {
					ABR.AssetBundleResources.Download (ServerData.hosts[ServerData.valueHost] + "/AssetBundle/checkDownload_v2.php",
						ServerData.hosts[ServerData.valueHost] + "/AssetBundle/" + SettingGame.nameDevice + "/", LoadResources.instance.assetsTutorial, "drive");
				} else {
					ABR.AssetBundleResources.Download (ServerData.hosts[ServerData.valueHost] + "/AssetBundleTest/checkDownload_v2.php",
						ServerData.hosts[ServerData.valueHost] + "/AssetBundleTest/" + SettingGame.nameDevice + "/", LoadResources.instance.assetsTutorial, "drive");
				}
			}
		}

		Progress (0f, LocalizationManager.GetWord ("LoadProgress_0"));

		Progress (0.1f, LocalizationManager.GetWord ("LoadProgress_1"));

		GPGModule.Activate ();
		yield return new WaitForSeconds (.4f);
		GPGModule.Auth ();

		while (GPGModule.waitLogin)
			yield return null;

		Progress (0.2f, LocalizationManager.GetWord ("LoadProgress_2"));

		if (firstStart) {
			if (GPGModule.login) {
				if (GPGModule.GetId () != null && GPGModule.GetId () != string.Empty) {
					UnityEngine.Debug.Log ("ID: " + GPGModule.GetId () + ", Name: " + GPGModule.GetName () + ", id platform: " + PlayerSave.GetString ("idPlatform", false));
					if (PlayerSave.GetString ("PlayerID") == string.Empty && !loadSave) {
						UnityEngine.Debug.Log ("Not save, start load the save from the server");

						WWWForm formSave = new WWWForm ();
						formSave.AddField ("idPlatform", SettingGame.nameDevice + GPGModule.GetId ());
						WWW get_save = new WWW (ServerData.hosts[ServerData.valueHost] + "/Replica/Saves/getDataRestoreSave.php?", formSave);
						yield return get_save;
						if (get_save.error == null)
							RestoreSave.Check (LitJson.JsonMapper.ToObject (get_save.text)["check"].ToString (), LitJson.JsonMapper.ToObject (get_save.text)["check"].ToString () != ("false"),
								LitJson.JsonMapper.ToObject (get_save.text)["time"].ToString ());
						while (RestoreSave.instance.load)
							yield return null;
					}
					if (PlayerSave.GetString ("idPlatform", false) == string.Empty && ServerData.secretKey != string.Empty &&
						PlayerSave.GetString ("PlayerID") != string.Empty) {
						UnityEngine.Debug.Log ("Write id platform");
						PlayerSave.SetString ("idPlatform", SettingGame.nameDevice + GPGModule.GetId ());
						NetworkAsync.Profile.ProfilePlayer.Set ("idPlatform", SettingGame.nameDevice + GPGModule.GetId ());
					}
					if (!loadSave) {
						if ((SettingGame.nameDevice + GPGModule.GetId () == PlayerSave.GetString ("idPlatform", false)) &&
							PlayerSave.GetString ("idPlatform", false) != string.Empty) {
							if (PlayerSave.GetInt ("LoadBaseStart", false) == 1) {
								WWWForm formSave = new WWWForm ();
								formSave.AddField ("idPlatform", SettingGame.nameDevice + GPGModule.GetId ());
								WWW get_save = new WWW (ServerData.hosts[ServerData.valueHost] + "/Replica/Saves/getDataRestoreSave.php?", formSave);
								yield return get_save;
								if (get_save.error == null) {
									UnityEngine.Debug.Log ("id server == id device: " + (SettingGame.nameDevice + GPGModule.GetId () == PlayerSave.GetString ("idPlatform")));
									if (LitJson.JsonMapper.ToObject (get_save.text)["check"].ToString () != ("false")) {
										if (PlayerSave.GetString ("DateLastSave") != LitJson.JsonMapper.ToObject (get_save.text)["time"].ToString () &&
											(SettingGame.nameDevice + GPGModule.GetId () == PlayerSave.GetString ("idPlatform",
											false))) {
											RestoreSave.instance.RestoreAuto (LitJson.JsonMapper.ToObject (get_save.text)["check"].ToString ());
											yield break;
										} else if (SettingGame.nameDevice + GPGModule.GetId () != PlayerSave.GetString ("idPlatform")) {
											UnityEngine.Debug.Log ("Load save right now");
											RestoreSave.instance.RestoreAuto (LitJson.JsonMapper.ToObject (get_save.text)["check"].ToString ());
											yield break;
										}
									}
								}
								while (RestoreSave.instance.load)
									yield return null;
							}
						} else {
							if (SettingGame.nameDevice + GPGModule.GetId () != (PlayerSave.GetString ("idPlatform", false)) && PlayerSave.GetString ("idPlatform", false) != string.Empty) {
								loadSave = true;
								UnityEngine.Debug.Log ("Remove save, new game!");
								PlayerSave.AllDelete ();
								StartCoroutine (Start ());
								yield break;
							}
						}
					}
				}
				if (PlayerSave.GetString ("NameGoogle") != GPGModule.GetName ())
					PlayerSave.SetString ("NameGoogle", GPGModule.GetName ());
			} else {
				Debug.Log ("Not auth google play services");
				if (PlayerSave.GetString ("NameGoogle") == string.Empty)
					PlayerSave.SetString ("NameGoogle", "Player" + UnityEngine.Random.Range (0, 999));
			}
		}

		versionGame.text = load ? (LocalizationManager.GetWord ("Beta") + " " + LocalizationManager.GetWord ("version") + ": " + Application.version) : string.Empty;

		textId.text = PlayerSave.GetString ("PlayerID") == string.Empty ? string.Empty : (load ? LocalizationManager.GetWord ("YourId") + " " +
			PlayerSave.GetString ("PlayerID") : string.Empty);

		gameObject.GetComponent<SmothCanvas> ().SetInstance ();

		if (firstStart) {
			if (PlayerSave.GetInt ("LocationGPS", false) == 0 && Input.location.isEnabledByUser)// Проверяем, включены ли службы геолокации на устройстве с помощью статического свойства LocationService.isEnabledByUser
			{
				Input.location.Start ();
				int maximumWait = 8;
				while (Input.location.status == LocationServiceStatus.Initializing && maximumWait > 0) {
					yield return new WaitForSeconds (1);
					maximumWait--;
				}
				if (maximumWait < 1 && Input.location.status == LocationServiceStatus.Failed) {
					Input.location.Stop ();
					print ("Error get location : " + (Input.location.status == LocationServiceStatus.Failed));
				}
				float latitude = Input.location.lastData.latitude;
				float longitude = Input.location.lastData.longitude;
				Input.location.Stop ();
				WWW www = new WWW ("https://maps.googleapis.com/maps/api/geocode/xml?latlng=" + latitude + "," + longitude + "&sensor=true");
				yield return www;
				if (www.error != null) {
					print ("Error get location after connection site: " + www.error);
				} else {
					XmlDocument xmlDoc = new XmlDocument ();
					xmlDoc.XmlResolver = null;
					xmlDoc.LoadXml (www.text);
					string countryCode = null;
					bool typeFinded = false;
					try {
						print ("Xml node: " + xmlDoc.GetElementsByTagName ("result").Item (0).ChildNodes.Count);
						foreach (XmlNode node in xmlDoc.GetElementsByTagName ("result").Item (0).ChildNodes) {
							if (node.Name == "address_component") {
								foreach (XmlNode x in node.ChildNodes) {
									if (x.Name == "short_name") {
										countryCode = x.FirstChild.Value;
									}
									if (x.Name == "type" && x.FirstChild.Value == "country")
										typeFinded = true;
								}

								if (typeFinded)
									break;
							}
						}
						if (typeFinded && countryCode != null) {
							PlayerSave.SetString ("CountryCode", countryCode, false);
							PlayerSave.SetInt ("LocationGPS", 1);

							WWWForm worldTour = new WWWForm ();
							worldTour.AddField ("NameTable", "Country");
							worldTour.AddField ("Value", PlayerSave.GetString ("CountryCode", false));
							worldTour.AddField ("idPlayer", PlayerSave.GetString ("PlayerID", false));
							WWW setCountry = new WWW (ServerData.hosts[ServerData.valueHost] + "/Replica/Value/setValue.php?", worldTour);
							ValueToNull.Set (setCountry);
						}
					} catch {
						print ("Xml Node: Error");
					}
				}
				print ("End GPS Location");
			}
		}
		if (!loadJson) {
			Debug.Log ("start load json data");
			WWW jsonVersion = new WWW (ServerData.hosts[ServerData.valueHost] + "/common/Json/version.txt");
			yield return jsonVersion;
			if (jsonVersion.error != null) {
				UnityEngine.Debug.Log ("There was an error getting the json versions: " + jsonVersion.error);
				StartCoroutine (Start ());
				yield break;
			}
			JsonData jdVersion = JsonMapper.ToObject (jsonVersion.text);
			for (int i = 0; i < Improvement.keyData.Length; i++) {
				Progress (0.2f + (i / 60f), LocalizationManager.GetWord ("LoadProgress_3") + Improvement.keyData[i]);
				if (int.Parse (jdVersion[Improvement.keyData[i]].ToString (), System.Globalization.CultureInfo.InvariantCulture) > ZPlayerPrefs.GetInt ("version_" + Improvement.keyData[i])) {
					if (!Improvement.jdList.ContainsKey (Improvement.keyData[i])) {
						WWW json = new WWW (ServerData.hosts[ServerData.valueHost] + "/common/Json/" + Improvement.keyData[i] + ".json");
						yield return json;
						if (json.error != null) {
							StartCoroutine (Start ());
							yield break;
						}
						if (Improvement.keyData[i] != "bm_data") {
							Improvement.AddDictionary (Improvement.keyData[i], JsonMapper.ToObject (json.text));
						} else if (Improvement.keyData[i] == "bm_data") {
							BlackMarcket.mainItemStart = JsonMapper.ToObject<List<MainItemsBM>> (json.text);
						}

						ZPlayerPrefs.SetString ("json_" + Improvement.keyData[i], json.text);
						ZPlayerPrefs.SetInt ("version_" + Improvement.keyData[i], int.Parse (jdVersion[Improvement.keyData[i]].ToString (),
							System.Globalization.CultureInfo.InvariantCulture));
						ZPlayerPrefs.Save ();
					}
				} else {
					if (Improvement.keyData[i] != "bm_data") {
						Improvement.AddDictionary (Improvement.keyData[i], JsonMapper.ToObject (ZPlayerPrefs.GetString ("json_" + Improvement.keyData[i])));
					} else {
						BlackMarcket.mainItemStart = JsonMapper.ToObject<List<MainItemsBM>> (ZPlayerPrefs.GetString ("json_" + Improvement.keyData[i]));
					}
				}
				yield return new WaitForEndOfFrame ();
				yield return new WaitForEndOfFrame ();
			}

			if (Energy.instance != null)
				Energy.instance._Start ();
			else if (UIMenu.instance != null)
				UIMenu.instance.gameObject.GetComponent<Energy> ()._Start ();

			if (ImprovementPlayer.dataFeatures == null) {

				Progress (0.5f, LocalizationManager.GetWord ("LoadProgress_4"));

				if (int.Parse (jdVersion["data"].ToString (), System.Globalization.CultureInfo.InvariantCulture) > ZPlayerPrefs.GetInt ("version_data")) {
					WWW json2 = new WWW (ServerData.hosts[ServerData.valueHost] + "/common/Json/data.json");
					yield return json2;
					if (json2.error != null) {
						UnityEngine.Debug.Log ("There was an error getting the json data improvements: " + json2.error);
						StartCoroutine (Start ());
						yield break;
					}
					ImprovementPlayer.dataFeatures = JsonMapper.ToObject (json2.text);
					ZPlayerPrefs.SetString ("json_data", json2.text);
					ZPlayerPrefs.SetInt ("version_data", int.Parse (jdVersion["data"].ToString (), System.Globalization.CultureInfo.InvariantCulture));
					ZPlayerPrefs.Save ();
				} else
					ImprovementPlayer.dataFeatures = JsonMapper.ToObject (ZPlayerPrefs.GetString ("json_data"));
				if (ImprovementPlayer.dataFeatures == null) {
					UnityEngine.Debug.Log ("ImprovementPlayer.dataFeatures: NULL");
				}

				if (LockedInfo.instance != null)
					LockedInfo.instance._Start ();
				Purhaser.instance.courceGoldToTime = int.Parse (ImprovementPlayer.dataFeatures["CourceGoldToTime"].ToString ());
				TranscriptInfo.instance.courseTimeToInfo = float.Parse (ImprovementPlayer.dataFeatures["CourceTimeToInfo"].ToString (),
					System.Globalization.CultureInfo.InvariantCulture);
			}

			loadJson = true;
		}

		Debug.Log ("Asset bundle start");
		if (PlayerSave.GetInt ("Tutorial", false) == 1) {
			if (PlayerSave.GetInt ("TutPromoCode") == 0 && PlayerSave.GetInt ("TutorialMenu") <= 2)
				panelEnterCode.SetActive (true);
			if (firstStart) {
				Progress (0.52f, LocalizationManager.GetWord ("LoadProgress_4"));

				Debug.Log ("Asset bundle");
				if (!loadTestBundle) {
					ABR.AssetBundleResources.Download (ServerData.hosts[ServerData.valueHost] + "/AssetBundle/checkDownload_v2.php",
						ServerData.hosts[ServerData.valueHost] + "/AssetBundle/" + SettingGame.nameDevice + "/", LoadResources.instance.assets, "drive");
				} else {
					ABR.AssetBundleResources.Download (ServerData.hosts[ServerData.valueHost] + "/AssetBundleTest/checkDownload_v2.php",
						ServerData.hosts[ServerData.valueHost] + "/AssetBundleTest/" + SettingGame.nameDevice + "/", LoadResources.instance.assets, "drive");
				}

				while (!ABR.AssetBundleResources.isDone) {
					yield return new WaitForSeconds (0.1f);
					yield return null;
				}

				LoadResources.StartLoad ();

				LoadResources.instance.load = true;
				if (!firstStart)
					LoadResources.instance.load = false;
				while (LoadResources.instance.load) {
					yield return new WaitForSeconds (0.1f);
					yield return null;
				}

			}
			Debug.Log ("End Asset bundle");
		}

		AudioListener.pause = false;

		if (firstStart) {
			VideoCapture.RemoveVideos ();
		}
		firstStart = false;
		yield return new WaitForSeconds (timeLoad);

		Resources.UnloadUnusedAssets ();

		if (PlayerSave.GetInt ("PanelBeta", false) == 0)
			PlayerSave.SetInt ("PanelBeta", 1);
		else
			updateGameInfo.Set ();

		while (updateGameInfo.panel.activeSelf) {
			yield return new WaitForSeconds (0.1f);
			yield return null;
		}

		if (PlayerSave.GetInt ("Tutorial", false) == 0) {
			if (!skipHistory) {
				yield return new WaitForSeconds (0.5f);
				if (PlayerSave.GetInt ("Tutorial") == 0)
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("FirstStart:Open_panel_history");
				panelStory.SetActive (true);
				story.isPaused = true;
			}

			while (!ABR.AssetBundleResources.isDone) {
				yield return new WaitForSeconds (0.1f);
				yield return null;
			}

			LoadResources.StartLoad ();
			if (!skipHistory)
				while (story.isPaused) {
					yield return new WaitForSeconds (0.1f);
					yield return null;
				}

			while (LoadResources.instance.load) {
				yield return new WaitForSeconds (0.1f);
				yield return null;
			}

			if (PlayerSave.GetInt ("Tutorial") == 0)
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("FirstStart:Load_tutorial_scene");
			panelLogo.SetActive (false);
			imgLoad.SetActive (false);
			ControlGame._typeGame = ControlGame.TypeGame.Game;
			LoadTutorial ();
			UnityEngine.Debug.Log ("History panel");
			yield break;
		}

		if (PlayerSave.GetString ("PlayerID", false) == string.Empty) {
			yield return new WaitForSeconds (5);
			StartCoroutine (Start ());
			yield break;
		}

		Progress (0.8f, LocalizationManager.GetWord ("LoadProgress_5"));
		WWWForm form2 = new WWWForm ();
		form2.AddField ("Device", SettingGame.nameDevice);
		form2.AddField ("id", PlayerSave.GetString ("PlayerID"));
		WWW get_id = new WWW (ServerData.hosts[ServerData.valueHost] + "/Replica/getStart.php?", form2);
		yield return get_id;

		Progress (0.85f, LocalizationManager.GetWord ("LoadProgress_5"));

		if (get_id.error != null) {
			UnityEngine.Debug.Log ("Error connect server: " + get_id.error);
			StartCoroutine (Start ());
			yield break;
		}
		try {
			JsonData jd = JsonMapper.ToObject (get_id.text);
			if (!UnityEngine.Application.isEditor)
				print ("id player: " + PlayerSave.GetString ("PlayerID", false) + " ---- idEnemy: " + ProfileBase.idEnemy + " -----;");
			ServerData.secretKey = jd["secret_key"].ToString ();
			if (PlayerSave.GetString ("CountryCode", false) != (jd["Country"].ToString ())) {
				PlayerSave.SetString ("CountryCode", jd["Country"].ToString ());
			}
			if (jd["Ban"].ToString () == "true") {
				OpenPanel (LocalizationManager.GetWord ("YourBanned") + System.Environment.NewLine + LocalizationManager.GetWord ("YourBanned_name"), 3);
				yield break;
			} else if (jd["Ban"].ToString () == "time") {
				OpenPanel (LocalizationManager.GetWord ("YourBanned") + System.Environment.NewLine + jd["TimeBan"].ToString (), 3);
				yield break;
			}
			if (!UnityEngine.Debug.isDebugBuild && checkOnWorkServer)
				if ((Application.version != (jd["Version"].ToString ())) && (Application.version != jd["NextVersion"].ToString ())) {
					OpenPanel (LocalizationManager.GetWord ("NewRealise"), 2);
					yield break;
				} else if (jd["Server"].ToString () == "false") {
					OpenPanel (LocalizationManager.GetWord ("ServerRepair"), 3);
					yield break;
				}

			if (PlayerSave.GetString ("PlayerID") != string.Empty) {
				if (jd["status"].ToString () == ("true") && SystemInfo.deviceUniqueIdentifier != jd["device_id"].ToString ()) {
					Debug.Log ("Your ONLINE");
					OpenPanel (LocalizationManager.GetWord ("YourOnline"), 3);
					yield break;
				}
				if (jd["CurrentAttack"].ToString () == ("true")) {
					Debug.Log ("Your Hacking base");
					OpenPanel (LocalizationManager.GetWord ("YourHacking"), 3);
					yield break;
				}
			}
		} catch (System.Exception e) {
			Debug.Log ("Error parse json data from getStart script: " + e);
			Debug.Log ("Data from server: " + (get_id.text != null ? get_id.text.Length : 0) + " characters");
			StartCoroutine (Start ());
			yield break;
		}
		instance.Progress (0.9f, LocalizationManager.GetWord ("LoadProgress_6"));
		while (timerCode > 0f && panelEnterCode.activeSelf)
			yield return null;
		Load (load);
	}

	public static bool load = true;

	public static bool firstStart = true;

	private void Load (bool _load)
	{
		Resources.UnloadUnusedAssets ();
		if (_load)
			LoadScene.nameLoad = "Scene_" + PlayerSave.GetInt ("SceneGamePlayer", true);

		else {
			versionGame.text = textId.text = string.Empty;
		}

		load = false;

		if (ControlGame._typeGame == ControlGame.TypeGame.Menu || ControlGame._typeGame == ControlGame.TypeGame.TestBase) {
			if (PlayerSave.GetInt ("LoadBaseStart", false) == 1) {
				if (ProfileBase.idTestBase == string.Empty) {
					GetSave (PlayerSave.GetString ("PlayerID", false), "1");
				} else {
					GetSave (ProfileBase.idTestBase, "1");
				}
			} else
				gameObject.GetComponent<LoadScene> ().Load (true);
		}
		if (ControlGame._typeGame == ControlGame.TypeGame.Game) {
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("LoadScene:LoadLevel");
			GetSave (ProfileBase.idEnemy);
		}
		if (ControlGame._typeGame == ControlGame.TypeGame.WatchBase) {
			GetSave (ProfileBase.idWatchBase);
		}
	}

	private void LoadGameDebug ()
	{
		print ("LOAD SCENE DEBUG");
		GetSave (ProfileBase.idEnemy);
	}

	public bool localhost;

	public bool loadTestBundle;

	private void LoadTutorial ()
	{
		StartCoroutine (_LoadTutorial ());
	}

	IEnumerator _LoadTutorial ()
	{
		yield return new WaitForSeconds (2f);
		print ("LOAD TUTORIAL");
		Resources.UnloadUnusedAssets ();
		LoadScene.nameLoad = "Tutorial_new";
		load = false;
		gameObject.GetComponent<LoadScene> ().Load (true);
	}

	public void GetSave (string id, string attack = "0")
	{
		StartCoroutine (LoadSave (id, attack));
	}

	public IEnumerator LoadSave (string _id, string attack)
	{
		Progress (0.95f, LocalizationManager.GetWord ("LoadProgress_7"));
		WWWForm form = new WWWForm ();
		form.AddField ("idPlayer", _id);
		form.AddField ("attack", attack);
		WWW hs_blob = new WWW (ServerData.hosts[ServerData.valueHost] + "/Replica/Saves/getBaseNew.php?", form);
		yield return hs_blob;
		if (hs_blob.error != null) {
			UnityEngine.Debug.Log ("There was an error getting the blob base save: " + hs_blob.error);
			print ("Error load scene: " + hs_blob.error);

			if (attemptLoad < 5) {
				yield return new WaitForSeconds (2);
				StartCoroutine (LoadSave (_id, attack));
			} else {
				butLog.SetActive (true);
				imgLoadLog.SetActive (false);
				butMenu.SetActive (true);
				OpenPanel (LocalizationManager.GetWord ("ErrorLoadScene"), 4);
			}
			attemptLoad++;

			hs_blob.Dispose ();
			yield break;
		} else {
			ProfileBase.cloudData = hs_blob.bytes;
			if (PlayerSave.GetInt ("new_map_save", false) == 1) {
				if (ProfileBase.cloudData.Length == 0) {
					if (attemptLoad < 5) {
						yield return new WaitForSeconds (2);
						StartCoroutine (LoadSave (_id, attack));
					} else {
						butLog.SetActive (true);
						imgLoadLog.SetActive (false);
						butMenu.SetActive (true);
						OpenPanel (LocalizationManager.GetWord ("ErrorLoadScene"), 4);
					}
					attemptLoad++;
					hs_blob.Dispose ();
					yield break;
				}
			}
		}
		Progress (1f, LocalizationManager.GetWord ("LoadProgress_8"));
		gameObject.GetComponent<LoadScene> ().Load (true);
		hs_blob.Dispose ();
	}



	public void OpenPanel (string _text, int _button, string _label = "")
	{
		panel.SetActive (true);
		for (int i = 0; i < buttonPanel.Length; i++) {
			buttonPanel[i].SetActive (false);
		}
		if (_button != -1)
			buttonPanel[_button].SetActive (true);
		panelText.text = _text;
		panelLabel.text = _label;
	}

	public void Quit ()
	{
		Application.Quit ();
	}

	public void RestartInternet ()
	{
		StartCoroutine (Start ());
	}

	public void UpdateGame ()
	{
#if UNITY_IOS
		string url = updateIos;
#else
		string url = updateAndroid;
#endif
		Application.OpenURL (url);
	}

	void SetHelp (int value)
	{
		int txtNum = UnityEngine.Random.Range (0, 4);
		if (File.Exists (Application.persistentDataPath + "/AssetData/load_game_img.is")) {
			{
				try {
					if (bundle == null)
						bundle = AssetBundle.LoadFromFile (Application.persistentDataPath + "/AssetData/load_game_img.is");
				} catch {

				}
				if (bundle != null)
					spriteLoad.sprite = bundle.LoadAsset<Sprite> (txtNum.ToString ());
				else {
					spriteLoad.color = Color.black;
					PlayerPrefs.SetString ("Bundleload_game_img", "1");
				}
			}
		}
		_animLoad.enabled = true;
		textHelp.text = LocalizationManager.GetWord ("LoadHelp_" + value);
	}
	public static AssetBundle bundle;

	public void MainMenu ()
	{
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("LoadScene:MainMenu");
		ControlGame._typeGame = ControlGame.TypeGame.Menu;
		LoadScene.nameLoad = "Scene_" + PlayerSave.GetInt ("SceneGamePlayer", false);
		SceneManager.LoadSceneAsync ("load");
	}

	public void SendReport ()
	{
		butLog.SetActive (false);
		imgLoadLog.SetActive (true);
		okLog.SetActive (false);
		NetworkAsync.Profile.ProfilePlayer.SetMail (PlayerSave.GetString ("PlayerID"), "Error load scene", logScene, EndMail);
	}

	void EndMail ()
	{
		imgLoadLog.SetActive (false);
		okLog.SetActive (true);
	}

	public bool skipHistory;

	public void OpenSite ()
	{
		Application.OpenURL ("http://studio.example");
	}

	void OnEnable ()
	{
		Application.logMessageReceived += HandleLog;
	}

	void OnDisable ()
	{
		Application.logMessageReceived -= HandleLog;
	}

	void HandleLog (string logString, string stackTrace, LogType type)
	{
		logScene += logString + "; ";
	}

	public void OpenUrl (string url)
	{
		AudioManager.Play ("Button");
		Application.OpenURL (url);
	}

	public void Accept (Toggle toggle)
	{
		buttonOkPrivacy.interactable = toggle.isOn;
	}

	public void AcceptOk ()
	{
		PlayerSave.SetInt ("PrivacyPolicy", 1);
	}

	[Space (20)]
	[Header ("Image progress")]
	[SerializeField] Image imgProgress;
	[SerializeField] TMPro.TextMeshProUGUI textProgress;

	public void Progress (float value, string text = "")
	{
		imgProgress.fillAmount = value;
		textProgress.text = text;
	}

	private void Update ()
	{
		timer += Time.deltaTime;
		timerCode -= Time.deltaTime;
	}

	#region Enter Promo code

	[Space (20)]
	[Header ("Enter promo code")]
	[SerializeField] GameObject panelEnterCode;
	private float timerCode = 0f;
	[SerializeField] TMPro.TMP_InputField inputCode;

	public void ChangeCode ()
	{
		timerCode = 25f;
	}

	public void SentCode ()
	{
		GetComponent<ReferralEnterCode> ().SendCode (inputCode.text);
	}

	public void ReturnCode (float timer)
	{
		timerCode = timer;
		if (timer < 0)
			panelEnterCode.SetActive (false);
	}

	#endregion
}
