using UnityEngine;

/// <summary>
/// The turns that the offline and online games share: the player whose turn it is moves on, and
/// the die passes to the next player.
/// </summary>
public class GameManager : MonoBehaviour
{
    public Transform[] dicePlaces;

    public int[] steps = new int[4];

    public int turn;

    public virtual void ApplyMoveToPlayer(int dicePoint)
    {
        this.steps[this.turn] += dicePoint;
        this.turn = (this.turn + 1) % this.steps.Length;
        DiceHandler.instance.ChangeColorTo(this.turn);
        DiceHandler.instance.ChangePosTo(this.dicePlaces[this.turn].position);
        DiceHandler.instance.CanClickable = true;
    }
}
