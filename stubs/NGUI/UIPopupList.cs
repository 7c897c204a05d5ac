// Stand-in for NGUI 2.x UIPopupList: a change of selection sends functionName(string) to eventReceiver
// (default: itself). Choose(item) is what picking an item in the opened list does (the host's "select" step).
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	string mSelection;
	bool mIsOpen;

	public bool isOpen
	{
		get { return mIsOpen; }
	}

	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value) return;
			mSelection = value;
			GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
			if (!string.IsNullOrEmpty(functionName))
				receiver.SendMessage(functionName, mSelection, SendMessageOptions.DontRequireReceiver);
		}
	}

	// The list opens, the item is picked while it is open, then the list closes.
	public void Choose(string item)
	{
		mIsOpen = true;
		try
		{
			selection = item;
		}
		finally
		{
			mIsOpen = false;
		}
	}
}
