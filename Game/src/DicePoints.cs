/*
 * Marks one face of the die: while its trigger overlaps the collider named Board it writes
 * dicePoint into DiceHandler.dicePoint, and leaving a collider plays a sound.
 */
using UnityEngine;

public class DicePoints : MonoBehaviour
{
    public int dicePoint;

    private bool isStay;

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.name == "Board")
        {
            DiceHandler.dicePoint = this.dicePoint;
            this.isStay = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (!base.transform.root.GetComponent<AudioSource>().isPlaying)
        {
            base.GetComponent<AudioSource>().Play();
        }
        this.isStay = false;
    }
}
