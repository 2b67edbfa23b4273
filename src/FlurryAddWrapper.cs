/*
 * Stands in for an ad service: both ShowAdd overloads return fixed values, and the ad callbacks
 * only log and forward OnClosed or OnError to the registered message objects.
 */
using UnityEngine;
using System.Collections;
using System;

using System.Collections.Generic;

public class FlurryAddWrapper : MonoBehaviour {
	
	static FlurryAddWrapper mInstance;
	
	List<GameObject> mMessageObjects = new List<GameObject>();
	
	public static FlurryAddWrapper pInstance
	{
		// Created lazily on first access, on a new GameObject named FlurryAddWrapper.
		get {
			if (mInstance == null) {
				// A MonoBehaviour lives on a GameObject; one made with new stays null to the engine.
				mInstance = new GameObject("FlurryAddWrapper").AddComponent<FlurryAddWrapper>();
				mInstance.Init();
			}
			return mInstance;
		}
		set {
			if (mInstance == null) {
				mInstance = new FlurryAddWrapper();
				mInstance.Init();
			}
			mInstance = value;
		}
	}
	
	void Init()
	{
		
	}
	
	public bool ShowAdd()
	{
		
		// The parameterless overload always reports true; the space/option overload always reports
		// false.
		return true;
	}
	
	public bool ShowAdd(string space, AdOption option)
	{
		return false;
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnEnable()
	{
		
	}
	
	void OnDisable()
	{
		
	}

	void spaceDidDismissEvent(string space)
	{
		Debug.Log("spaceDidDismissEvent: "+space);
		SendMessage("OnClosed");
		
	}

	void spaceWillLeaveApplicationEvent(string space)
	{
		Debug.Log("spaceWillLeaveApplicationEvent: "+space);
		SendMessage("OnClosed");
	}

	/// <summary>
	/// A reward only logs the cookie count and sends no message.
	/// </summary>
	void spaceDidRewardEvent(System.Collections.Hashtable userCookies)
	{
		Debug.Log("spaceDidRewardEvent: "+userCookies.Count);
	}

	void spaceDidFailToRenderEvent(string space)
	{
		Debug.Log("spaceDidFailToRenderEvent: "+space);
		SendMessage("OnClosed");
	}

	void spaceDidReceiveAdEvent(string space)
	{
		Debug.Log("spaceDidReceiveAdEvent: "+space);
		// Receiving an ad also sends OnClosed, the same as a dismissal.
		SendMessage("OnClosed");
	}
	
	void spaceDidFailToReceiveAdEvent (string space) {
		Debug.Log("spaceDidFailToReceiveAdEvent: "+space);
		SendMessage("OnError");
	}
	
	/// <summary>
	/// Hides Component.SendMessage: it sends msg to each non-null GameObject in mMessageObjects,
	/// and DontRequireReceiver stops objects without the handler from logging an error.
	/// </summary>
	public new void SendMessage(string msg)
	{
		foreach ( GameObject mMessageObject in mMessageObjects )
			if (mMessageObject != null)
				mMessageObject.SendMessage(msg, SendMessageOptions.DontRequireReceiver);
	}
	
	public void RegisterMsgObject(GameObject obj)
	{
		
	}
	
	public void RemoveMsgObject(GameObject obj)
	{
	}

}
