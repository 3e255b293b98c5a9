// Plain stand-in of the Zallalin ads and billing service: ads show none; billing answers unpaid
// and grants nothing, unless a test sets AnswerPaid, which makes it call the buyer's
// BuySucceeded. Host.Resetting puts everything back (a new instance). ZallalinComponent is the
// service's base for buyers.
using UnityEngine;

public class ZallalinSDK
{
    static ZallalinSDK instance;

    static ZallalinSDK()
    {
        Host.Resetting += () => instance = null;
    }

    public static ZallalinSDK Instance()
    {
        return instance ??= new ZallalinSDK();
    }

    // Set only by a test: billing then answers paid.
    public bool AnswerPaid;

    // True once the game turned interstitial ads off.
    public bool AdsClosed { get; private set; }

    public void ShowInterstisialAdmob(string place)
    {
        Host.Log(AdsClosed ? "[ads] interstitial skipped: ads are off" : "[ads] interstitial asked (none shown)");
    }

    public void CloseAdMobeInterstitialAllTheTime()
    {
        AdsClosed = true;
        Host.Log("[ads] interstitials off");
    }

    public void BillItem(ZallalinComponent buyer, string key)
    {
        Host.Log("[billing] " + key + (AnswerPaid ? ": paid" : ": unpaid"));
        if (AnswerPaid && buyer != null)
            buyer.BuySucceeded();
    }
}

// A buyer told when its billing succeeds.
public abstract class ZallalinComponent : MonoBehaviour
{
    public abstract void BuySucceeded();
}
