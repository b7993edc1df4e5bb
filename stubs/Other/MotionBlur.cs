// Stand-in for the MotionBlur image effect that race cameras carry; only its enabled flag
// matters here. See README.md.
using UnityEngine;

public class MotionBlur : MonoBehaviour { }
