/*
 * Artwork that shows the player's saved art, loaded by key; a question mark shows while there is
 * no art and the frame is unlocked.
 */
using UnityEngine;

public class UserArtwork : AbstractArtwork {

    public GameObject QuestionMark;

    public bool HasArt {
        get {
			// While no texture is held, every read tries to load the art again.
			if (ArtTexture == null) {
				UpdateArt();
			}
			
            return ArtTexture != null;
        }
    }

    public override void UpdateArt() {
        ArtTexture = SaveManager.TryReadUserArt(Key);
		Refresh();
		base.UpdateArt();
    }

    public override void Lock(bool value) {
        base.Lock(value);
        Refresh();
    }

    private void Refresh() {
        QuestionMark.SetActive(ArtTexture == null && !IsLocked);
    }
}
