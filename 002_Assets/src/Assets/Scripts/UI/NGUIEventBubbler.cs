/*
 * Relays NGUI's OnClick to Clicked subscribers, passing the GameObject cached in Awake as the
 * sender.
 */
using UnityEngine;
using System;

public class NGUIEventBubbler : MonoBehaviour 
{	
	public event Action<GameObject> Clicked;

	private GameObject mCachedGameObject;

	void Awake()
	{
		useGUILayout  = false;
		mCachedGameObject = gameObject;
	}

	public void OnClick()
	{
		if(Clicked != null)
		{
			Clicked(mCachedGameObject);
		}
	}
}
