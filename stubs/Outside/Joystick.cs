// Stand-in for the Standard Assets mobile Joystick (plus the game's lock flag). position is the stick's
// direction in -1..1 on each axis; with no touch screen a test or the host sets it. A locked stick reports zero.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public Vector2 position;
	public bool lockJoystick = false;

	void Update()
	{
		if (lockJoystick)
			position = Vector2.zero;
	}
}
