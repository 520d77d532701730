/*
 * Swings one or two door leaves about local y, either instantly or with a one-second LeanTween and
 * a sound. Open(false) routes to Close. Both methods return how long the caller should wait, which
 * is 0 when the move is instant.
 */
using System;
using UnityEngine;

public class Door : AbstractMansionComponent {

    public enum DoorType { Single, Double }

    private const float OpenAngle = 100;
    private const float OpeningAnimationTime = 1;
    private const float OpeningDelay = 0.25f;

    public GameObject door, door2;
    public DoorType Type;
    public bool InvertOpeningDir;

    private LTDescr openingTween;

    public float Close(bool animate = false) {
        if (animate) {
            // Closing eases in, while opening eases out.
            LeanTween.rotateLocal(door, Vector3.zero, OpeningAnimationTime).setEase(LeanTweenType.easeInCubic);

            if (door2 != null) { 
                LeanTween.rotateLocal(door2, Vector3.zero, OpeningAnimationTime).setEase(LeanTweenType.easeInCubic); 
            }

            AudioManager.PlaySound("museum/door_close");
            // The tween length is returned so callers can wait for it, as Mansion.Start does with
            // WaitForSeconds.
            return OpeningAnimationTime;
        }

        door.transform.localRotation = Quaternion.identity;

        if (door2 != null) { 
            door2.transform.localRotation = Quaternion.identity; 
        }

        return 0f;
    }

    public float Open(bool value = true, bool animate = false) {
        if (!value) {
            return Close(animate);
        }

        // An inverted door opens to 80 degrees instead of OpenAngle (100).
        var angle = InvertOpeningDir ? 80 : OpenAngle;

        if (animate) {
			LeanTween.rotateLocal(door, Vector3.up * angle, OpeningAnimationTime).
                setFrom(0f).setEase(LeanTweenType.easeOutCubic);

			if (door2 != null) {
                LeanTween.rotateLocal(door2, Vector3.up * -(OpenAngle + 360), OpeningAnimationTime).
                    setFrom(0f).setEase(LeanTweenType.easeOutCubic);
		    }

		    AudioManager.PlaySound("museum/door_open");
		    return OpeningAnimationTime;
        }

        door.transform.localRotation = Quaternion.Euler(0, angle, 0);

        if (door2 != null) {
            door2.transform.localRotation = Quaternion.Euler(0, -angle, 0); 
        }

        return 0f;
    }
}
