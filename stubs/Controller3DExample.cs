// Stand-in for Controller3DExample, the joystick character controller: the game only turns it off.
using UnityEngine;

public class Controller3DExample : MonoBehaviour
{
}
