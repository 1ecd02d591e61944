// Stand-in for CnControls.SimpleJoystick, an on-screen joystick: releasing it sets its input back
// to zero.
using UnityEngine;

namespace CnControls
{
	public class SimpleJoystick : MonoBehaviour
	{
		public Vector3 input;

		public void OnPointerUp()
		{
			input = Vector3.zero;
		}
	}
}
