/*
 * Starts the ad service on Start and adds 250 stored coins for each reward video that finishes;
 * with no video ready it shows the retry pop-up instead.
 */
using GameAds;
using UnityEngine;
using UnityEngine.Advertisements;

public class Menu : MonoBehaviour
{
    public static Menu instance;

    public GameObject storePanel;

    private void Awake()
    {
        Menu.instance = this;
    }

    private void Start()
    {
        Advertisement.Initialize(JAllIDS.unityId);
    }

    public void WatchToGet250Coins()
    {
        this.ShowRewardVideo();
    }

    public void ShowRewardVideo()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show(new ShowOptions { resultCallback = this.HandleShowResult });
        }
        else
        {
            PopUpManager.instance.SetMessage(PopUpManager.TypeOfButton.retry, PopUpManager.TypeOfMessage.pleaseWait);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        // Only a finished video pays; any other result changes nothing.
        if (result == ShowResult.Finished)
        {
            // Reads then writes the stored total, so 0 coins become 250 and a second video makes
            // 500.
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 250);
            PopUpManager.instance.SetMessage(PopUpManager.TypeOfButton.yesNo, PopUpManager.TypeOfMessage.GetCoins_Succ);
        }
    }

    public void OnStoreClick()
    {
        this.storePanel.SetActive(true);
    }
}
