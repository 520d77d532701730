/*
 * Plays the closing episode: it stops the Dreams theme, focuses the camera on artwork "dre_10",
 * starts the ending music, waits for the monster to leave, then runs the "ending" story sequence
 * told by Flux. Node actions in that sequence can swap the teller between Flux and Lux, save that
 * Flux was introduced and play a slideshow memory, or clear the teller. When the sequence ends,
 * the mansion is locked and the ending credits are shown.
 */
using System.Collections;
using UnityEngine;

public class EndingEpisode : Episode 
{
    /// <summary>
    /// Flux appears at viewport (0.5, 0.45), sad, with forced facing -1, and the monster implosion
    /// runs as Flux starts coming out; the field is static because that static callback reads its
    /// appearance height.
    /// </summary>
    private static TellerOptions fluxTellerOptions = new TellerOptions(new Vector2(0.5f, 0.45f), new Vector2(0.25f, 0.5f), 0f, CharacterMood.Sad, -1, OnFluxStartsComingOut);

    private SequenceDescriptor endingSequenceDescr;

    protected override IEnumerator Tell()
    {
        // stop regular Dreams theme
        AudioManager.StopTrack(Theme.Dreams);

        NavigationController.Instance.FocusTarget(Dreams.Instance.Artworks["dre_10"].transform.position);

        AudioManager.PlayTrack("music/ending");

        yield return Monster.Instance.LeaveAsRoutine();
        yield return StoryManager.TellSequenceAsRoutine(endingSequenceDescr);
    }

    protected override void Awake()
    {
        base.Awake();

        // Built in Awake so that Tell and the node callback share one descriptor whose Teller the
        // callback can change mid-sequence.
        endingSequenceDescr = new SequenceDescriptor("ending", Flux.Instance, fluxTellerOptions, OnEndingNodeCompleted, OnEndingCompleted);
    }

    private static IEnumerator OnFluxStartsComingOut()
    {
        // The implosion is offset below centre to match Flux's appearance height: with y at 0.45,
        // the offset is 0.05 of the viewport height, pointing down.
        yield return Monster.Instance.MonsterSystem.Implode(Vector3.down * Mansion.ViewportSize.y * (0.5f - fluxTellerOptions.AppearanceVPCoords.y), 0f);
    }

    private IEnumerator OnEndingNodeCompleted(string action)
    {
        switch(action)
        {
            case "swap_teller":
                // Lux comes out only when not already on stage, after the camera focus shifts left
                // by a quarter viewport.
                if(!Lux.Instance.IsOnStage)
                {
                    // hide a bit Flux to improve camera framing
                    yield return NavigationController.Instance.OffsetFocus(Vector2.left * Mansion.ViewportSize.x * 0.25f);
                    yield return Lux.Instance.ComeOutAsRoutine(new TellerOptions(new Vector2(0.25f, 0.45f), new Vector2(0.75f, 0.5f), 0f, CharacterMood.Neutral));
                }

                // SequenceRoutine reads descriptor.Teller again for each node, so the next node is
                // spoken by the other character.
                endingSequenceDescr.Teller = endingSequenceDescr.Teller.Name == "Flux" ? Lux.Instance as IStoryteller : Flux.Instance;
            break;
            case "start_slideshow":      
                MenuWindow<StorySlateMenuWindow>.Hide();

                // The flag is saved before TellMemory switches scenes.
                SaveManager.MansionState.WasFluxIntroduced = true;
                SaveManager.Save();

                yield return StoryManager.TellMemory(() =>
                {
                    Lux.Instance.FaceToward(0, 0);
                    Flux.Instance.FaceToward(0, 0);

                    NavigationCamera.Position = Dreams.Instance.Artworks["dre_10"].transform.position;
                    Lux.Instance.ViewportPos = new Vector2(0.25f, 0.45f);
                    Flux.Instance.ViewportPos = new Vector2(0.75f, 0.45f);
                });
            break;
            case "end":
                // A null teller makes SequenceRoutine skip the teller's LeaveAsRoutine after the
                // last node.
                endingSequenceDescr.Teller = null;
            break;
        }
    }

    private void OnEndingCompleted()
    {
        Mansion.Lock(0f);
        CreditsMenuWindow.Show(CreditsMenuWindow.CreditsMode.Ending);
    }
}
