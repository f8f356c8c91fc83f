/*
 * Runs the in-game store screen: it shows the coin balance and upgrade levels, colours each offer
 * by whether the player can afford it, and spends coins on upgrades. All balances and levels live
 * in PlayerPrefs as floats. Each purchase method reads Coins, checks the price, writes back the
 * new Coins and upgrade value, and calls PurchaseS to show the confirmation panel. Text and
 * colours are rebuilt in OnEnable and again when that panel is dismissed, not right after the
 * purchase. A failed purchase sets GameControl's PurchaseCoinsBool instead, and capped upgrades
 * report Google Play achievements through GPServices.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Store : MonoBehaviour
{
    public GameObject HelperWormPriceObject, BiggerWeaponPriceObject, FasterWeaponPriceObject, StrongerWeaponPriceObject;
    public GameObject NoAdsButton1, NoAdsButton2, GetCoinsButton, PurchaseSuccessfull;
    public Text Coins, SPfive, SPten, SPtwentyfive, XPM, HelperW, BiggerW, StrongerW, FasterW;
    public Text SPfivePrice, SPtenPrice, SPtwentyfivePrice, XPMPrice, HelperWPrice, BiggerWPrice, StrongerWPrice, FasterWPrice;
    /// <summary>
    /// Full red marks an affordable offer; the darker 133 red marks one that costs more than the
    /// balance or is sold out.
    /// </summary>
    Color32 Available = new Color32(255, 0, 0, 255);
    Color32 Unavailable = new Color32(133, 0, 0, 255);

    void Start()
    {
        PurchaseSuccessfull.SetActive(false);
        // GetFloat returns 0 when Ads was never saved, so the no-ads buttons stay visible by
        // default.
        if (PlayerPrefs.GetFloat("Ads" ) == 1)
        {
            NoAdsButton1.SetActive(false);
            NoAdsButton2.SetActive(false);
        }
    }

    void OnEnable()
    {
        SetText();
        SetColors();
    }

    void Update()
    {
        // Re-syncs on every frame, so a no-ads purchase finished elsewhere hides both buttons
        // without reopening the store; checking activeSelf avoids calling SetActive when nothing
        // needs to change.
        if (PlayerPrefs.GetFloat("Ads") == 1 && NoAdsButton1.activeSelf)
        {
            NoAdsButton1.SetActive(false);
            NoAdsButton2.SetActive(false);
        }
        else if (PlayerPrefs.GetFloat("Ads") == 0 && !NoAdsButton1.activeSelf)
        {
            NoAdsButton1.SetActive(true);
            NoAdsButton2.SetActive(true);
        }

        // The free-coins button is shown only while a rewarded video reports ready.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            if (!GetCoinsButton.activeSelf)
            {
                GetCoinsButton.SetActive(true);
            }
        }
        else
        {
            if (GetCoinsButton.activeSelf)
            {
                GetCoinsButton.SetActive(false);
            }
        }
    }

    public void SetText()
    {
        // Large balances are shown in thousands, so 150000 becomes "150K"; the division is
        // floating point, so 123456 shows as "123.456K".
        if (PlayerPrefs.GetFloat("Coins") >= 100000)
        { Coins.text = (PlayerPrefs.GetFloat("Coins") / 1000) + "K"; }
        else
        { Coins.text = PlayerPrefs.GetFloat("Coins").ToString(); }
        // The saved modifier starts at 1, so a new player sees (1 + 1) * 100 = "Experience 200%".
        XPM.text = "Experience " + (PlayerPrefs.GetFloat("StoreExpirenceModifier") + 1) * 100 + "%";
        // Faster weapons caps at 2: level 1 shows (1 + 0.5) * 100 = "150%". At 2 the label reads
        // sold out and the price's parent object is hidden, and nothing here shows it again.
        if (PlayerPrefs.GetFloat("StoreFasterWeapons") < 2)
        { FasterW.text = "Faster Weapons\n" + (PlayerPrefs.GetFloat("StoreFasterWeapons") + 0.5f) * 100 + "%"; }
        else
        {
            FasterW.text = "Faster Weapons\n*Sold Out*";
            FasterWPrice.transform.parent.gameObject.SetActive(false);
        }
        // Bigger weapons rises by 1 per purchase, so going from 1 to sold out at 3 takes two
        // purchases.
        if (PlayerPrefs.GetFloat("StoreBiggerWeapons") < 3)
        { BiggerW.text = "Bigger Weapons\n" + (PlayerPrefs.GetFloat("StoreBiggerWeapons") + 0.5f) * 100 + "%"; }
        else
        {
            BiggerW.text = "Bigger Weapons *Sold Out*";
            BiggerWPrice.transform.parent.gameObject.SetActive(false);
        }
        // Stronger weapons rises by 0.5 per purchase in SW, so 1, 1.5, 2, 2.5, 3 takes four
        // purchases; level 2.5 shows "300%".
        if (PlayerPrefs.GetFloat("StoreStrongerWeapons") < 3)
        { StrongerW.text = "Stronger Weapons\n" + (PlayerPrefs.GetFloat("StoreStrongerWeapons") + 0.5f) * 100 + "%"; }
        else
        {
            StrongerW.text = "Stronger Weapons\n*Sold Out*";
            StrongerWPrice.transform.parent.gameObject.SetActive(false);
        }
        // Helper worms go from 0 to 3; at 0 the label reads "x1".
        if (PlayerPrefs.GetFloat("StoreHelperWorm") < 3)
        { HelperW.text = "Helper Worms\nx" + (PlayerPrefs.GetFloat("StoreHelperWorm") + 1); }
        else
        {
            HelperW.text = "Helper Worms\n*Sold Out*";
            HelperWPrice.transform.parent.gameObject.SetActive(false);
        }
    }

    public void SetColors()
    {
        // Each threshold matches the price charged by the corresponding purchase method: 700,
        // 3000, 5000, 7500 and 10000 coins.
        if (PlayerPrefs.GetFloat("Coins") >= 700)
        {
            SPfive.color = Available;
            SPfivePrice.color = Available;
        }
        else
        {
            SPfive.color = Unavailable;
            SPfivePrice.color = Unavailable;
        }
        if (PlayerPrefs.GetFloat("Coins") >= 3000)
        {
            SPten.color = Available;
            SPtenPrice.color = Available;
        }
        else
        {
            SPten.color = Unavailable;
            SPtenPrice.color = Unavailable;
        }
        if (PlayerPrefs.GetFloat("Coins") >= 5000)
        {
            SPtwentyfive.color = Available;
            BiggerW.color = Available;
            StrongerW.color = Available;
            FasterW.color = Available;

            SPtwentyfivePrice.color = Available;
            BiggerWPrice.color = Available;
            StrongerWPrice.color = Available;
            FasterWPrice.color = Available;
        }
        else
        {
            SPtwentyfive.color = Unavailable;
            BiggerW.color = Unavailable;
            StrongerW.color = Unavailable;
            FasterW.color = Unavailable;

            SPtwentyfivePrice.color = Unavailable;
            BiggerWPrice.color = Unavailable;
            StrongerWPrice.color = Unavailable;
            FasterWPrice.color = Unavailable;
        }
        if (PlayerPrefs.GetFloat("Coins") >= 7500)
        {
            XPM.color = Available;
            XPMPrice.color = Available;
        }
        else
        {
            XPM.color = Unavailable;
            XPMPrice.color = Unavailable;
        }
        if (PlayerPrefs.GetFloat("Coins") >= 10000)
        {
            HelperW.color = Available;
            HelperWPrice.color = Available;
        }
        else
        {
            HelperW.color = Unavailable;
            HelperWPrice.color = Unavailable;
        }
        // These sold-out checks run last so they override the affordability colour set above. Only
        // the label changes, because SetText has already hidden the price.
        if (PlayerPrefs.GetFloat("StoreFasterWeapons") >= 2)
        { FasterW.color = Unavailable; }
        if (PlayerPrefs.GetFloat("StoreBiggerWeapons") >= 3)
        { BiggerW.color = Unavailable; }
        if (PlayerPrefs.GetFloat("StoreStrongerWeapons") >= 3)
        { StrongerW.color = Unavailable; }
        if (PlayerPrefs.GetFloat("StoreHelperWorm") >= 3)
        { HelperW.color = Unavailable; }
    }

    /// <summary>
    /// Toggles the confirmation panel: a purchase calls it to show the panel, and the next call
    /// hides the panel and refreshes text and colours. If the panel is already showing when a
    /// purchase goes through, that purchase's call hides it instead.
    /// </summary>
    public void PurchaseS()
    {
        if (!PurchaseSuccessfull.activeSelf)
        {
            PurchaseSuccessfull.SetActive(true);
        }
        else
        {
            SetText();
            SetColors();
            PurchaseSuccessfull.SetActive(false);
        }
    }

    public void BackButton()
    {
        GameControl.Instance.StoreBool = false;
    }

    /// <summary>
    /// Raises GameControl's flag for the coin-buying screen; the purchase methods set the same flag
    /// when coins run short.
    /// </summary>
    public void BuyCoins()
    {
        GameControl.Instance.PurchaseCoinsBool = true;
    }

    public void GetCoins()
    {
        AdManager.Instance.ShowRewardedAd();
    }

    public void FiveCSP()
    {
        // Coins is read, checked and written back in separate PlayerPrefs calls. 700 coins buys 1
        // point of StoreCharacterStats, 3000 buys 5 and 5000 buys 10.
        if (PlayerPrefs.GetFloat("Coins") >= 700)
        {
            PlayerPrefs.SetFloat("Coins",PlayerPrefs.GetFloat("Coins")-700);
            PlayerPrefs.SetFloat("StoreCharacterStats",PlayerPrefs.GetFloat("StoreCharacterStats")+1);
            PurchaseS();
        }
        else
        {
            GameControl.Instance.PurchaseCoinsBool = true;
        }
    }

    public void TenCSP()
    {
        if (PlayerPrefs.GetFloat("Coins") >= 3000)
        {
            PlayerPrefs.SetFloat("Coins", PlayerPrefs.GetFloat("Coins") - 3000);
            PlayerPrefs.SetFloat("StoreCharacterStats", PlayerPrefs.GetFloat("StoreCharacterStats") + 5);
            PurchaseS();
        }
        else
        {
            GameControl.Instance.PurchaseCoinsBool = true;
        }
    }

    public void TwentyFiveCSP()
    {
        if (PlayerPrefs.GetFloat("Coins") >= 5000)
        {
            PlayerPrefs.SetFloat("Coins", PlayerPrefs.GetFloat("Coins") - 5000);
            PlayerPrefs.SetFloat("StoreCharacterStats", PlayerPrefs.GetFloat("StoreCharacterStats") + 10);
            PurchaseS();
        }
        else
        {
            GameControl.Instance.PurchaseCoinsBool = true;
        }
    }

    public void E()
    {
        if (PlayerPrefs.GetFloat("Coins") >= 7500)
        {
            PlayerPrefs.SetFloat("Coins", PlayerPrefs.GetFloat("Coins") - 7500);
            PlayerPrefs.SetFloat("StoreExpirenceModifier", PlayerPrefs.GetFloat("StoreExpirenceModifier") + 1);
            PurchaseS();
        }
        else
        {
            GameControl.Instance.PurchaseCoinsBool = true;
        }
    }

    public void HW()
    {
        // At the cap of 3 a tap does nothing: it neither buys nor opens the coin screen.
        if (PlayerPrefs.GetFloat("StoreHelperWorm") < 3)
        {
            if (PlayerPrefs.GetFloat("Coins") >= 10000)
            {
                PlayerPrefs.SetFloat("Coins", PlayerPrefs.GetFloat("Coins") - 10000);
                PlayerPrefs.SetFloat("StoreHelperWorm", PlayerPrefs.GetFloat("StoreHelperWorm") + 1);
                PurchaseS();
                // The achievement is reported only by the purchase that brings the count to
                // exactly 3.
                if (PlayerPrefs.GetFloat("StoreHelperWorm") == 3)
                {
                    GPServices.Instance.AchievementAllHelperWorms();
                }
            }
            else
            {
                GameControl.Instance.PurchaseCoinsBool = true;
            }
        }
    }

    public void BW()
    {
        if (PlayerPrefs.GetFloat("StoreBiggerWeapons") < 3)
        {
            if (PlayerPrefs.GetFloat("Coins") >= 5000)
            {
                PlayerPrefs.SetFloat("Coins", PlayerPrefs.GetFloat("Coins") - 5000);
                PlayerPrefs.SetFloat("StoreBiggerWeapons", PlayerPrefs.GetFloat("StoreBiggerWeapons") + 1);
                PurchaseS();
                if (PlayerPrefs.GetFloat("StoreBiggerWeapons") == 3)
                {
                    GPServices.Instance.AchievementBiggerWeapons();
                }
            }
            else
            {
                GameControl.Instance.PurchaseCoinsBool = true;
            }
        }
    }

    public void SW()
    {
        if (PlayerPrefs.GetFloat("StoreStrongerWeapons") < 3)
        {
            if (PlayerPrefs.GetFloat("Coins") >= 5000)
            {
                PlayerPrefs.SetFloat("Coins", PlayerPrefs.GetFloat("Coins") - 5000);
                // Adds 0.5 per purchase, unlike the other weapon upgrades, and reports no
                // achievement at the cap.
                PlayerPrefs.SetFloat("StoreStrongerWeapons", PlayerPrefs.GetFloat("StoreStrongerWeapons") + 0.5f);
                PurchaseS();
            }
            else
            {
                GameControl.Instance.PurchaseCoinsBool = true;
            }
        }
    }

    public void FW()
    {
        if (PlayerPrefs.GetFloat("StoreFasterWeapons") < 2)
        {
            if (PlayerPrefs.GetFloat("Coins") >= 5000)
            {
                PlayerPrefs.SetFloat("Coins", PlayerPrefs.GetFloat("Coins") - 5000);
                PlayerPrefs.SetFloat("StoreFasterWeapons", PlayerPrefs.GetFloat("StoreFasterWeapons") + 1);
                PurchaseS();
                if (PlayerPrefs.GetFloat("StoreFasterWeapons") == 2)
                {
                    GPServices.Instance.AchievementFasterWeapons();
                }
            }
            else
            {
                GameControl.Instance.PurchaseCoinsBool = true;
            }
        }
    }

    /// <summary>
    /// Real-money buttons forward straight to the IAPManager singleton; this class does not touch
    /// coins for them.
    /// </summary>
    public void Dollar5() { IAPManager.Instance.Buy5d(); }
    public void Dollar10() { IAPManager.Instance.Buy10d(); }
    public void Dollar25() { IAPManager.Instance.Buy25d(); }
    public void Dollar50() { IAPManager.Instance.Buy50d(); }
    public void BuyNoAds() { IAPManager.Instance.BuyNoAds(); }
}
