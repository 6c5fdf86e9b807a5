// Stand-in for the on-screen joystick asset and the touch screen behind it: the host sets the stick.
using UnityEngine;

public class SimpleTouchController : MonoBehaviour
{
    /// <summary>The stick's offset from its centre, each axis -1 to 1; zero when untouched.</summary>
    public Vector2 GetTouchPosition { get; set; }
}
