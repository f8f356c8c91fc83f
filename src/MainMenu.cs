/*
 * Each public method is a UI button handler that only sets one request flag on the shared
 * GameControl instance, which does the actual work.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    //Button based script
    public void StartGame()
    {
        GameControl.Instance.StartNewGameBool = true;
    }

    public void LoadOptionsMenu()
    {
        GameControl.Instance.OptionsBool = true;
    }

    public void LoadStore()
    {
        GameControl.Instance.StoreBool = true;
    }

    public void LoadPurchaseC()
    {
        GameControl.Instance.PurchaseCoinsBool = true;
    }

    public void Exit()
    {
        GameControl.Instance.QuitBool = true;
    }
}
