using UnityEngine;

public class DiceVisibilityScript : MonoBehaviour
{
    //The Thrown Dice
    GameObject dice;

    //Hide The Dice When A Page Opens Over It
    public void DiceInvisible()
    {
        GameObject thrownDice = GameObject.FindWithTag("Cube");
        if (thrownDice != null)
        {
            dice = thrownDice;
        }
        if (dice != null)
        {
            dice.SetActive(false);
        }
    }

    //Show The Same Dice Again When The Page Closes (FindWithTag Finds Active Objects Only)
    public void DiceVisible()
    {
        if (dice != null)
        {
            dice.SetActive(true);
        }
    }
}
