using UnityEngine;

public class CharacterSystem : MonoBehaviour { }
