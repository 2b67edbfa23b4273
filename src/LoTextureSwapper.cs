using UnityEngine;

/// <summary>
/// Swaps art made for the default locale for the current locale's version (Resources
/// "Locale/&lt;locale&gt;/&lt;texture name&gt;"). Lives in the boot scene and survives level loads;
/// ready once the locale is known.
/// </summary>
public class LoTextureSwapper : MonoBehaviour
{
	private static LoTextureSwapper mInstance = null;

	private bool mIsReady = false;
	private string mLocale = LocaleData.DEFAULT_LOCALE;

	public static LoTextureSwapper pInstance
	{
		get { return mInstance; }
	}

	public bool pIsReady
	{
		get { return mIsReady; }
	}

	private void Awake()
	{
		mInstance = this;
		DontDestroyOnLoad(gameObject);
	}

	private void Update()
	{
		if (!mIsReady && LocaleData.pIsReady)
		{
			mLocale = LocaleData.pLocale;
			mIsReady = true;
		}
	}

	/// <summary>
	/// The texture itself in the default locale or when no localized version exists.
	/// </summary>
	public static Texture2D GetLocalizedTexture(Texture2D inTexture)
	{
		Texture2D localized = GetLocalizedTexture((Texture)inTexture) as Texture2D;
		return (localized != null) ? localized : inTexture;
	}

	public static Texture GetLocalizedTexture(Texture inTexture)
	{
		if (inTexture == null || mInstance == null || mInstance.mLocale == LocaleData.DEFAULT_LOCALE)
		{
			return inTexture;
		}

		Texture localized = Resources.Load("Locale/" + mInstance.mLocale + "/" + inTexture.name, typeof(Texture)) as Texture;
		return (localized != null) ? localized : inTexture;
	}
}
