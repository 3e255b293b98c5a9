/*
 * Store button: ClickBuy passes itself and the product key to ZallalinSDK billing, and
 * BuySucceeded adds AddCoin to the user's money and, when removeAd is set, turns off interstitial
 * ads. The FillInfo context menu writes the amounts and the price into the button's texts.
 */
using ExtensityMethodLibrary;
using UnityEngine;
using UnityEngine.UI;

public class BuyCashButton : ZallalinComponent
{
    public string key;

    public int AddCoin;

    public bool removeAd;

    public Text addText;

    public int tempAddCoin;
    public Text tempAddCoinText;
    public float price;
    public Text priceText;
    public Image icon;

    public Image hotImage;

    // Use this for initialization
    void Start()
    {
    }

    public void ClickBuy()
    {
        ZallalinSDK.Instance().BillItem(this, key);
    }

    public override void BuySucceeded()
    {
        Main.Sington().GetUserData().money += AddCoin;
        Debug.Log("BuyOK");

        if (removeAd)
        {
            ZallalinSDK.Instance().CloseAdMobeInterstitialAllTheTime();
        }
    }

    [ContextMenu("FillInfo")]
    public void FillInfo()
    {
        addText.text = AddCoin.ToString();

        if (tempAddCoinText != null)
        {
            tempAddCoinText.text = tempAddCoin.ToString();
        }

        // The price is shown with two decimals, so 0.99 becomes "$0.99".
        priceText.text = "$" + price.ToString("f2");
    }
}
