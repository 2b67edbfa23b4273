using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public enum RsResourceLoadEvent
{
	NONE,
	COMPLETE,
	ERROR
}

public delegate void RsResourceEventHandler(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject);

/// <summary>
/// Levels, Resources prefabs, asset bundles ("RS_DATA/name.unity3d", assets addressed as
/// "RS_DATA/name.unity3d/asset") and data files (e.g. "RS_CONTENT/x.xml", read from the content
/// root, Application.streamingAssetsPath). Load callbacks arrive in the frame after the request.
/// </summary>
public static class RsResourceManager
{
	private const string BUNDLE_EXT = ".unity3d";
	private const string LOAD_SCREEN = "PfUiLoading";

	private static Dictionary<string, AssetBundle> mBundles = new Dictionary<string, AssetBundle>();
	private static Loader mLoader = null;
	private static GameObject mLoadScreen = null;
	private static bool mLevelLoading = false;
	private static string mCurrentLevel = string.Empty;

	public static bool pLevelLoading
	{
		get { return mLevelLoading; }
	}

	public static string pCurrentLevel
	{
		get { return mCurrentLevel; }
	}

	/// <summary>
	/// Shows the load screen (Resources "PfUiLoading", when the build has one) until
	/// DestroyLoadScreen, and loads the level.
	/// </summary>
	public static void LoadLevel(string inLevel)
	{
		UtDebug.Log("RsResourceManager: loading level " + inLevel);
		mLevelLoading = true;
		mCurrentLevel = inLevel;

		if (mLoadScreen == null)
		{
			UnityEngine.Object prefab = Resources.Load(LOAD_SCREEN);
			if (prefab != null)
			{
				mLoadScreen = UnityEngine.Object.Instantiate(prefab) as GameObject;
				if (mLoadScreen != null)
				{
					UnityEngine.Object.DontDestroyOnLoad(mLoadScreen);
				}
			}
		}

		Application.LoadLevel(inLevel);
		GetLoader().Add(null, inLevel, RsResourceLoadEvent.COMPLETE, null);
	}

	public static void DestroyLoadScreen()
	{
		if (mLoadScreen != null)
		{
			UnityEngine.Object.Destroy(mLoadScreen);
		}
		mLoadScreen = null;
	}

	public static UnityEngine.Object LoadAssetFromResources(string inName)
	{
		UnityEngine.Object asset = Resources.Load(inName);
		if (asset == null)
		{
			UtDebug.LogError("RsResourceManager: no resource " + inName);
		}
		return asset;
	}

	/// <summary>
	/// A bundle URL (".unity3d") gives the AssetBundle, an image (".png", ".jpg") the Texture (art is
	/// blank), any other local URL the text of the data file; ERROR when it does not exist. A web
	/// URL is fetched (UtWWWAsync): an image gives the Texture, anything else the text; ERROR when it
	/// can't be had.
	/// </summary>
	public static void Load(string inURL, RsResourceEventHandler inCallback)
	{
		if (IsWebURL(inURL))
		{
			GetLoader();
			UtWWWAsync.Load(inURL, delegate(byte[] inData)
			{
				object fetched = null;
				if (inData != null)
					fetched = IsImageURL(inURL) ? (object)new Texture2D(0, 0) { name = inURL } : Encoding.UTF8.GetString(inData);
				Post(inCallback, inURL, (fetched != null) ? RsResourceLoadEvent.COMPLETE : RsResourceLoadEvent.ERROR, fetched);
			});
			return;
		}

		if (inURL.EndsWith(BUNDLE_EXT, StringComparison.OrdinalIgnoreCase))
		{
			AssetBundle bundle = GetBundle(inURL);
			Post(inCallback, inURL, (bundle != null) ? RsResourceLoadEvent.COMPLETE : RsResourceLoadEvent.ERROR, bundle);
		}
		else if (IsImageURL(inURL))
		{
			Texture image = Resources.Load(inURL, typeof(Texture2D)) as Texture;
			Post(inCallback, inURL, (image != null) ? RsResourceLoadEvent.COMPLETE : RsResourceLoadEvent.ERROR, image);
		}
		else
		{
			string text = ReadContent(inURL);
			Post(inCallback, inURL, (text != null) ? RsResourceLoadEvent.COMPLETE : RsResourceLoadEvent.ERROR, text);
		}
	}

	/// <summary>
	/// The asset of a bundle that is loaded (or can be loaded now), e.g.
	/// "RS_DATA/StoreIcons.unity3d/IconGems"; null when either is missing.
	/// </summary>
	public static UnityEngine.Object LoadAssetFromBundle(string inPath)
	{
		int split = inPath.IndexOf(BUNDLE_EXT + "/", StringComparison.OrdinalIgnoreCase);
		split = (split >= 0) ? split + BUNDLE_EXT.Length : inPath.LastIndexOf('/');
		if (split <= 0)
		{
			UtDebug.LogError("RsResourceManager: not a bundle asset path " + inPath);
			return null;
		}

		AssetBundle bundle = GetBundle(inPath.Substring(0, split));
		return (bundle != null) ? bundle.LoadAsset(inPath.Substring(split + 1)) : null;
	}

	/// <summary>
	/// Loads the asset and calls back a frame later with COMPLETE and the asset, or ERROR. Returns
	/// the asset at once when its bundle was loaded before, otherwise null.
	/// </summary>
	public static UnityEngine.Object LoadAssetFromBundle(string inBundleURL, string inAssetName, RsResourceEventHandler inCallback, Type inType)
	{
		bool wasLoaded = mBundles.ContainsKey(inBundleURL);
		AssetBundle bundle = GetBundle(inBundleURL);
		UnityEngine.Object asset = null;
		if (bundle != null)
		{
			asset = (inType != null) ? bundle.LoadAsset(inAssetName, inType) : bundle.LoadAsset(inAssetName);
		}

		Post(inCallback, inBundleURL + "/" + inAssetName, (asset != null) ? RsResourceLoadEvent.COMPLETE : RsResourceLoadEvent.ERROR, asset);
		return wasLoaded ? asset : null;
	}

