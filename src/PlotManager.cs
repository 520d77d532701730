/*
 * Runs plot beats around triggers. Yield starts a beat for a trigger, locks the mansion and
 * remembers the trigger. Return later plays the follow-up for that trigger's key and unlocks when
 * it is done. Most follow-ups are narration sequences chained with camera moves, and artwork
 * narrations play once by setting WasNarrated.
 */
using UnityEngine;

public class PlotManager : Singleton<PlotManager>
{
    private IPlotTrigger source;

    public void Yield(AbstractCollectable trigger)
    {
        switch (trigger.Key)
        {
            case "enlarger":
                // The camera pans to the trigger's x while keeping its height, then enters the
                // plotted exposure puzzle.
                NavigationController.Instance.FocusTarget(new Vector2(trigger.transform.position.x, NavigationCamera.Camera.transform.position.y),
                    () => Game.Instance.EnterPuzzle(5, 5, 0, 0, PuzzlePhase.Exposure, PuzzleMode.Plotted), Vector2.one * Mansion.RoomSectionSize.y * 0.5f);
                break;
        }

        // The mansion is locked for any key, even one with no case above.
        Mansion.Lock();

        source = trigger;
    }

    public void Return()
    {
        // With no remembered trigger there is no beat to finish, so the mansion is just unlocked.
        if (source == null)
        {
            Mansion.Unlock();
            return;
        }

        Return(source.PlotKey);
    }

    public void Return(string plotKey)
    {
        switch (plotKey)
        {
            case "enlarger":
                // Zooms out, plays "lux_freed", moves to the second darkroom section and plays
                // "intro_frame"; only then is tap interaction switched on.
                NavigationCamera.ZoomOutToDefault(true);
                StoryManager.TellSequence(new LuxSequenceDescriptor("lux_freed", () =>
                {
                    NavigationController.Instance.FocusTarget(Darkroom.Instance.Sections[1].Center, () =>
                    {
                        StoryManager.TellSequence(new LuxSequenceDescriptor("intro_frame", new TellerOptions(new Vector2(0.75f, 0.5f)), null, () =>
                        {
                            InteractionController.Instance.Enabled = true;
						}));
					});
                }));
                break;

            case "dar_0":
                // The first photo is narrated only before the adventure room has been accessed;
                // then the camera moves to artwork "adv_0", the safe light goes off and the
                // mansion unlocks.
                if (!Adventure.Instance.State.HasBeenAccessed)
                {
                    StoryManager.TellSequence(new LuxSequenceDescriptor("first_photo_made", new TellerOptions(new Vector2(0.25f, 0.5f)), null, () =>
                    {
                        NavigationController.Instance.FocusTarget(Mansion.Rooms[Theme.Adventure].Artworks["adv_0"].transform.position, () =>
                        {
                            Darkroom.Instance.UseSafeLight = false;
                            Mansion.Unlock();
                        });
                    }));
                    break;
                }
                else
                    goto default;

            case "dre_10":
                // Narrated once: WasNarrated is set in the sequence callback, and later returns
                // fall through to the default case.
                if (!SaveManager.GameState.GetArtworkState(plotKey).WasNarrated)
                {
                    NavigationController.Instance.FocusTarget(Dreams.Instance.Artworks[plotKey].transform.position, () =>
                    {
                        StoryManager.TellSequence(new SequenceDescriptor((Mansion.Instance.Completion > 0.95f ? "closing_lines_full" : "closing_lines_full"), Flux.Instance, new TellerOptions(new Vector2(0.75f, 0.5f)), null,
                                                                           () =>
                                                                           {
                                                                               SaveManager.GameState.GetArtworkState(plotKey).WasNarrated = true;
                                                                               Mansion.Unlock();
                                                                           }));
                    });
                    break;
                }
                else
                    goto default;

            default:
                // Narration plays only when a sequence exists for the key, the artwork is complete
                // and it has not yet been narrated; in every other case the mansion unlocks at
                // once.
                if (StoryManager.Repository.ContainsSequence(plotKey) &&
                    SaveManager.GameState.GetArtworkState(plotKey).Completion >= 1 && !SaveManager.GameState.GetArtworkState(plotKey).WasNarrated)
                {
                    // The teller's horizontal anchor comes from Utils.ChoseRandomlyBetween on 0.25
                    // and 0.75.
                    StoryManager.TellSequence(new LuxSequenceDescriptor(plotKey, new TellerOptions(new Vector2(Utils.ChoseRandomlyBetween(0.25f, 0.75f), 0.5f)), null,
                                                                           () =>
                                                                           {
                                                                               SaveManager.GameState.GetArtworkState(plotKey).WasNarrated = true;
                                                                               Mansion.Unlock();
                                                                           }));
                }
                else
                    Mansion.Unlock();
                break;
        }
    }
}
