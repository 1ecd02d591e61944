// Stand-in for ConsoliGSSUtills, the game's calls into the ads SDK: it logs each ad asked for and
// shows none.
using UnityEngine;

public class ConsoliGSSUtills
{
	public static void showBanner()
	{
		Debug.Log("ConsoliGSSUtills: banner ad asked");
	}

	public static void showAd(int placement)
	{
		Debug.Log("ConsoliGSSUtills: ad " + placement + " asked");
	}
}
