using UnityEngine;

public class GameManagerOnline : GameManager
{
    public static GameManagerOnline instance;

    private void Awake()
    {
        GameManagerOnline.instance = this;
    }

    private void Start()
    {
        DiceHandler.instance.UpdatePieceCallBackSelf();
    }

    /// <summary>
    /// The signed-in player's e-mail, kept by the sign-in.
    /// </summary>
    public string GetEmail()
    {
        return PlayerPrefs.GetString("Email");
    }
}
