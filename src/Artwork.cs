/*
 * A scene artwork with an id and an info tag. Each completion update refreshes the tag's text, and
 * an artwork with no completion gets a small random tilt at Start.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Artwork : AbstractArtwork {

    public int Id;
    public ArtworkInfoTag.Anchor InfoTagAnchor;
    public bool IsTutorial, UsesInfoTag = true;
    public ArtworkInfoTag InfoTag;

	/// <summary>
	/// The Vector3 scale converts to Vector2 by dropping z.
	/// </summary>
	public override Vector2 Size {
		get { 
			return scale;
		}
	}

    public override void UpdateCompletion(float completion, int[] processingArray = null, int widthInBoard = -1, bool saveState = true) {
        base.UpdateCompletion(completion, processingArray, widthInBoard, saveState);
        UpdateInfo();
    }

    protected override void Start() {
        base.Start();

        // Every artwork with zero completion except dre_10 is rotated about z by randor.Range(-10,
        // 10) degrees.
        if (Completion <= 0 && Key != "dre_10") {
            transform.localRotation = Quaternion.Euler(0, 0, randor.Range(-10f, 10f));
        }
    }

    private void UpdateInfo() {
        var artworkDatasheet = ArtHelper.GetArtworkDatasheet(Key);

        if (string.IsNullOrEmpty(artworkDatasheet)) { 
            return; 
        }

        // A complete artwork shows its datasheet with format 0; an incomplete one shows "?" with
        // format 2.
        InfoTag.SetContent(IsComplete ? artworkDatasheet : "?", IsComplete ? 0 : 2);
    }
}
