/*
 * Shows lockOb while GameData reports board boardNo locked and hides it once unlocked; Start
 * checks once, and CheckLock can recheck.
 */
using UnityEngine;

public class BoardButtons : MonoBehaviour
{
    public GameObject lockOb;

    public int boardNo;

    private void Start()
    {
        this.CheckLock();
    }

    public void CheckLock()
    {
        if (GameData.IsBoardUnlock(this.boardNo))
        {
            this.lockOb.SetActive(false);
        }
        else
        {
            this.lockOb.SetActive(true);
        }
    }

    private void Update()
    {
    }
}
