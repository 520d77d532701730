/*
 * Turns screen taps into game actions by raycasting against the interaction layer and dispatching
 * on the hit object's tag. Artworks open the artwork menu unless unplayable or locked. The artwork
 * keyed "dre_10" is gated on the monster fight. Collectables, interactive objects and monster
 * shadows get their own tap handlers. Enabled controls the TapEvent subscription, and it starts
 * off until enabled elsewhere.
 */
using UniRx;


using UnityEngine;

public class InteractionController : MonoBehaviour
{
    public static InteractionController Instance;

	public LayerMask InteractionLayer;

    public bool Enabled
    {
        get { return this.enabled; }
        set
        {
            // Unsubscribing first keeps repeated true assignments from adding the handler twice.
            TouchController.TapEvent -= NewTouchController_TapEvent;
            if (value)
                TouchController.TapEvent += NewTouchController_TapEvent;

            this.enabled = value;
        }
    }


    private void Awake()
    {
        Instance = this;
        // Taps are ignored until something sets Enabled to true, for example after the
        // "intro_frame" sequence in PlotManager.
        Enabled = false;
    }

    private void OnDestroy()
    {
        TouchController.TapEvent -= NewTouchController_TapEvent;
    }


    private void NewTouchController_TapEvent(Vector2 screenCoords)
    {
        Ray r = NavigationCamera.ScreenPointToRay(screenCoords);

        RaycastHit hit;
        // Only objects on the interaction layer are hit, at any distance.
        if (!Physics.Raycast(r, out hit, Mathf.Infinity, InteractionLayer.value))
            return;

        // A hit with any other tag does nothing.
        switch (hit.transform.tag)
        {
            case "UserArtwork":
                UserArtwork userArtwork = hit.transform.GetComponent<UserArtwork>();
                if (!userArtwork.IsPlayable || userArtwork.IsLocked)
                    return;

                ArtworkMenuWindow.Show(userArtwork);
                break;

            case "Artwork":
                Artwork artwork = hit.transform.GetComponent<Artwork>();
                if (!artwork.IsPlayable || artwork.IsLocked)
                    return;

                switch (artwork.Key)
                {
                    // Before the monster is defeated, this artwork either starts the monster intro
                    // or, with the monster present, notifies it and opens the menu in its special
                    // mode; afterwards it behaves like any other artwork.
                    case "dre_10":
                        if (!SaveManager.MansionState.WasMonsterDefeated)
                        {
                            if (!Monster.IsOnStage)
                                StoryManager.TellEpisode(typeof(MonsterIntroEpisode));
                            else
                            {
                                Monster.Instance.OnPuzzleAccessed();
                                ArtworkMenuWindow.Show(artwork, true);
                            }
                        }
                        else
                            goto default;
                        break;

                    default:
                        ArtworkMenuWindow.Show(artwork);
                        break;
                }
                break;

            case "Collectable":
                AbstractCollectable collectable = hit.transform.GetComponent<AbstractCollectable>();
                collectable.OnTapped();
                break;

            case "InteractiveObject":
                InteractiveObject interactive = hit.transform.GetComponent<InteractiveObject>();
                interactive.OnTapped();
                break;

            case "MonsterShadow":
                MonsterShadow shadow = hit.transform.GetComponent<MonsterShadow>();
                shadow.Leave();
                break;
        }
    }
}
