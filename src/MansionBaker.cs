using UnityEngine;
using D = Data;

/// <summary>
/// Empty component.
/// </summary>
public class MansionBaker : MonoBehaviour
{
}
