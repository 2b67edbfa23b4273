using UnityEngine;

/// <summary>
/// Track segment that copies the scroll offset from the previous track once, and fades the colour
/// of its materials.
/// </summary>
public class CycleTrack : SplineControl
{
	// Weapons
	public int _WeaponIdToUnlock = 0;
	
	// Theme
	public int _CurThemeItemId = 0;
	
	// Enemies
	public GameObject _BigBoss = null;
	public GameObject[] _Monster = null;
	
	// Difficulty prefabs
	public CycleDifficultySettings _EasySettings = null;
	public CycleDifficultySettings _MediumSettings = null;
	public CycleDifficultySettings _HardSettings = null;
	public CycleDifficultySettings _HyperSettings = null;
	
	// Track music
	public AudioClip _TrackMusic = null;
	public float _FadeTime = 2.0f;
	
	// Track event sounds
	public AudioClip _BossThrowProjectilesSnd = null;
	public AudioClip _BossFallAwayAfterMathSnd = null;
	
	private Color mColor;
	private Color mNextColor;
	private float mTimer = 0.0f;
	
	
	// Sync track graphics
	private bool mSyncUVs = true;
	
	public override void Update()
	{
		base.Update();
		
		// Sync to previous track
		if (mSyncUVs && CycleGameManager.pInstance._TrackList.Count > 0 && transform != CycleGameManager.pInstance._TrackList[0])
		{
			mSyncUVs = false;
			
			GrScrollUV prevScroll = CycleGameManager.pInstance._TrackList[0].GetComponentInChildren< GrScrollUV >();
			GrScrollUV curScroll = GetComponentInChildren< GrScrollUV >();
			
			if (prevScroll && curScroll)
			{
				curScroll.pMaterial.mainTextureOffset = prevScroll.pMaterial.mainTextureOffset;	
			}
		}
		
		// Color
		if (mTimer > 0.0f)
		{
			mTimer = mTimer - Time.deltaTime;
			
			// Timer counts down from _FadeTime, so the weight goes 1 to 0 and the colour moves
			// from mColor to mNextColor. mColor becomes mNextColor when the fade ends.
			SetColor(Color.Lerp(mNextColor, mColor, mTimer / _FadeTime));
			if (mTimer <= 0.0f)
			{
				mColor = mNextColor;
			}
		}
	}
	
	public void SetColor(Color inColor, bool fade)
	{
		if (fade)
		{
			mNextColor = inColor;
			mTimer = _FadeTime;
		}
		else
		{
			mColor = inColor;
			SetColor(mColor);	
		}
		
	}
	
	private void SetColor(Color inColor)
	{
		Renderer rend = GetComponentInChildren< Renderer >();
		if (rend != null)
		{
			// Material 0 is left out; only materials from index 1 take the colour.
			for (int i = 1; i < rend.materials.Length; i++)
			{
				rend.materials[i].color = inColor;	
			}
		}
	}
	
}
