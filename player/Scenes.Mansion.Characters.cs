// Stands in for the Mansion scene's characters (not part of the sources): Lux and Flux, the narrators
// shown in front of the navigation camera, and the Monster over the Dreams room's artwork.
using UnityEngine;

public static partial class Scenes
{
    static void MansionCharacters(Transform parent, Dreams dreams)
    {
        // Off stage both narrators are shrunk to nothing (LuxBase.Awake keeps this scale as their stage size).
        MansionNarrator<Lux>(parent, "Lux", new Vector3(24, 18, 0));
        MansionNarrator<Flux>(parent, "Flux", new Vector3(24, 18, 0));

        // The Monster comes out over dre_10 (x 104, y 55).
        var monsterGo = Obj("Monster", dreams.transform);
        monsterGo.transform.localPosition = new Vector3(104, 55, 3f);
        var monster = monsterGo.AddComponent<Monster>();

        var imageGo = Obj("MonsterImage", monsterGo.transform);
        imageGo.transform.localScale = new Vector3(8, 6, 1);
        var image = imageGo.AddComponent<MeshRenderer>();
        image.sharedMaterial = MansionMaterial("MonsterImage", new RenderTexture(256, 192, 16));
        monster.Image = imageGo.AddComponent<MonsterImage>();

        var systemGo = Obj("MonsterSystem", monsterGo.transform);
        var particles = systemGo.AddComponent<ParticleSystem>();
        monster.MonsterSystem = systemGo.AddComponent<MonsterSystem>();
        monster.MonsterSystem.particleSystem = particles;

        var mouthGo = Obj("MonsterMouth", monsterGo.transform);
        mouthGo.transform.localPosition = new Vector3(0, -1.5f, -0.1f);
        mouthGo.AddComponent<SpriteRenderer>();
        mouthGo.AddComponent<Animator>();
        monster.Mouth = mouthGo.AddComponent<MonsterMouth>();
        monster.Mouth.GruntSequence = new[] { BlankSprite("grunt_0"), BlankSprite("grunt_1"), BlankSprite("grunt_2") };
    }

    static T MansionNarrator<T>(Transform parent, string name, Vector3 pos) where T : LuxBase
    {
        var go = Obj(name, parent);
        go.transform.localPosition = pos;
        go.transform.localScale = Vector3.one * 1.5f;
        go.AddComponent<MeshRenderer>().sharedMaterial = MansionMaterial(name);
        return go.AddComponent<T>();
    }

    // The prefabs the mansion's debugger instantiates when the scene runs alone (the menus and the audio
    // from the Game scene's builders; the inspection camera for the collectables).
    static void MansionDebuggerPrefabs(MansionDebugger debugger)
    {
        SetModuleDebuggerPrefabs(debugger, mansionPrefabs);
        debugger.cameraPrefab.AddComponent<InspectionCamera>();
    }
}
