// Stand-in for the ads service (not here): it shows no ads and only prints what it would show.
using UnityEngine;

public class AdsManager {
	static AdsManager shared = new AdsManager ();

	public static AdsManager SharedObject () { return shared; }

	public void ShowBanner () { MonoBehaviour.print ("ads: banner shown"); }
	public void HideBanner () { MonoBehaviour.print ("ads: banner hidden"); }
	public void ShowInterstitialAd () { MonoBehaviour.print ("ads: interstitial shown"); }
}
