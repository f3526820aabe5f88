/*
 * A behaviourless script whose only member is a public flag, initially false.
 */
using UnityEngine;

public class HourlyCheckInScript : MonoBehaviour
{
    public bool isHourlyCheckInButtonClicked;
}
