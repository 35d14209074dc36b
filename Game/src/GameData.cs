using UnityEngine;

public class GameData
{
    /// <summary>
    /// The board purchase check: board 0 is free, any other board is open once its unlock is
    /// stored.
    /// </summary>
    public static bool IsBoardUnlock(int boardNo)
    {
        return boardNo == 0 || PlayerPrefs.GetInt("BoardUnlock" + boardNo) == 1;
    }
}
