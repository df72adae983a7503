// Stand-in for Adways' Partytrack install/event tracking SDK (not on this machine; it would report to
// an outside server): the calls only log.
using UnityEngine;

public static class Partytrack
{
	public static void start(int appId, string appKey)
	{
		Debug.Log("Partytrack.start " + appId);
	}

	public static void sendEvent(int eventId)
	{
		Debug.Log("Partytrack.sendEvent " + eventId);
	}

	public static void sendPayment(string itemName, int itemNum, string currency, double price)
	{
		Debug.Log("Partytrack.sendPayment " + itemName + " x" + itemNum + " " + price + " " + currency);
	}
}
