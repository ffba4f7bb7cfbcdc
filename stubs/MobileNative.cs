// Replacement for the mobile native popup types: a message popup prints its text; the dialog event
// types are declared only.
using System;
using UnityEngine;

public class MobileNativeMessage
{
	public MobileNativeMessage(string title, string message)
	{
		Debug.Log(title + ": " + message);
	}
}

public enum MNDialogResult
{
	YES,
	NO
}

public class CEvent
{
	public CEventDispatcher dispatcher;
	public object data;
}

public class CEventDispatcher
{
	public void removeEventListener(string eventName, Action<CEvent> handler)
	{
	}
}
