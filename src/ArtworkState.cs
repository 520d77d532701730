/// <summary>
/// Holds one artwork's saved progress: completion, plus the mask and board width that rebuild its
/// processing overlay, and narration, access and concealment flags. The parameterless constructor
/// gives zero completion and no mask.
/// </summary>
public class ArtworkState
{
    public float Completion { get; set; }
    public int[] Mask { get; set; }
    public int WidthInBoard { get; set; }
    public bool WasNarrated { get; set; }
    public bool HasBeenAccessed { get; set; }
    public bool IsArtConcealed { get; set; }

    public ArtworkState() : this(0f, null, 0)
    {
    }

    public ArtworkState(float completion, int[] mask, int widthInBoard, bool isArtConcealed = false)
    {
        Completion = completion;
        Mask = mask;
        WidthInBoard = widthInBoard;
        IsArtConcealed = isArtConcealed;
    }
}
