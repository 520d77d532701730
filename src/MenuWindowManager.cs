/*
 * Creates menu windows on demand from prefabs assigned to its public fields. Awake registers the
 * static instance and maps each assigned prefab's component type to that prefab. A window's Show
 * can then clone it by type and parent the clone under this object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class MenuWindowManager : MonoBehaviour
{
    public static MenuWindowManager Instance
    {
        get;
        private set;
    }

    public GenericModalMenuWindow GenericModalWindowPrefab;
    public GenericChoicePopupMenuWindow GenericChoiceWindowPrefab;
    public GenericInfoMenuWindow GenericInfoWindowPrefab;
    public StorySlateMenuWindow StorySlateWindowPrefab;

    public GestureHintsMenuWindow GestureHintsWindowPrefab;

    public ArtworkMenuWindow ArtworkWindowPrefab;

    public WelcomeMenuWindow WelcomeWindowPrefab;

    public SettingsMenuWindow SettingsWindowPrefab;

    public MansionGameplayMenuWindow MansionGameplayWindowPrefab;

    public PhotoShootingMenuWindow PhotoShootingMenuWindowPrefab;

    public DevModeMenuWindow DevModeMenuWindowPrefab;

    public CreditsMenuWindow CreditsMenuWindowPrefab;

    public PuzzleGameplayMenuWindow PuzzleGameplayMenuWindowPrefab;
    public PuzzlePauseMenuWindow PuzzlePauseMenuWindowPrefab;
    public PuzzleFailMenuWindow PuzzleFailMenuWindowPrefab;
    public PuzzleResultsMenuWindow PuzzleResultsMenuWindowPrefab;

    public ItemDetailsMenuWindow ItemDetailsMenuWindowPrefab;

    private Dictionary<Type, MonoBehaviour> typeMappings = new Dictionary<Type, MonoBehaviour>();

    void Awake()
    {
        Instance = this;

        CreateTypeMappings();
    }

    private void CreateTypeMappings()
    {
        // DeclaredOnly with Public and Instance selects the prefab fields and excludes the private
        // map.
        FieldInfo[] fields = GetType().GetFields(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);

        foreach (FieldInfo fieldInfo in fields)
        {
            MonoBehaviour element = fieldInfo.GetValue(this) as MonoBehaviour;

            // Unassigned fields are skipped; two prefabs of the same type would make Add throw.
            if (element != null)
            {
                typeMappings.Add(element.GetType(), element);
            }
        }
    }

    public void Instantiate(Type type)
    {
        // A type with no prefab throws from the dictionary lookup.
        MonoBehaviour instance = Instantiate(typeMappings[type]);
        instance.gameObject.name = type.Name;
        // Passing false keeps the prefab's local layout rather than its world position.
        instance.GetComponent<RectTransform>().SetParent(transform, false);
    }

    private static MenuWindow GetInstance(Type type)
    {
        // FlattenHierarchy lets the lookup find the public static Instance declared on the generic
        // base.
        return type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy).GetValue(null, null) as MenuWindow;
    }
}
