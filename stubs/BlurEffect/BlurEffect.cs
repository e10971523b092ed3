// Stand-in for the blur image effect on the pause camera: a component the game switches on and off;
// nothing is drawn.
using UnityEngine;

public class BlurEffect : MonoBehaviour { }
