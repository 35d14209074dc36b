/*
 * Drives one shared popup panel that shows a message chosen from TypeOfMessage with a button
 * layout chosen from TypeOfButton. Callers use the public SetMessage, which shows only the chosen
 * button group. It then lets the private overload fill the four texts and wire the yes or retry
 * button, and scales the panel up with iTween; OnClosePopUP scales it back down. Because the yes
 * and retry listeners are cleared each time a message is set, those buttons run only the current
 * message's action. The handlers reach the menu through Menu.instance, skip that part when no menu
 * exists, and still close the popup.
 */
using System;
using GameAds;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopUpManager : MonoBehaviour
{
    private void Awake()
    {
        // Other scripts open the popup through this reference; the last PopUpManager to wake is
        // the one used.
        PopUpManager.instance = this;
    }

    /// <summary>
    /// The out parameters return the panel's Text references, and the switch sets the texts through
    /// these short names.
    /// </summary>
    private void SetMessage(out Text title, out Text desT, out Text desM, out Text desB, PopUpManager.TypeOfMessage tm)
    {
        title = this.titleTxt;
        desT = this.destTTxt;
        desB = this.destBTxt;
        desM = this.destMTxt;
        // Without clearing, a reused button would run the previous message's action together with
        // the new one; okBtn and noBtn are not touched here.
        this.yesBtn.onClick.RemoveAllListeners();
        this.retryBtn.onClick.RemoveAllListeners();
        // Each case sets the title, top, middle and bottom texts, and most also give the yes
        // button its action.
        switch (tm)
        {
            case PopUpManager.TypeOfMessage.levelisUnlock_Succ:
                {
                    title.text = "AWESOME";
                    desM.text = "You just unlock a new Level";
                    desT.text = "CONGRATULATIONS!";
                    desB.text = "Would you like to share about this with friends";
                    // For both unlock messages the yes button shares the news on the game's page.
                    this.yesBtn.onClick.AddListener(delegate ()
                    {
                        this.OnShare();
                    });
                    return;
                }
            case PopUpManager.TypeOfMessage.playerIsUnlock_Succ:
                {
                    title.text = "AWESOME";
                    desM.text = "You just unlock a new Board";
                    desT.text = "CONGRATULATIONS!";
                    desB.text = "Would you like to share about this with friends";
                    this.yesBtn.onClick.AddListener(delegate ()
                    {
                        this.OnShare();
                    });
                    return;
                }
            case PopUpManager.TypeOfMessage.insufficentCoins:
                {
                    title.text = "OOPS!";
                    desM.text = "You have insufficient Coins";
                    desT.text = "INSUFFICIENT COINS!";
                    desB.text = "Would you like to get some Coins for free or purchase ?";
                    this.yesBtn.onClick.AddListener(delegate ()
                    {
                        this.OnStore();
                    });
                    return;
                }
            case PopUpManager.TypeOfMessage.GetCoins_Succ:
                {
                    title.text = "AWESOME";
                    desM.text = "You just reward some Coins";
                    desT.text = "CONGRATULATIONS!";
                    desB.text = "Would you like to get some more free Coins ?";
                    this.yesBtn.onClick.AddListener(delegate ()
                    {
                        this.OnWatchToGetCoins();
                    });
                    return;
                }
            // Login and subscription rewards only close the popup from the yes button.
            case PopUpManager.TypeOfMessage.facebookloginSucc:
                {
                    title.text = "AWESOME";
                    desM.text = "You just reward 250 coins for first time login";
                    desT.text = "CONGRATULATIONS!";
                    desB.text = string.Empty;
                    this.yesBtn.onClick.AddListener(delegate ()
                    {
                        this.OnClosePopUP();
                    });
                    return;
                }
            case PopUpManager.TypeOfMessage.googleloginsucc:
                {
                    title.text = "AWESOME";
                    desM.text = "You just reward 250 coins for first time login";
                    desT.text = "CONGRATULATIONS!";
                    desB.text = string.Empty;
                    this.yesBtn.onClick.AddListener(delegate ()
                    {
                        this.OnClosePopUP();
                    });
                    return;
                }
            case PopUpManager.TypeOfMessage.youtubsubsSucc:
                {
                    title.text = "AWESOME";
                    desM.text = "You just rewarded some 1,000 coins for subscribing our channel";
                    desT.text = "CONGRATULATIONS!";
                    desB.text = string.Empty;
                    this.yesBtn.onClick.AddListener(delegate ()
                    {
                        this.OnClosePopUP();
                    });
                    return;
                }
            case PopUpManager.TypeOfMessage.GetGems_Succ:
                {
                    title.text = "AWESOME";
                    desM.text = "You just reward some Gems";
                    desT.text = "CONGRATULATIONS!";
                    desB.text = "Would you like to get some more free GEMS ?";
                    this.yesBtn.onClick.AddListener(delegate ()
                    {
                        this.OnWatchToGetGmes();
                    });
                    return;
                }
            case PopUpManager.TypeOfMessage.insufficentGems:
                {
                    title.text = "OOPS!";
                    desM.text = "You have insufficient Gems";
                    desT.text = "INSUFFICIENT GEMS!";
                    desB.text = "Would you like to get some Gems for free or purchase ?";
                    this.yesBtn.onClick.AddListener(delegate ()
                    {
                        this.OnStore();
                    });
                    return;
                }
            // Only this message wires the retry button, which asks the menu to show the reward
            // video again.
            case PopUpManager.TypeOfMessage.pleaseWait:
                {
                    title.text = "LOADING";
                    desM.text = "If Video don’t load please click retry\n";
                    desT.text = "PLEASE WAIT!";
                    desB.text = string.Empty;
                    this.retryBtn.onClick.AddListener(delegate ()
                    {
                        this.ShowRewardVideo();
                    });
                    return;
                }
            // Purchase confirmations add no listener, so after the clearing above the yes button
            // does nothing for them.
            case PopUpManager.TypeOfMessage.unlockAllLevelPurchased:
                {
                    title.text = "AWESOME";
                    desM.text = "You just unlock all Levels";
                    desT.text = "CONGRATULATIONS!";
                    desB.text = "Thanks for purchasing";
                    return;
                }
            case PopUpManager.TypeOfMessage.unlockAllPlayerPurchased:
                {
                    title.text = "AWESOME";
                    desM.text = "You just unlock all Boards";
                    desT.text = "CONGRATULATIONS!";
                    desB.text = "Thanks for purchasing";
                    return;
                }
            case PopUpManager.TypeOfMessage.purchasedCoins:
                {
                    title.text = "AWESOME";
                    desM.text = "Successfully get coins";
                    desT.text = "CONGRATULATIONS!";
                    desB.text = "Thanks for purchasing";
                    return;
                }
            case PopUpManager.TypeOfMessage.noAdsPurchased:
                {
                    title.text = "AWESOME";
                    desM.text = "Successfully purchased No Ads";
                    desT.text = "CONGRATULATIONS!";
                    desB.text = "Thanks for purchasing";
                    return;
                }
            // Any other value leaves the previous message's texts in place, so a new TypeOfMessage
            // member needs its own case.
            default:
                {
                    return;
                }
        }
    }

    private void OnWatchToGetGmes()
    {
        if (Menu.instance)
            Menu.instance.WatchToGet250Coins();
        this.OnClosePopUP();
    }

    /// <summary>
    /// With no menu present the reward step is skipped, but the popup still closes.
    /// </summary>
    private void OnWatchToGetCoins()
    {
        if (Menu.instance)
            Menu.instance.WatchToGet250Coins();
        this.OnClosePopUP();
    }

    private void OnShare()
    {
        // Opens the link stored in JAllIDS.facebookPage outside the game and then closes the
        // popup.
        Application.OpenURL(JAllIDS.facebookPage);
        this.OnClosePopUP();
    }

    private void OnStore()
    {
        // Asks the menu to open its store and then closes; without a menu only the close happens.
        if (Menu.instance)
            Menu.instance.OnStoreClick();
        this.OnClosePopUP();
    }

    public void SetMessage(PopUpManager.TypeOfButton tB, PopUpManager.TypeOfMessage tm)
    {
        // All three layouts are hidden first so that only the one matching tB is visible
        // afterwards.
        this.okGroup.SetActive(false);
        this.yesNoGroup.SetActive(false);
        this.retryBtn.gameObject.SetActive(false);
        switch (tB)
        {
            case PopUpManager.TypeOfButton.ok:
                {
                    this.okGroup.SetActive(true);
                    break;
                }
            case PopUpManager.TypeOfButton.yesNo:
                {
                    this.yesNoGroup.SetActive(true);
                    break;
                }
            case PopUpManager.TypeOfButton.retry:
                {
                    this.retryBtn.gameObject.SetActive(true);
                    break;
                }
        }
        this.SetMessage(out this.titleTxt, out this.destTTxt, out this.destMTxt, out this.destBTxt, tm);
        // Grows the panel to scale 1 on x and y over 0.45 s with an ease-out curve, starting from
        // the shrunk state that OnClosePopUP leaves.
        iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
        {
            "x",
            1,
            "y",
            1,
            "time",
            0.45,
            "delay",
            0,
            "easetype",
            iTween.EaseType.easeOutSine
        }));
    }

    public void OnClosePopUP()
    {
        // iTween advances with scaled time by default, so while the game is paused the shrink
        // would not progress; the scale is zeroed directly instead.
        if (Time.timeScale == 0f)
        {
            base.gameObject.transform.localScale = Vector3.zero;
        }
        iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
        {
            "x",
            0,
            "y",
            0,
            "time",
            0.45,
            "delay",
            0,
            "easetype",
            iTween.EaseType.easeOutSine
        }));
        // The click sound is spawned from the Click resource only when the Sound preference that
        // SoundOnOff stores is exactly "On".
        if (PlayerPrefs.GetString("Sound") == "On")
        {
            UnityEngine.Object.Instantiate(Resources.Load("Click"));
        }
    }

    public void ShowRewardVideo()
    {
        // Does nothing when no Menu exists.
        if (Menu.instance)
            Menu.instance.ShowRewardVideo();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    public static PopUpManager instance;

    /// <summary>
    /// Parent of the ok button layout, visible only for TypeOfButton.ok.
    /// </summary>
    public GameObject okGroup;

    /// <summary>
    /// Parent of the yes and no buttons, visible only for TypeOfButton.yesNo.
    /// </summary>
    public GameObject yesNoGroup;

    public Text titleTxt;

    public Text destTTxt;

    public Text destMTxt;

    public Text destBTxt;

    public Button okBtn;

    public Button yesBtn;

    public Button noBtn;

    public Button retryBtn;

    /// <summary>
    /// Selects the texts and actions in the private SetMessage; the two unlock messages share the
    /// share action, the two insufficient messages open the store, and the login and subscription
    /// rewards only close.
    /// </summary>
    public enum TypeOfMessage
    {
        levelisUnlock_Succ,

        playerIsUnlock_Succ,

        insufficentCoins,

        GetCoins_Succ,

        GetGems_Succ,

        pleaseWait,

        unlockAllLevelPurchased,

        unlockAllPlayerPurchased,

        purchasedCoins,

        noAdsPurchased,

        insufficentGems,

        facebookloginSucc,

        googleloginsucc,

        youtubsubsSucc
    }

    /// <summary>
    /// Selects which single button layout the public SetMessage shows.
    /// </summary>
    public enum TypeOfButton
    {
        ok,

        yesNo,

        retry
    }
}
