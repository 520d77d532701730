// Stands in for the game's Unity Slideshow scene, which is not part of the sources: the slideshow
// controller with its camera, background, slide prefab and blank slide textures, and its debugger.
using UnityEngine;

public static partial class Scenes
{
    static void BuildSlideshow()
    {
        var prefabs = PrefabRoot("Slideshow");

        var slide = Obj("Slide", prefabs, typeof(MeshFilter), typeof(MeshRenderer)).AddComponent<Slide>();
        slide.MeshRenderer = slide.GetComponent<MeshRenderer>();
        slide.MeshRenderer.material = new Material(Shader.Find("Unlit/Texture")) { name = "Slide" };

        var controllerObject = Obj("SlideShow");
        var controller = controllerObject.AddComponent<SlideShowController>();
        controller.SlidePrefab = slide;
        // The first slide shows at once; the "slideshow" sequence moves on to one more for each next_slide node.
        controller.SlideTextures = new[]
        {
            Blank(96, 64, "slide_0"),
            Blank(64, 96, "slide_1"),
            Blank(80, 64, "slide_2"),
            Blank(64, 64, "slide_3"),
        };

        var background = Obj("Background", controllerObject.transform, typeof(MeshFilter), typeof(MeshRenderer));
        background.transform.localPosition = new Vector3(0f, 0f, 1f);
        controller.Background = background.GetComponent<MeshRenderer>();
        controller.Background.material = new Material(Shader.Find("Unlit/Texture")) { name = "SlideShowBackground" };
        controller.Background.material.SetTexture("_MainTex", Blank(64, 64, "slideshow_pattern"));
        controller.Background.material.mainTextureScale = new Vector2(4f, 3f);

        var cameraObject = Obj("SlideShowCamera", controllerObject.transform, typeof(Camera));
        controller.Camera = cameraObject.AddComponent<SlideShowCamera>();

        var debugger = Obj("SlideShowDebugger").AddComponent<SlideShowDebugger>();
        debugger.slideShow = controller;
        SetModuleDebuggerPrefabs(debugger, prefabs);
    }
}
