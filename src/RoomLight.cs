/*
 * Room light holding lamp prop placement and an intensity multiplier; it switches its Light off in
 * Awake.
 */
using UnityEngine;

public class RoomLight : AbstractMansionComponent {

    public Transform LampProp;
    public Vector3 LampPropPosOffset;

    public float IntensityMult = 1;

    private Light roomLight;

    private void Awake() {
        if (roomLight == null) {
            roomLight = GetComponent<Light>();
        }

        roomLight.enabled = false;
    }
}
