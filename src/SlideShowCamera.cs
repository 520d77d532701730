using UnityEngine;

public class SlideShowCamera : MonoBehaviour { }
