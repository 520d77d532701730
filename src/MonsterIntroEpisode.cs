/*
 * Introduces the monster: it focuses the camera on artwork "dre_10", switches from the Dreams
 * theme to the monster music with a shake sound and a camera shake, brings the monster out between
 * half-second pauses, then opens that artwork's menu window.
 */
using System.Collections;
using UnityEngine;

public class MonsterIntroEpisode : Episode 
{
    private Artwork containerArtwork;

    protected override IEnumerator Tell()
    {
        yield return NavigationController.Instance.FocusTarget(containerArtwork.transform.position);
        
        AudioManager.StopTrack(Theme.Dreams);
        AudioManager.PlayTrack("music/monster");
        AudioManager.PlaySound("museum/monster_shake");

        // shock effect
        NavigationCamera.Instance.Shake(2f, CameraShakingMode.Position, 0.7f, 1f);

        yield return new WaitForSeconds(0.5f);
        yield return Monster.Instance.ComeOutAsRoutine();
        yield return new WaitForSeconds(0.5f);
        ArtworkMenuWindow.Show(containerArtwork);
    }

    protected override void Awake()
    {
        base.Awake();

        // Resolved in Awake, so Dreams.Instance must exist when the episode component is added.
        containerArtwork = Dreams.Instance.Artworks["dre_10"];
    }
}
