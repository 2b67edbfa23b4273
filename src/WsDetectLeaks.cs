/*
 * Debug overlay that counts the Unity objects currently loaded, broken down by type, and can dump
 * their names. The Update button only refreshes the counters, while Dump, DumpOne and DumpTwo all
 * call DumpReport first. DumpReport refreshes the same counters and rebuilds the shared report
 * text. Dump then sends that text to the log, and DumpOne and DumpTwo each write it to their own
 * file. All state is static, so every instance shares the counters and the last report.
 */
using UnityEngine;
using System.IO;
 
public class WsDetectLeaks : MonoBehaviour {
	/// <summary>
	/// Report text rebuilt from empty by each DumpReport call and read by the dump buttons right
	/// after it.
	/// </summary>
	private static string Leaks = string.Empty;
	private static WsDetectLeaks mInst;
	/// <summary>
	/// Counters shown by the labels. They stay 0 until Update or a dump button is first pressed.
	/// </summary>
	static int mAll = 0;
	static int mAssetBundle = 0;
	static int mTextures = 0;
	static int mAudioClips = 0;
	static int mMeshes = 0;
	static int mMaterials = 0;
	static int mGameObjects = 0;
	static int mComponents = 0;
 
    void Awake()
    {
        // Only the first instance is recorded, and later instances do not replace it.
        if(mInst == null)
            mInst = this;
        // Keeps the overlay alive across scene loads so that counts can be taken in any scene.
        DontDestroyOnLoad(this);
    }
    /// <summary>
    /// GUI.Button returns true only in the OnGUI call that handles the click, so each button's work
    /// runs once per click.
    /// </summary>
    void OnGUI()
    {
        Rect r;
        GUI.contentColor = Color.white;
        GUI.backgroundColor = Color.green;
        r = new Rect(140, 5, 50, 30);
        if(GUI.Button(r, "Update"))
        {
            // FindObjectsOfTypeAll also finds assets and objects that are not in the scene. The
            // categories overlap, since a GameObject or a Texture is also counted under All.
            mAll = Resources.FindObjectsOfTypeAll(typeof(Object)).Length;
 
            mAssetBundle = Resources.FindObjectsOfTypeAll(typeof(AssetBundle)).Length;
            mTextures = Resources.FindObjectsOfTypeAll(typeof(Texture)).Length;
            mAudioClips = Resources.FindObjectsOfTypeAll(typeof(AudioClip)).Length;
            mMeshes = Resources.FindObjectsOfTypeAll(typeof(Mesh)).Length;
            mMaterials = Resources.FindObjectsOfTypeAll(typeof(Material)).Length;
            mGameObjects = Resources.FindObjectsOfTypeAll(typeof(GameObject)).Length;
            mComponents = Resources.FindObjectsOfTypeAll(typeof(Component)).Length;
        }
        r = new Rect(60, 5, 50, 30);
        if(GUI.Button(r, "Dump"))
        {
            DumpReport();
            Debug.Log(">>>>>>>>>>> Dump report >>>>>>>>>>\n" +Leaks);
        }
        r = new Rect(250, 5, 150, 30);
        if(GUI.Button(r, "DumpOne"))
        {
            DumpReport();
            // The file goes in the application's data folder, and StreamWriter overwrites any
            // earlier DumpOne.txt.
            string filename = Application.dataPath;
            filename += "/DumpOne.txt";
            StreamWriter writer = new StreamWriter(filename);
            writer.WriteLine(Leaks);
            writer.Close();
        }
        r = new Rect(500, 5, 150, 30);
        if(GUI.Button(r, "DumpTwo"))
        {
            // A separate file name lets a second snapshot be kept next to DumpOne.txt for
            // comparison.
            DumpReport();
            string filename = Application.dataPath;
            filename += "/DumpTwo.txt";
            StreamWriter writer = new StreamWriter(filename);
            writer.WriteLine(Leaks);
            writer.Close();
        }
        r = new Rect(10, 50, 150, 30);
        // Empty label that only adds spacing above the counters.
        GUI.Label(r, "  ");
        r = new Rect(10, 70, 150, 30);
        // Labels show the values from the last Update or dump and are redrawn on every OnGUI call.
        GUI.Label(r, "All " + mAll);
        r = new Rect(10, 90, 150, 30);
        GUI.Label(r, "Bdl " + mAssetBundle);
        r = new Rect(10, 110, 150, 30);
        GUI.Label(r, "Tx " + mTextures);
        r = new Rect(10, 130, 150, 30);
        GUI.Label(r, "Cp " + mAudioClips);
        r = new Rect(10, 150, 150, 30);
        GUI.Label(r, "Ms " + mMeshes);
        r = new Rect(10, 170, 150, 30);
        GUI.Label(r, "Mtl " + mMaterials);
        r = new Rect(10, 190, 150, 30);
        GUI.Label(r, "Obj " + mGameObjects);
        r = new Rect(10, 210, 150, 30);
        GUI.Label(r, "Co " + mComponents);
    }
    void DumpReport()
    {
        mAll = Resources.FindObjectsOfTypeAll(typeof(Object)).Length;
        // The report is cleared here so that each dump holds only the current snapshot.
        Leaks = string.Empty;
        var abs = Resources.FindObjectsOfTypeAll(typeof(AssetBundle)) as AssetBundle[];
        // Each section also updates its counter, so a dump refreshes the labels as well.
        mAssetBundle = abs.Length;
        foreach (AssetBundle ab in abs)
        {
            Leaks += "**AssetBundle : " + ab.name + "\n";
            Debug.Log("**AssetBundle : " + ab.name);
        }
        var ts = Resources.FindObjectsOfTypeAll(typeof(Texture)) as Texture[];
        mTextures = ts.Length;
        foreach (Texture t in ts)
        {
            // Textures also record their width and height, which helps spot large leftovers.
            Leaks += "**Textures :" + t.name + " W: " + t.width + " H: " + t.height + "\n";
            Debug.Log("**Textures : " + t.name + " W: " + t.width + " H: " + t.height );
        }
        var aclips = Resources.FindObjectsOfTypeAll(typeof(AudioClip)) as AudioClip[];
        mAudioClips = aclips.Length;
        foreach (AudioClip ac in aclips)
        {
            Leaks += "**AudioClip : " + ac.name + "\n";
            Debug.Log("**AudioClip : " + ac.name );
        }
        var ms = Resources.FindObjectsOfTypeAll(typeof(Mesh)) as Mesh[];
        mMeshes = ms.Length;
        foreach (Mesh m in ms)
        {
            Leaks += "**Mesh : " + m.name + "\n";
            Debug.Log("**Mesh : " + m.name );
        }
        var mats = Resources.FindObjectsOfTypeAll(typeof(Material)) as Material[];
        mMaterials = mats.Length;
        foreach (Material mat in mats)
        {
            Leaks += "**Material : " + mat.name + "\n";
            Debug.Log("**Material : " + mat.name );
        
        }
        var gos = Resources.FindObjectsOfTypeAll(typeof(GameObject)) as GameObject[];
        mGameObjects = gos.Length;
        foreach (GameObject go in gos)
        {
            Leaks += "**GameObject : " + go.name + "\n";
            Debug.Log("**GameObject : " + go.name );
        }
        var comps = Resources.FindObjectsOfTypeAll(typeof(Component)) as Component[];
        mComponents = comps.Length;
        foreach (Component c in comps)
        {
            // Components are written with their ToString text instead of their name field.
            Leaks += "**Component : " + c + "\n";
            Debug.Log("**Component : " + c );
        }
    }
}
