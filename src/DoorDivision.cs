/*
 * Division that wraps a Door: it snaps the door shut in Awake and forwards Open calls, which
 * animate by default.
 */
using UnityEngine;

public class DoorDivision : Division {

    private void Awake() {
        Door.Close();
    }

    public void Open(bool value, bool animate = true) {
        Door.Open(value, animate);
    }

    public Door Door;
    public bool FaceLeft = true;
}
