using UnityEngine;

//Sign In Screen's Script (The Sign In Service Itself Is Not Part Of This Game)
public class AuthenticationScript : MonoBehaviour
{
}
