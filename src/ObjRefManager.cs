/*
 * Holds scene references to the main UI screens behind a single static instance, so other code
 * such as LoginManager can reach them; extra copies destroy themselves.
 */
using UnityEngine;


public class ObjRefManager : MonoBehaviour 
{
	public UiParents _UiParents = null;
	public UiTitle _UiTitle = null;
	public UiLogIn _UiLogIn = null;
	public UiChildLogIn _UiChildLogIn = null;
	public UiRegister _UiRegister = null;
	public UiAuthorize _UiAuthorize = null;
	public UiAddChild _UiAddChild = null;
	public UiMoreGames _UiMoreGames = null;
	
	private static ObjRefManager mInstance = null;
	
	
	public static ObjRefManager pInstance
	{
		get
		{
			return mInstance;
		}
	}	
	
	void Awake() 
  	{ 
 		if (pInstance == null)
			mInstance = this;
		else 
		{
			GameObject.Destroy(gameObject);
		}	
  	} 

	/// <summary>
	/// Clears the references and unregisters the instance only when this copy was registered, so a
	/// destroyed duplicate leaves the live instance alone.
	/// </summary>
	void OnDestroy()
	{
		_UiParents = null;
		_UiTitle = null;
		_UiAuthorize = null;
		_UiAddChild = null;
		_UiChildLogIn = null;
		_UiLogIn = null;
		_UiRegister = null;

		if (mInstance == this)
			mInstance = null;
	}
}
