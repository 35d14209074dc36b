/*
 * Keeps the global audio volume and this button's icon in step with the Sound preference, which
 * PopUpManager also reads. Awake turns sound on for the very first run and then applies the stored
 * state; SwitchSound flips it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundOnOff : MonoBehaviour
{
    private void Awake()
    {
        this.FirstTimeSoundOn();
        this.CheckSound();
    }

    private void FirstTimeSoundOn()
    {
        // PlayerPrefs returns 0 for a missing key, so this runs only until the flag has been
        // written once.
        if (PlayerPrefs.GetInt("OneTimeSoundCheck") == 0)
        {
            Debug.Log("SoundOn");
            PlayerPrefs.SetString("Sound", "On");
            PlayerPrefs.SetInt("OneTimeSoundCheck", 1);
            AudioListener.volume = 1f;
        }
    }

    private void CheckSound()
    {
        // Any value other than "On", including a missing key, counts as off.
        if (PlayerPrefs.GetString("Sound") != "On")
        {
            AudioListener.volume = 0f;
            base.transform.GetComponent<Image>().sprite = this.OffTexture;
        }
        else
        {
            AudioListener.volume = 1f;
            base.transform.GetComponent<Image>().sprite = this.onTexture;
        }
    }

    public void SwitchSound()
    {
        if (PlayerPrefs.GetString("Sound") != "On")
        {
            base.transform.GetComponent<Image>().sprite = this.onTexture;
            Debug.Log("On");
            PlayerPrefs.SetString("Sound", "On");
            AudioListener.volume = 1f;
        }
        else
        {
            AudioListener.volume = 0f;
            base.transform.GetComponent<Image>().sprite = this.OffTexture;
            PlayerPrefs.SetString("Sound", "Off");
            Debug.Log("Off");
        }
    }

    public Sprite onTexture;

    public Sprite OffTexture;
}