	/// <summary>
	/// Loads the prefab "RS_DATA/name.unity3d/asset" and, a frame later, puts an instance of it
	/// (named after it) in the scene.
	/// </summary>
	public static void InstantiateFromBundle(string inPath)
	{
		string[] path = inPath.Split('/');
		LoadAssetFromBundle(path[0] + "/" + path[1], path[2], OnInstantiateEvent, typeof(GameObject));
	}

	private static void OnInstantiateEvent(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
	{
		if (inEvent == RsResourceLoadEvent.COMPLETE)
		{
			GameObject go = (GameObject)UnityEngine.Object.Instantiate((GameObject)inObject);
			go.name = ((GameObject)inObject).name;
		}
		else
		{
			UtDebug.LogError("RsResourceManager: can't load " + inURL);
		}
	}

	public static void Unload(string inBundleURL)
	{
		AssetBundle bundle;
		if (inBundleURL != null && mBundles.TryGetValue(inBundleURL, out bundle))
		{
			mBundles.Remove(inBundleURL);
			if (bundle != null)
			{
				bundle.Unload(false);
			}
		}
	}

	/// <summary>
	/// A content address ("RS_CONTENT/...", "RS_DATA/...") becomes a file URL under the content
	/// root; any other URL is returned as it is.
	/// </summary>
	public static string ResolveURL(string inURL)
	{
		if (!string.IsNullOrEmpty(inURL) && (inURL.StartsWith("RS_CONTENT/") || inURL.StartsWith("RS_DATA/")))
		{
			return "file://" + Path.Combine(Application.streamingAssetsPath, inURL).Replace('\\', '/');
		}
		return inURL;
	}

	public static void LoadApp(string inAppName)
	{
		// Another app is opened by the device through its address.
		UtDebug.Log("RsResourceManager: launching app " + inAppName);
		Application.OpenURL(inAppName);
	}

	/// <summary>
	/// The text of a data file under the content root ("RS_CONTENT/ProductConfig.xml"); null and an
	/// error log when it is missing.
	/// </summary>
	public static string ReadContent(string inURL)
	{
		string path = Path.Combine(Application.streamingAssetsPath, inURL);
		if (!File.Exists(path))
		{
			UtDebug.LogError("RsResourceManager: missing data file " + inURL);
			return null;
		}
		return File.ReadAllText(path);
	}

	private static bool IsImageURL(string inURL)
	{
		return inURL.EndsWith(".png", StringComparison.OrdinalIgnoreCase) || inURL.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase);
	}

	private static bool IsWebURL(string inURL)
	{
		return inURL.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
			|| inURL.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
			|| inURL.StartsWith("www.", StringComparison.OrdinalIgnoreCase);
	}

	private static AssetBundle GetBundle(string inBundleURL)
	{
		AssetBundle bundle;
		if (mBundles.TryGetValue(inBundleURL, out bundle) && bundle != null)
		{
			return bundle;
		}

		bundle = AssetBundle.LoadFromFile(inBundleURL);
		if (bundle == null)
		{
			UtDebug.LogError("RsResourceManager: no asset bundle " + inBundleURL);
			return null;
		}
		mBundles[inBundleURL] = bundle;
		return bundle;
	}

	private static void Post(RsResourceEventHandler inCallback, string inURL, RsResourceLoadEvent inEvent, object inObject)
	{
		if (inCallback != null)
		{
			GetLoader().Add(inCallback, inURL, inEvent, inObject);
		}
	}

	private static Loader GetLoader()
	{
		if (mLoader == null)
		{
			GameObject go = new GameObject("RsResourceManager");
			UnityEngine.Object.DontDestroyOnLoad(go);
			mLoader = go.AddComponent<Loader>();
		}
		return mLoader;
	}

	/// <summary>
	/// Delivers each callback in the Update of a frame after the one it was requested in, and ends
	/// the level-loading state.
	/// </summary>
	public class Loader : MonoBehaviour
	{
		private class Request
		{
			public int mFrame;
			public RsResourceEventHandler mCallback;
			public string mURL;
			public RsResourceLoadEvent mEvent;
			public object mObject;
		}

		private List<Request> mRequests = new List<Request>();

		public void Add(RsResourceEventHandler inCallback, string inURL, RsResourceLoadEvent inEvent, object inObject)
		{
			Request request = new Request();
			request.mFrame = Time.frameCount;
			request.mCallback = inCallback;
			request.mURL = inURL;
			request.mEvent = inEvent;
			request.mObject = inObject;
			mRequests.Add(request);
		}

		private void Update()
		{
			UtWWWAsync.Update();
			List<Request> due = mRequests.FindAll(r => r.mFrame < Time.frameCount);
			if (due.Count == 0)
			{
				return;
			}
			mRequests.RemoveAll(r => r.mFrame < Time.frameCount);

			foreach (Request request in due)
			{
				if (request.mCallback == null)
				{
					// A level request: the level has loaded by now.
					mLevelLoading = false;
					continue;
				}

				try
				{
					request.mCallback(request.mURL, request.mEvent, (request.mEvent == RsResourceLoadEvent.COMPLETE) ? 1.0f : 0.0f, request.mObject);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}
