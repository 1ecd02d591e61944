// Stand-in for ConsoliAds, an ads and analytics SDK: it logs the screens it is told of. No ad or
// analytics service is reached.
using UnityEngine;

public class ConsoliAds
{
	public static ConsoliAds Instance = new ConsoliAds();
	public string productName = "Game";

	public void LogScreen(string text)
	{
		Debug.Log("ConsoliAds: " + text);
	}
}
