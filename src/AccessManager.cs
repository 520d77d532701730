/*
 * Tracks which edges of the mansion's navigation map are locked, keyed by NavigationAccessKey
 * flags. Initialize must run before Start: it stores the edge map and builds one predicate per key
 * from save and room progress. Start then unlocks every key whose predicate holds and gives each
 * room its access key. Locking and unlocking both go through one private method that sets the
 * edge's IsLocked, opens or closes the matching AccessSetup doors and raises
 * AccessStateChangedEvent. UnlockAccessRoutine unlocks several flags at once, optionally after the
 * camera focuses on the first one's setup.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

using System.Collections;

/// <summary>
/// Pairs one access key with the doors that swing when its lock state changes and the point the
/// camera focuses on when it is unlocked through the routine.
/// </summary>
[Serializable]
public class AccessSetup {

    public NavigationAccessKey AccessKey;
    public List<Door> Doors;

    public Transform FocusTarget;

    /// <summary>
    /// True opens every listed door and false closes them; animate chooses between a tween and an
    /// instant pose.
    /// </summary>
    public void OpenDoors(bool value, bool animate) {
        foreach (var door in Doors) {
            door.Open(value, animate);
        }
    }
}

public class AccessManager : MonoBehaviour {

    public List<AccessSetup> AccessPropSets;

    /// <summary>
    /// Raised with the single key after a lock or unlock has been applied; it is not raised for an
    /// unknown key or before Initialize.
    /// </summary>
    public static event Action<NavigationAccessKey> AccessStateChangedEvent;

    public static AccessManager Instance { get; private set; }

    /// <summary>
    /// Both dictionaries are static and are filled only by Initialize, so Start throws if it runs
    /// before Initialize.
    /// </summary>
    private static Dictionary<NavigationAccessKey, NavigationEdge> accesses;
    private static Dictionary<NavigationAccessKey, AccessPredicate> accessPredicates;

    private void Awake() {
        Instance = this;
    }

    private void Start() {
        foreach (var predicate in accessPredicates) {
            if (predicate.Value.Invoke()) {
                UnlockAccess(predicate.Key);
            }
        }

        // Keys are flag sets. Hair, for example, gets SummerExit | HairEntrance, which joins the
        // previous room's exit with its own entrance.
        Darkroom.Instance.AccessKey = NavigationAccessKey.DarkroomEntrance;

        Adventure.Instance.AccessKey = NavigationAccessKey.DarkroomEntrance | NavigationAccessKey.DarkroomSecondFloor | NavigationAccessKey.AdventureEntrance;
		Summer.Instance.AccessKey = NavigationAccessKey.SummerEntrance;
		Hair.Instance.AccessKey = NavigationAccessKey.SummerExit | NavigationAccessKey.HairEntrance;
		Solitude.Instance.AccessKey = NavigationAccessKey.SolitudeEntrance;
		Winter.Instance.AccessKey = NavigationAccessKey.SolitudeExit | NavigationAccessKey.WinterEntrance;
		Dreams.Instance.AccessKey = NavigationAccessKey.DreamsEntrance;
	}

    public static void Initialize(Dictionary<NavigationAccessKey, NavigationEdge> mapAccesses) {
        accesses = mapAccesses;

        // Each predicate is checked once in Start to decide whether its key begins unlocked.
        // DarkroomEntrance is always open, DarkroomSecondFloor waits for Lux to be freed, and the
        // other eight depend on the previous room having been passed.
        accessPredicates = new Dictionary<NavigationAccessKey, AccessPredicate> {
            { NavigationAccessKey.DarkroomEntrance, () => true },
            { NavigationAccessKey.DarkroomSecondFloor, () => SaveManager.MansionState.WasLuxFreed },
            { NavigationAccessKey.AdventureEntrance, () => Darkroom.Instance.HasBeenPassed },
            { NavigationAccessKey.SummerEntrance, () => Adventure.Instance.HasBeenPassed },
            { NavigationAccessKey.SummerExit, () => Summer.Instance.HasBeenPassed },
            { NavigationAccessKey.HairEntrance, () => Summer.Instance.HasBeenPassed },
            { NavigationAccessKey.SolitudeEntrance, () => Hair.Instance.HasBeenPassed },
            { NavigationAccessKey.SolitudeExit, () => Solitude.Instance.HasBeenPassed },
            { NavigationAccessKey.WinterEntrance, () => Solitude.Instance.HasBeenPassed },
            { NavigationAccessKey.DreamsEntrance, () => Winter.Instance.HasBeenPassed }
        };
    }

    /// <summary>
    /// Splits the composite key into its single flags and unlocks each edge; a flag with no edge in
    /// the map throws. When focusing on a first edge with a listed setup, the camera moves to its
    /// target and the unlock runs in its callback, with the sound half a second later.
    /// </summary>
    public static IEnumerator UnlockAccessRoutine(NavigationAccessKey compositeKey, bool focusTarget = true) {
        var toUnlock = new List<NavigationEdge>();
        // A flag is kept when all of its bits are set in compositeKey, so SummerExit |
        // HairEntrance yields both edges. None is skipped because (x & 0) == 0 would always match.
        foreach (NavigationAccessKey key in Enum.GetValues(typeof(NavigationAccessKey))) {
            if (key != NavigationAccessKey.None && (compositeKey & key) == key) {
                toUnlock.Add(accesses[key]);
            }
        }

        if (toUnlock.Count == 0) {
            Debug.LogWarningFormat("[AccessManager] No Accesses found for composite-key: {0}", compositeKey);
            yield break;
        }

        // Only the first edge found, in the enum's value order, decides which setup the camera
        // focuses on.
        var toFocus = toUnlock.First();
        var setup = GetSetup(toFocus.AccessKey);

        if (focusTarget && setup != null) {
            yield return NavigationController.Instance.FocusTarget(setup.FocusTarget.position, () => {
                foreach (var access in toUnlock) {
                    UnlockAccess(access.AccessKey, true);
                }
                AudioManager.PlaySound("museum/unlock", delay: 0.50f);
            });
        }
        else {
            // When there is no focus or no setup, the edges unlock immediately, with their doors
            // still animating.
            foreach (var access in toUnlock) {
                UnlockAccess(access.AccessKey, true);
            }
        }
    }

    /// <summary>
    /// The private overload takes value as the new IsLocked state, so an unlock passes false and a
    /// lock passes true.
    /// </summary>
    public static void UnlockAccess(NavigationAccessKey accessKey, bool animate = false) {
        LockAccess(accessKey, false, animate);
    }

    public static void LockAccess(NavigationAccessKey accessKey, bool animate = false) {
        LockAccess(accessKey, true, animate);
    }

    public delegate bool AccessPredicate();

    private static void LockAccess(NavigationAccessKey accessKey, bool value, bool animate) {
        // A call made before Initialize only logs a warning and changes nothing.
        if (accesses == null) {
            Debug.LogWarning("[AccessManager] Accesses have not been initialized");
            return;
        }

        if (!accesses.ContainsKey(accessKey)) {
            Debug.LogWarningFormat("[AccessManager] Theres no Access with key '{0}'", accessKey);
            return;
        }

        accesses[accessKey].IsLocked = value;

        var setup = GetSetup(accessKey);
        // The doors mirror the lock state: a locked edge closes its setup's doors and an unlocked
        // edge opens them.
        if (setup != null) {
            setup.OpenDoors(!value, animate);
        }

        if (AccessStateChangedEvent != null) {
            AccessStateChangedEvent(accessKey);
        }
    }

    private static AccessSetup GetSetup(NavigationAccessKey key) {
        // Needs Instance, which is set in Awake. Returns the first setup listing the key, or null
        // when none does.
        return Instance.AccessPropSets.Find(s => s.AccessKey == key);
    }
}
