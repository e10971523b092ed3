using UnityEngine;

/// <summary>
/// A rope whose joints JointBreaker reports to.
/// </summary>
public class Rope2 : MonoBehaviour {
}
