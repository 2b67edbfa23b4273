using UnityEngine;

/// <summary>
/// Sample script dimming 
/// </summary>
public class LtDimmer : LtAnimBase
{
    public float _StartIntensity = 0.0f;
    public float _EndIntensity = 1.0f;

    /// <summary>
    /// f of 0 gives _StartIntensity and 1 gives _EndIntensity; Mathf.Lerp clamps f to 0..1.
    /// </summary>
    public override void UpdateValue(float f)
    {
        GetComponent<Light>().intensity = Mathf.Lerp(_StartIntensity, _EndIntensity, f);
    }
  
} // end class
