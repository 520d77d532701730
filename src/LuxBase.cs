using UnityEngine;

public class LuxBase : MonoBehaviour { }
