/*
 * Tracks how complete a framed artwork is and keeps its overlays, saved state and listeners in
 * step. UpdateCompletion is the central path: it stores the value, straightens the frame once
 * progress starts, and builds a processing overlay texture from a mask when one is given. It then
 * shows or hides the overlay and art holder under the visibility condition, optionally saves an
 * ArtworkState under Key, and raises the static UpdatedEvent. SetFullCompletion and Clear both
 * route through it. Start and OnEnable re-apply the art holder's visibility from the current
 * completion.
 */
using System;

using Newtonsoft.Json;

using UniRx;

using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public abstract class AbstractArtwork : AbstractMansionComponent, IPlotTrigger
{
    public const float MinCompletion = 0.5f;
    private const float ColliderPadding = 0.25f;

    public static event Action<string, float> UpdatedEvent;

    public static Artwork InstanceInPlay;
    public static string FixatedInstanceKey { get; set; }


    public bool IsPlayable = true;
    public bool IsLocked = false;

    [Range(0f, 0.99f)]
    public float Difficulty = 0.51f;
    public float Padding = 0.2f;
    public float FrameThickness = 0.2f;

    public MeshRenderer[] Parts;
    public Texture2D ArtTexture;
    public MeshRenderer ArtHolder;
    public MeshRenderer ProcessingOverlay;
    public Material ArtHolderMaterial;
    public Material FrameMaterial;

    public GameCondition ArtVisibilityCondition;

    protected Vector2 artSize;
    protected int[] mask;
    protected int widthInBoard;


    protected static RandomGenerator randor = new RandomGenerator(0);


    public string Key { get; set; }

    public int Seed { get; set; }

    public float Completion { get; private set; }
    public bool IsComplete { get { return Completion >= 1f; } }

    public string PlotKey
	{
        get { return this.Key; }
    }

    public virtual Vector2 Size
    {
        get
        {
            // The frame adds padding plus thickness on both sides of each axis, e.g. scale (1,1)
            // with Padding 0.2 and FrameThickness 0.2 gives (1.8,1.8).
            return (Vector2)scale + TotalThicknessPlusPadding;
        }
    }


    public int Stars
    {
        // The cast truncates, so 0.5 gives 1 star and 0.99 gives 2; only full completion gives 3.
        get { return (int)(3 * Completion); }
    }




    protected Vector2 TotalThicknessPlusPadding
    {
        get { return 2 * Vector2.one * (Padding + FrameThickness); }
    }


    public void SetFullCompletion(bool saveState = true)
    {
        UpdateCompletion(1, saveState: saveState);
    }

    public virtual void UpdateCompletion(float completion, int[] processingArray = null, int widthInBoard = -1, bool saveState = true)
    {
        Completion = completion;

        if (completion > 0f)
            transform.localRotation = Quaternion.identity;

        // With a null or empty array the previous overlay texture is left in place.
        if (processingArray != null && processingArray.Length > 0)
        {
            Texture2D texture = GraphicUtil.CreateBWTPixelTexture(processingArray, widthInBoard);
            texture.wrapMode = TextureWrapMode.Repeat;
            ProcessingOverlay.material.mainTexture = texture;
        }

        bool canView = InteractionHelper.IsGameConditionMet(ArtVisibilityCondition);
        // The overlay shows only while progress is strictly between 0 and 1, whereas the art stays
        // visible once any progress exists.
        ProcessingOverlay.gameObject.SetActive(canView && completion > 0 && completion < 1);
        ArtHolder.gameObject.SetActive(canView && completion > 0);

        if (saveState)
            SaveManager.GameState.SetArtworkState(Key, new ArtworkState(completion, processingArray, widthInBoard));

        if (UpdatedEvent != null)
            UpdatedEvent(Key, completion);
    }

    public virtual void UpdateArt()
    {
        // The current material is destroyed before a fresh copy of ArtHolderMaterial is made, so
        // each artwork's texture stays separate.
        DestroyImmediate(ArtHolder.sharedMaterial);

        ArtHolder.material = Instantiate(ArtHolderMaterial);
        ArtHolder.sharedMaterial.mainTexture = ArtTexture;
    }

    public void Clear()
    {
		DestroyImmediate(ArtHolder.sharedMaterial);

		ProcessingOverlay.gameObject.SetActive(false);
		ArtHolder.gameObject.SetActive(false);

		ArtTexture = null;

		// UpdatedEvent fires with 0 here before the saved entry is replaced with null on the next
		// line.
		UpdateCompletion(0, saveState: true);

		SaveManager.GameState.SetArtworkState(Key, null);
	}

    public virtual void Lock(bool value)
    {
        IsLocked = value;
    }

    protected virtual void Start()
    {
        if (Game.Instance != null)
            Game.DevModeEnabled.Subscribe((inDevMode) =>
            {
                // In dev mode the art shows whatever the completion or visibility condition.
                ArtHolder.gameObject.SetActive(inDevMode || Completion > 0 && InteractionHelper.IsGameConditionMet(ArtVisibilityCondition));
            }).AddTo(this);
    }

    private void OnEnable()
    {
        ArtHolder.gameObject.SetActive(Completion > 0 && InteractionHelper.IsGameConditionMet(ArtVisibilityCondition));
    }
}
