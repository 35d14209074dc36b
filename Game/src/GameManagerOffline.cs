/*
 * After the shared turn step, a player now on turn who is marked a computer gets the die thrown
 * for them without input.
 */
using UnityEngine;

public class GameManagerOffline : GameManager
{
    public static GameManagerOffline instance;

    public bool[] isComputer = new bool[4];

    private void Awake()
    {
        GameManagerOffline.instance = this;
    }

    public override void ApplyMoveToPlayer(int dicePoint)
    {
        base.ApplyMoveToPlayer(dicePoint);
        if (this.isComputer[this.turn])
        {
            DiceHandler.instance.OnClickByComputer();
        }
    }
}
