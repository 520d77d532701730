using UnityEngine;

public class PuzzleCamera : MonoBehaviour { }
