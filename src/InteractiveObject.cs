/*
 * Serves as the base for scene objects that respond to taps, with the item kinds and pick or drop
 * actions they use.
 */
using UnityEngine;

public abstract class InteractiveObject : MonoBehaviour
{
    public enum Kind { BottleGlass, BottlePlastic, Box, Filter, Timer, Tray }
    public enum Action { Pick, Drop }

    public abstract void OnTapped();
}
