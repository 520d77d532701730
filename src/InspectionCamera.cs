/*
 * Shows a mansion item up close with a second camera. Inspect locks the mansion, moves the item
 * onto the inspection layer, copies the navigation camera's setup and tweens the camera in front
 * of the item. When the camera arrives, the item spins and a window opens that depends on the
 * item's type. Closing that window stops the spin: a Collectable is restored at once, while a
 * CollectablePlaceholder first tweens the camera and item back through PutBack. All state is
 * static and holds one InspectionTarget at a time, set by Inspect and cleared by Restore, and
 * Start must run before Inspect because it caches the camera.
 */
using Newtonsoft.Json;

using UnityEngine;
using UniRx;
using UniRx.Triggers;



public class InspectionCamera : MonoBehaviour
{
    const float TransitionTime = 0.75f;
    const float ViewportPadding = 1f;
    const string InspectionLayerName = "Inspection";

    public static InspectionCamera Instance { get; private set; }
    static Camera camera;
    static InspectionTarget inspectionTarget;
    static CameraSetup initialSetup;

    /// <summary>
    /// Inversely scaled by the navigation viewport height, so a viewport 8 units tall gives 0.5.
    /// </summary>
    public static float Padding { get { return 4f / NavigationCamera.ViewportSize.y; } }

    /// <summary>
    /// Records the item's rotation, layer and kind before it moves to the inspection layer, so
    /// PutBack and Restore can undo the changes.
    /// </summary>
    class InspectionTarget
    {
        public InspectionTarget(AbstractCollectable target)
        {
            // The offset only tilts around X. A zero offset means Inspect skips the rotation
            // tween.
            RotationOffsetEuler = Vector3.right * target.InspectionAngleOffsetX;
            DefaultRotationEuler = target.transform.rotation.eulerAngles;
			// Read before ChangeLayersRecursively overwrites it below.
			Layer = target.gameObject.layer;
            ItemKind = target.ItemKind;
            GameObject = target.gameObject;

            // set to inspection layer
            target.transform.ChangeLayersRecursively(InspectionLayerName);
        }

        public GameObject GameObject { get; private set; }
        public Vector3 RotationOffsetEuler { get; private set; }
        public Vector3 DefaultRotationEuler { get; private set; }
        /// <summary>
        /// Adds the Euler angles component by component, so a default of (0,90,0) and an offset of
        /// (20,0,0) give (20,90,0).
        /// </summary>
        public Vector3 InspectionRotationEuler { get { return DefaultRotationEuler + RotationOffsetEuler; } }
		public int Layer { get; private set; }
        public InteractiveObject.Kind ItemKind { get; private set; }

		// set back layer and reset state
        public void Restore()
        {
			// Only the root's own layer was recorded, so that one value is set on the root and
			// then passed to ChangeLayersRecursively.
			GameObject.layer = Layer;
			GameObject.transform.ChangeLayersRecursively(Layer);
        }
    }



    private void Awake()
	{
		Instance = this;
	}

	private void Start ()
	{
		// Cached once and kept disabled until Inspect turns it on.
		camera = GetComponent<Camera>();
		camera.enabled = false;
	}



    public static void Inspect(AbstractCollectable target, System.Action callbackIn = null, System.Action callbackOut = null, bool putBack = true)
	{
		// Stays locked for the whole inspection. Restore unlocks it.
		Mansion.Lock(0f);

		inspectionTarget = new InspectionTarget(target);

		camera.enabled = true;
		initialSetup = camera.InheritSetup(NavigationCamera.Camera);

		// The item's largest extent plus padding on both sides.
		float bestScreenSizeInGame = target.gameObject.GetMaxExtent() + Padding * 2;
		AudioManager.PlaySound(AudioManager.MansionSound.GetForItemAction(target.ItemKind, InteractiveObject.Action.Pick));

		if (inspectionTarget.RotationOffsetEuler != Vector3.zero)
		{
			LeanTween.rotateLocal(target.gameObject, inspectionTarget.InspectionRotationEuler, TransitionTime).setEase(LeanTweenType.easeInOutCubic);
		}
		// Places the camera so that the visible height at the item is twice bestScreenSizeInGame.
		// With a size of 1.5 and a 60° FOV, tan 30° ≈ 0.577, the distance is ≈ 2.6 and the
		// viewport height is 3.
		float calculatedZ = target.transform.position.z - bestScreenSizeInGame / Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
		float distZ = Mathf.Abs(target.transform.position.z - calculatedZ);
		float viewportHeight = 2 * distZ * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);

