/*
 * Component with no fields or logic; it only marks the object it is attached to.
 */
using UnityEngine;

public class CombineGroup : MonoBehaviour
{
}
