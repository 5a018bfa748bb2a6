/*
 * Shows a randomly chosen promoted app. A per-platform XML list is downloaded once into the static
 * PAC, and entries matching this app's own ID or previously clicked IDs are removed. A random
 * entry's GIF is cached in persistent storage and handed to AnimatedGifPlayer. IsXMLReady and
 * IsGIFReady gate EnableADs, and ADsInit is called both from Start and after LoadXML, returning
 * early until the list is ready. A click opens the store, records the ID in PlayerPrefs as a
 * comma-separated list, drops it from the list and reloads; once every entry has been clicked,
 * Reload clears that record and downloads the list again.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using OldMoatGames;
using GameAnalyticsSDK;

/// <summary>
/// 推廣app
/// </summary>
public class PromoAppController : MonoBehaviour
{
	/// <summary>
	/// Static, so the parsed list and click history survive scene loads and are shared by every
	/// instance; only the first Start downloads.
	/// </summary>
	private static PromoAppContainer PAC;
	private static List<string> ClickedApps; //Retrieving the previous data

	private AnimatedGifPlayer AnimatedGifPlayer;
	private RawImage DisplayRawImage;
	private GameObject DisplayItem;
	private GameObject DisplayADLogo;
	private Text Title;

	private bool IsXMLReady;
	private bool IsGIFReady;
	/// <summary>
	/// Set by a click so the next GIF plays as soon as it loads, without waiting for EnableADs.
	/// </summary>
	private bool IsClickedReload;
	//==CHANGE HERE============================

	//XML ADs Path
	public string myAndroidID = "";
	public string myiOSID = "";
	public string myWindowsID = "";
	private string iOSfile_on_web = "http://promo.example/MoblieServices/Unity/GIF/PromoApp_iOS.xml";
	private string Androidfile_on_web = "http://promo.example/MoblieServices/Unity/GIF/PromoApp_Android.xml";
	private string Windowsfile_on_web = "http://promo.example/MoblieServices/Unity/GIF/PromoApp_UWP.xml";

	/// <summary>
	/// Index into PAC.PromoApps of the shown entry; it stays -1 until ADsInit picks one, and
	/// GotoApps does nothing while it is -1.
	/// </summary>
	private int AppID = -1;
	public bool EnableDuplicateADsManagement = true;

	void Awake()
	{
		// Expects children named GIF, Item (holding Text_Title) and ADLogo.
		AnimatedGifPlayer = transform.Find("GIF").GetComponent<AnimatedGifPlayer>();
		DisplayRawImage = transform.Find("GIF").GetComponent<RawImage>();
		DisplayItem = transform.Find("Item").gameObject;
		DisplayADLogo = transform.Find("ADLogo").gameObject;
		Title = transform.Find("Item").gameObject.transform.Find("Text_Title").GetComponent<Text>();
	}

	void Start()
	{
		// Because ClickedApps is static, the history is read from PlayerPrefs once per process.
		if (EnableDuplicateADsManagement && ClickedApps == null)
		{
			LoadClickedApps();
		}
		if (PAC == null)
		{
			StartCoroutine(LoadXML());
		}
		else
		{
			IsXMLReady = true;
		}

		ADsInit();
	}

	//XMLLoad
	IEnumerator LoadXML()
	{
		//Choosing different kind of pubilsh ADs by runtime platform
		string XMLtmp = Androidfile_on_web;
		// Platforms not listed here fall back to the Android list.
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				XMLtmp = Androidfile_on_web;
				break;
			case RuntimePlatform.WindowsPlayer:
			case RuntimePlatform.WSAPlayerARM:
			case RuntimePlatform.WSAPlayerX64:
			case RuntimePlatform.WSAPlayerX86:
				XMLtmp = Windowsfile_on_web;
				break;
			case RuntimePlatform.IPhonePlayer:
				XMLtmp = iOSfile_on_web;
				break;
			case RuntimePlatform.WindowsEditor:
				XMLtmp = Androidfile_on_web;
				break;
		}

		WWW www = new WWW(XMLtmp);
		yield return www;

		//deserialize to C# class
		PAC = PromoAppContainer.LoadFromText(www.text);

		//Deleting our AD
		string tmpDeletedID = "";
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				tmpDeletedID = myAndroidID;
				break;
			case RuntimePlatform.WindowsPlayer:
			case RuntimePlatform.WSAPlayerARM:
			case RuntimePlatform.WSAPlayerX64:
			case RuntimePlatform.WSAPlayerX86:
				tmpDeletedID = myWindowsID;
				break;
			case RuntimePlatform.IPhonePlayer:
				tmpDeletedID = myiOSID;
				break;
			case RuntimePlatform.WindowsEditor:
				tmpDeletedID = myAndroidID;
				break;
		}

		// Iterates over a copy so that removing from the real list does not break the enumeration;
		// every entry carrying this app's own ID is dropped.
		foreach (PromoApps tA in new List<PromoApps>(PAC.PromoApps))
		{
			if (tA.AppID == tmpDeletedID)
			{
				PAC.PromoApps.Remove(tA);
			}
		}

		//Duplicate AD Management
		if (EnableDuplicateADsManagement && ClickedApps != null)
		{
			// The snapshot is taken after self-removal, so if every remaining entry has been
			// clicked, the list is restored to that snapshot instead of being left empty.
			List<PromoApps> TmpAppsContainer = new List<PromoApps>(PAC.PromoApps); //Reserve a container for <PAC.PromoApps>

			foreach (PromoApps tA in TmpAppsContainer)
			{
				for (int i = 0; i < ClickedApps.Count; i++)
				{
					if (tA.AppID == ClickedApps[i])
					{
						PAC.PromoApps.Remove(tA);
					}
				}
			}

			if (PAC.PromoApps.Count == 0)
			{
				PAC.PromoApps = TmpAppsContainer;
			}
		}


		// With an empty list IsXMLReady stays false, so nothing is shown.
		if (PAC.PromoApps.Count != 0)
		{
			IsXMLReady = true;
			ADsInit();
		}
	}

	void ADsInit()
	{
		//Precondition
		if (!IsXMLReady)
		{
			return;
		}

		if (PAC != null && PAC.PromoApps.Count > 0)
		{
			// The integer Range excludes its upper bound; with 3 entries it picks 0, 1 or 2.
			AppID = UnityEngine.Random.Range(0, PAC.PromoApps.Count);

			Title.text = PAC.PromoApps[AppID].AppName;

			//Download the GIF file and save it to local folder, and return the file name
			//WARNING: It may be failed to play the full length GIF. "Application.persistentDataPath" is the best place to save files
			DownloadFile(PAC.PromoApps[AppID].AppImageUri);
		}
	}

	void GifPlayerInit(string mFileName)
	{
		// The file is looked up by name under persistentDataPath. AutoPlay is off, so playback
		// waits for EnableADs or a click reload.
		AnimatedGifPlayer.FileName = mFileName;
		AnimatedGifPlayer.AutoPlay = false;
		AnimatedGifPlayer.Path = GifPath.PersistentDataPath;

		// Removing before adding keeps only one OnGifLoaded subscription across the repeated inits
		// that follow reloads.
		AnimatedGifPlayer.OnReady -= OnGifLoaded;
		AnimatedGifPlayer.OnReady += OnGifLoaded;

		AnimatedGifPlayer.Init();
	}

	void OnGifLoaded()
	{
		IsGIFReady = true;

		if (IsClickedReload)
		{
			AnimatedGifPlayer.Play();
			IsClickedReload = false;
		}
	}

	void SendAnalysis_Display(string mAppName)
	{
		GameAnalytics.NewDesignEvent("PromoApps:Display:" + mAppName);
	}
	void SendAnalysis_Click(string mAppName)
	{
		GameAnalytics.NewDesignEvent("PromoApps:Click:" + mAppName);
	}

	//Button Click to Open Store
	public void GotoApps()
	{
		if (AppID != -1)
		{
			SendAnalysis_Click(PAC.PromoApps[AppID].AppName);

			string market = "";
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
					market = "market://details?id=";
					break;
				case RuntimePlatform.WindowsPlayer:
				case RuntimePlatform.WSAPlayerARM:
				case RuntimePlatform.WSAPlayerX64:
				case RuntimePlatform.WSAPlayerX86:
					market = "https://www.microsoft.com/store/apps/";
					break;
				case RuntimePlatform.IPhonePlayer:
					market = "itms-apps://itunes.apple.com/app/id";
					break;
				case RuntimePlatform.WindowsEditor:
					market = "market://details?id=";
					break;
			}

			// The store URL is the platform prefix plus the entry's AppID; the Windows editor uses
			// the Android form.
			Application.OpenURL(market + PAC.PromoApps[AppID].AppID);

			//AD Duplicate Management
			if (EnableDuplicateADsManagement)
			{
				if (ClickedApps == null)
				{
					ClickedApps = new List<string>();
				}

				ClickedApps.Add(PAC.PromoApps[AppID].AppID);
				SaveClickedApps(); //Saving the current data

				// The ID is captured before entries are removed, because removal shifts
				// PAC.PromoApps and AppID then no longer points at it; Reload picks a fresh index.
				string tmpAppID = PAC.PromoApps[AppID].AppID;

				//Delete it to improve exp.
				foreach (PromoApps tA in new List<PromoApps>(PAC.PromoApps))
				{
					if (tA.AppID == tmpAppID)
					{
						PAC.PromoApps.Remove(tA);
					}
				}
			}

			IsClickedReload = true;
			Reload();
		}
	}

	//Activate doesn't call this function due to the cached file is not resulted
	public void EnableADs()
	{
		// Both the list and the GIF must be ready, so calls made during a reload are ignored.
		if (IsXMLReady && IsGIFReady)
		{
			SendAnalysis_Display(PAC.PromoApps[AppID].AppName);

			DisplayRawImage.enabled = true;
			DisplayItem.SetActive(true);
			DisplayADLogo.SetActive(true);

			AnimatedGifPlayer.Play();
		}
	}

	public void DisableADs()
	{
		DisplayRawImage.enabled = false;
		DisplayItem.SetActive(false);
		DisplayADLogo.SetActive(false);

		AnimatedGifPlayer.Pause();
	}

	//Reload & Init
	public void Reload()
	{
		// Clearing both flags keeps EnableADs inert until a new entry and its GIF are loaded.
		IsXMLReady = false;
		IsGIFReady = false;

		if (PAC == null)
		{
			StartCoroutine(LoadXML());
		}
		else if (PAC.PromoApps.Count == 0) //After all games has been clicked
		{
			if (EnableDuplicateADsManagement)
			{
				// Clearing the prefs and nulling ClickedApps means LoadXML applies no click
				// filter, so the whole list comes back.
				PlayerPrefs.SetString("ClickedApps", ""); //Clears data
				ClickedApps = null; //Force the ClickedApps clears its previous data
			}

			StartCoroutine(LoadXML());
		}
		else
		{
			IsXMLReady = true;
		}

		ADsInit();
	}

	//AD Duplicate Management
	void LoadClickedApps()
	{
		// Stored as comma-joined IDs; "a,b" becomes the list [a, b].
		string loadADs = PlayerPrefs.GetString("ClickedApps", "");

		if (loadADs != "")
		{
			ClickedApps = loadADs.Split(',').ToList();
		}
	}

	void SaveClickedApps()
	{
		if (ClickedApps == null)
			return;

		// An empty list is not written, so the stored value is left as it was.
		if (ClickedApps.Count != 0)
		{
			PlayerPrefs.SetString("ClickedApps", String.Join(",", ClickedApps.ToArray()));
		}
	}

	void DownloadFile(string mFilePath)
	{
		string tmpFileName = mFilePath;
		tmpFileName = tmpFileName.Replace("https://", "");
		tmpFileName = tmpFileName.Replace("http://", "");
		tmpFileName = tmpFileName.Replace(".gif", "");
		tmpFileName = tmpFileName.Replace(".", "");
		tmpFileName = tmpFileName.Replace("/", "");
		tmpFileName = tmpFileName.Replace("_", "");
		tmpFileName = tmpFileName.Replace("com", "");
		tmpFileName = tmpFileName.Replace("tumblr", "");
		tmpFileName = tmpFileName.Replace("media", "");
		if (tmpFileName.Length > 20)
			tmpFileName = tmpFileName.Substring(tmpFileName.Length - 20); //Android can't play file that length more than 20; the end tells the images apart			

		string tmpFilePath = Application.persistentDataPath + "/" + tmpFileName + ".gif";
		//Check whether this file exists or not
		if (File.Exists(tmpFilePath))
		{
			//With initiated
			GifPlayerInit(tmpFileName + ".gif");
		}
		else
		{
			//Downlod and save
			StartCoroutine(FileDownLoadAndSave(mFilePath, tmpFileName));
		}
	}

	IEnumerator FileDownLoadAndSave(string mFilePath, string mFileName)
	{
		using (WWW www = new WWW(mFilePath))
		{
			// Waits for the Caching system to be ready and then for the download to finish.
			while (!Caching.ready)
			{
				yield return null;
			}

			while (!www.isDone)
			{
				yield return www;
			}

			string filePath = Application.persistentDataPath + "/" + mFileName + ".gif";
			//Check whether the download succeeded and the file exits 
			if (string.IsNullOrEmpty(www.error) && !File.Exists(filePath))
			{
				BinaryWriter bin = new BinaryWriter(File.OpenWrite(filePath));
				bin.Write(www.bytes);
				bin.Flush();
				bin.Dispose();
			}

			GifPlayerInit(mFileName + ".gif");
		}
	}
}
