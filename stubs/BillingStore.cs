// Stand-in for the app store's billing service: every purchase is answered unpaid and a restore
// finds nothing. Only a test's own call sets answerPaid.
using System;
using UnityEngine;

public static class BillingStore
{
	public static bool answerPaid;

	public static void Purchase(string productId, Action<bool, string> onCompleted)
	{
		Debug.Log("Store: " + productId + (answerPaid ? " paid" : " not paid"));
		onCompleted(answerPaid, productId);
	}

	public static void Restore(Action<string> onRestored)
	{
		Debug.Log("Store: no purchases to restore");
	}
}
