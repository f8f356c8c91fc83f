/*
 * Back button handler that clears GameControl's PurchaseCoinsBool flag.
 */
using UnityEngine;

public class PurchaseCoins : MonoBehaviour
{

    public void BackButton()
    {
        GameControl.Instance.PurchaseCoinsBool = false;
    }
}
