using UnityEngine;

/// <summary>
/// Empty component; any behaviour attached through it lives elsewhere.
/// </summary>
public class Gun : MonoBehaviour
{
}
