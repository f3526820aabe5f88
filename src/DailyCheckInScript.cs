/*
 * A script with no behaviour: one public flag, false until set elsewhere.
 */
using UnityEngine;

public class DailyCheckInScript : MonoBehaviour
{
    public bool isDailyCheckInButtonClicked;
}