		Vector3 leftOffset = Vector3.zero;
		if (target is CollectablePlaceholder) // special pos for a billboard nearby
		{
			// Shifts the camera by 0.3 of a section width, scaled to this viewport. With a 3-unit
			// viewport and a 16×9 section, that is 0.3·16·3/9 = 1.6.
			leftOffset = Vector3.right * 0.3f * Mansion.RoomSectionSize.x * viewportHeight / Mansion.RoomSectionSize.y;
		}

		LeanTween.moveLocal(camera.gameObject, new Vector3(target.transform.position.x + leftOffset.x, target.transform.position.y, calculatedZ), TransitionTime)
			.setEase(LeanTweenType.easeInOutCubic)
			.setOnComplete(() => {
				// The spin starts only after the camera arrives. It runs until a window's close
				// callback calls StopAllCoroutines.
				Instance.StartCoroutine(Showcase());

				if (target is Collectable)
				{
					var collectable = target as Collectable;
					StorySlateMenuWindow.Show(CollectableHelper.Repository[target.Key].HeadlineFormatted, () => {
						target.gameObject.SetActive(false);

						// coroutine for closing and reveal
						Observable.FromCoroutine(_ => CloseAndRevealCollectable(_, collectable))
							.Subscribe(_ => {
								// After the reveal finishes, a collected count of 1 plays the
								// intro sequence, which hides the modal when it ends. Any other
								// count hides the modal directly.
								if (SaveManager.GameState.MansionState.CollectedCount == 1)
								{
									StoryManager.TellSequence(new LuxSequenceDescriptor("intro_collectables", MenuWindow<GenericModalMenuWindow>.Hide));
								}
								else
								{
									MenuWindow<GenericModalMenuWindow>.Hide();
								}

							})
							.AddTo(Instance);
					});

					GenericModalMenuWindow.Show(() => {
						// Stops Showcase, along with any other coroutine running on this
						// component.
						Instance.StopAllCoroutines();

						if (callbackOut != null)
						{
							callbackOut();
						}

						Restore();
					}, false);
				}
				else if (target is CollectablePlaceholder)
				{
					CollectableData entry = CollectableHelper.Repository[target.Key];

					ItemDetailsMenuWindow.Show(entry.Name, entry.Description, () => {
						Instance.StopAllCoroutines();
						PutBack(callbackOut);
					});
				}

				// Runs when the camera has arrived and the window is shown, not when Inspect is
				// called.
				if (callbackIn != null)
				{
					callbackIn();
				}
			});
	}

    static void PutBack(System.Action callbackOut)
	{
        // The camera and the item tween back together for the same TransitionTime. The callbacks
        // hang on the camera rotation tween, which ends with them.
        LeanTween.move(camera.gameObject, initialSetup.Position, TransitionTime).setEase(LeanTweenType.easeInOutCubic); // immediately, to save time
        LeanTween.rotate(inspectionTarget.GameObject, inspectionTarget.DefaultRotationEuler, TransitionTime).setEase(LeanTweenType.easeInOutCubic);

		LeanTween.rotate(camera.gameObject, initialSetup.RotationEulerAngles, TransitionTime)
			.setEase(LeanTweenType.easeInOutCubic)
            .setOnComplete(() => {
                if (callbackOut != null)
                {
                    callbackOut();
                }

                OnPutBack();
                Restore();
            });
	}

    private static void OnPutBack()
    {
        AudioManager.PlaySound(AudioManager.MansionSound.GetForItemAction(inspectionTarget.ItemKind, InteractiveObject.Action.Drop));
    }

    static void Restore()
    {
        // Must come last, because it sets inspectionTarget to null. It passes 1f to
        // Mansion.Unlock, where Inspect passed 0f to Lock.
        inspectionTarget.Restore();
        inspectionTarget = null;

        Mansion.Unlock(1f);
	}

	static System.Collections.IEnumerator Showcase()
	{
		while (true)
		{
			// Turns 0.2° per frame, so the speed depends on the frame rate: about 12° per second
			// at 60 fps.
			inspectionTarget.GameObject.transform.localEulerAngles += Vector3.up * 0.2f;
			yield return null;
		}
	}

	// workflow function
	static System.Collections.IEnumerator CloseAndRevealCollectable(UniRx.CancellationToken _, Collectable collectable)
	{
		// make last view
		yield return NavigationController.Instance.FocusTarget(collectable.Placeholder.transform.position, () => {
			// Marking the item as collected, saving it and playing both sounds all happen in the
			// callback given to FocusTarget, not after the yield.
			collectable.IsCollected = true;

			// Update save value
			SaveManager.GameState.MansionState.Collect(collectable);
			AudioManager.PlaySound(AudioManager.MansionSound.Unlock);

			OnPutBack();
		}, zoomArea: Mansion.RoomSectionSize.y * 0.5f * Vector2.one);
	}
}
