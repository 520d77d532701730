/*
 * Plays the UI tap sound each time this object's Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PlayTapSound : MonoBehaviour {
	void Start () {
		GetComponent<Button>().onClick.AddListener(() => {
			AudioManager.PlaySound(AudioManager.UISound.Tap);
		});
	}
}
