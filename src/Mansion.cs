/*
 * Scene root for the mansion. Awake registers the singleton, indexes the serialized rooms by theme
 * and sizes the viewport from the screen aspect. Start runs only in play mode: it locks input,
 * waits for the welcome window to close and subscribes to room-access events. It then plays the
 * first-entry door sequence, hands off to the plot for dre_10, or simply unlocks. Lock and Unlock
 * switch navigation, interaction and the gameplay menu together, optionally after a delay.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode, RequireComponent(typeof(MansionAmbience))]
public class Mansion : MonoBehaviour {

    public static Mansion Instance { get; private set; }
    public static Dictionary<Theme, Room> Rooms { get; private set; }
    public static Room CurRoom { get; private set; }

    public static Vector3 RoomSectionSize = new Vector3(16, 12, 4);
    /// <summary>
    /// Reciprocal size, (1/16, 1/12, 1/4), for multiplying instead of dividing.
    /// </summary>
    public static Vector3 RoomSectionSizeInverted = new Vector3(1 / RoomSectionSize.x, 1 / RoomSectionSize.y, 1 / RoomSectionSize.z);
    /// <summary>
    /// Converting a Vector2 to a Vector3 leaves z at 0, so this is (16, 12, 0); the two fields
    /// below likewise have z = 0.
    /// </summary>
    public static Vector3 RoomSectionSizeXY = new Vector2(RoomSectionSize.x, RoomSectionSize.y);

    public static Vector3 RoomSectionDiagonalMagnitude = new Vector2(
        Utils.HypotenuseLength(RoomSectionSize.y, RoomSectionSize.z),
        Utils.HypotenuseLength(RoomSectionSize.x, RoomSectionSize.y));

    /// <summary>
    /// Each angle is the atan of a diagonal over the depth of 4, converted to degrees.
    /// </summary>
    public static Vector3 RoomSectionProjectionAngle = new Vector2(
        Mathf.Atan(RoomSectionDiagonalMagnitude.x / RoomSectionSize.z),
        Mathf.Atan(RoomSectionDiagonalMagnitude.y / RoomSectionSize.z)) * Mathf.Rad2Deg;

    /// <summary>
    /// 4/3 matches 16/12; the ZX and ZY ratios are 4/16 and 4/12.
    /// </summary>
    public static float RoomSectionAspect = 4 / 3f, RoomSectionAspectZX = 1 / 4f, RoomSectionAspectZY = 1 / 3f;

    public static float DivThickness = 1;

    public static float
        RoomSectionAspectDivY = DivThickness / 15f, RoomSectionAspectDivX = DivThickness / 20f;

    public static Vector2 ViewportSize;
    public static float ViewportAspect;

    /// <summary>
    /// Requires CurRoom, which is set only when a room is accessed. Returns null when the following
    /// theme has no room.
    /// </summary>
    public static Room FollowingRoom {
        get {
            Room followingRoom;
            Rooms.TryGetValue(CurRoom.FollowingTheme, out followingRoom);
            return followingRoom;
        }
    }

    public static bool Enabled {
        get {
            return Instance.enabled;
        }
        // Activates the object and the component together. Enabling also restores the ambient
        // lighting captured in MansionAmbience.Awake.
        set {
            Instance.gameObject.SetActive(value);
            Instance.enabled = value;
            if (value) {
                Instance.ambience.ResetAmbientLighting();
            }
        }
    }

    public WorldCanvas WorldCanvas;
    public Door MainDoor;
    public Material[] GlobalDynamicMaterials;
    public Transform RoomsContainer;

    public static bool Locked { get; private set; }

    [SerializeField]
    private Room[] rooms;

    private MansionAmbience ambience;

    public float Completion { 
        get {
            // The sum of every room's ArtCompletion is divided by the count of rooms with playable
            // artworks; for example, 0.5 + 1 over 2 such rooms gives 0.75.
            return rooms.Sum(r => r.ArtCompletion) / rooms.Count(r => r.HasPlayableArtworks);
        }
    }

    public int TotalStars {
        get {
            return rooms.Sum(r => r.TotalStars);
        }
    }

	public int EarnedStars {
        get {
            return rooms.Sum(r => r.EarnedStars);
        }
    }

    private void Awake() {
        Instance = this;

        ambience = GetComponent<MansionAmbience>();

        ViewportAspect = (float) Screen.width / Screen.height;
        // The height is fixed to the section height of 12 and the width follows the screen:
        // 1920×1080 gives an aspect of about 1.78 and a width of about 21.33.
        ViewportSize = new Vector2(RoomSectionSize.y * ViewportAspect, RoomSectionSize.y);

        Rooms = new Dictionary<Theme, Room>();

        foreach (var room in rooms) {
            // Dictionary.Add throws if two rooms share a theme.
            Rooms.Add(room.Theme, room);
        }
    }

    private IEnumerator Start() {
        // The component also runs in edit mode; the game flow starts only while playing.
        if (!Application.isPlaying) { 
            yield break; 
        }

        // Input stays locked until one of the branches below unlocks it; the dre_10 branch leaves
        // it locked here.
        Lock();

        // Polls once per frame until the welcome window is gone.
        while (MenuWindow<WelcomeMenuWindow>.Visible) {
            yield return null;
        }

        NavigationController.RoomAccessedFirstTimeEvent += NavigationController_RoomAccessedFirstTimeEvent;
        NavigationController.RoomAccessedEvent += NavigationController_RoomAccessedEvent;

        if (!SaveManager.GameState.GetRoomState(Theme.Darkroom).HasBeenAccessed) {
            // First visit: the main door starts open, stays open for a second, then animates shut,
            // and the wait equals the length of the close tween.
            MainDoor.Open();
            yield return new WaitForSeconds(1f);
            yield return new WaitForSeconds(MainDoor.Close(animate: true));

            if (!Darkroom.Instance.State.HasBeenAccessed) {
                GestureHintsMenuWindow.Show(GestureHint.Type.Drag);
            }

            Unlock();
        }
        else if (SaveManager.MansionState.WasMonsterDefeated && !SaveManager.GameState.GetArtworkState("dre_10").WasNarrated) {
            Singleton<PlotManager>.Instance.Return("dre_10");
        }
        else {
            Unlock();
        }
    }

    private void OnDestroy() {
        // Unsubscribing from the static events stops a destroyed mansion from being called.
        NavigationController.RoomAccessedFirstTimeEvent -= NavigationController_RoomAccessedFirstTimeEvent;
        NavigationController.RoomAccessedEvent -= NavigationController_RoomAccessedEvent;
    }

    private void NavigationController_RoomAccessedFirstTimeEvent(Theme theme) {
        Rooms[theme].OnAccessedFirstTime();
    }

    private void NavigationController_RoomAccessedEvent(Theme theme) {
        // CurRoom is updated after OnAccessed, so during that call it still refers to the previous
        // room.
        Rooms[theme].OnAccessed();
        CurRoom = Rooms[theme];
    }

    public static void Lock(float delay = 0) {
        Lock(true, delay);
    }

    public static void Unlock(float delay = 0) {
        Lock(false, delay);
    }

    public static void OnLuxFreed() {
        AccessManager.UnlockAccess(NavigationAccessKey.DarkroomSecondFloor, true);
        Lobby.Instance.LockArt(false);
    }

    private static void Lock(bool value, float delay = 0) {
        // A positive delay reschedules the whole call with no delay, so nothing changes until the
        // delay has passed.
        if (delay > 0) {
            LeanTween.delayedCall(delay, () => { Lock(value); });
            return;
        }

        NavigationController.Instance.Enabled = !value;
        InteractionController.Instance.Enabled = !value;

        if (value) {
            MansionGameplayMenuWindow.Hide();
        }
        else {
            // Unlocking shows the gameplay menu only once the Darkroom has been accessed.
            if (SaveManager.GameState.GetRoomState(Theme.Darkroom).HasBeenAccessed) {
                MansionGameplayMenuWindow.Show();
            }
        }

        // Locked reflects the last state applied, not one still pending from a delayed call.
        Locked = value;
    }
}
