/*
 * Runs the slideshow scene. Awake builds two slide objects that take turns, showing the first
 * texture at once, and Begin waits for a delay and then tells the "slideshow" story sequence.
 * After each node, NavigateToNext loads the next texture into the other slide, places it outside
 * the camera view, tweens the camera to it while the background texture scrolls in step, then
 * hides the previous slide. A "close_curtain" action instead waits for the scene transition. The
 * texture and template indices are shared state, advanced only by reading NextTexture and
 * NextTemplateIndex.
 */
using System.Collections;
using UnityEngine;

public class SlideShowController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to 0.1 in front of the background on z, so slides draw over it.
    /// </summary>
    private static float slideDepth;

    public Texture2D[] SlideTextures;    
    public MeshRenderer Background;

    public Slide SlidePrefab;
    public SlideShowCamera Camera;

    public static SlideShowController Instance { get; private set; }

    private Texture2D NextTexture
    {
        get
        {
            // Each read advances the index; after the last texture it returns null.
            return curImageIndex >= SlideTextures.Length ? null : SlideTextures[curImageIndex++];
        }
    }

    private int NextTemplateIndex
    {
        get
        {
            // With two templates the index cycles 1, 0, 1, ...; starting from 0, the first read
            // gives 1.
            if(++curTemplateIndex >= slideTemplates.Length)
            {
                curTemplateIndex = 0;
            }
            return curTemplateIndex;
        }
    }

    private Slide[] slideTemplates;
    private int curImageIndex;
    private int curTemplateIndex;

    public IEnumerator Begin(float delay = 0)
    {
        yield return Run(delay);
    }

    private void Awake()
    {
        Instance = this;

        Background.gameObject.transform.localScale = SlideShowCamera.ViewportDims.Z(1);
        slideDepth = Background.transform.localPosition.z - 0.1f;

        // build templates
        slideTemplates = new Slide[2];
        for(int i = 0; i < slideTemplates.Length; i++)
        {
            Slide template = Instantiate(SlidePrefab);
            template.gameObject.SetActive(false);
            template.transform.SetParent(transform, false);
            template.transform.localPosition = new Vector3(0, 0, slideDepth);
            slideTemplates[i] = template;
        }

        Slide first = slideTemplates[NextTemplateIndex];
        first.Initialize(NextTexture);
        first.gameObject.SetActive(true);
    }

    private void Start()
    {
        UpdateBackgroundTextureOffset(Camera.transform.localPosition);
    }

    private IEnumerator Run(float delay)
    {
        yield return new WaitForSeconds(delay);

        yield return StoryManager.TellSequenceAsRoutine(
            new SequenceDescriptor("slideshow", NavigateToNext));
    }

    private IEnumerator NavigateToNext(string nodeAction)
    {
        switch(nodeAction)
        {
            case "close_curtain":
                yield return new WaitForSeconds(SceneTransition.Instance.TransitionIn());
            break;
            default:
                Texture2D texture = NextTexture;
                // Once the textures run out, the node ends and the camera stays on the last slide.
                if(texture == null) yield break;

                // Captured before NextTemplateIndex advances, so it names the slide currently on
                // screen.
                int prevTemplateIndex = curTemplateIndex;
                int templateIndex = NextTemplateIndex;

                slideTemplates[templateIndex].Initialize(texture);

                // The destination is chosen relative to the previous slide's position, using the
                // new slide's scale.
                Vector2 dest = Camera.GetRandomPlaceOutsideViewport(slideTemplates[templateIndex].transform.localScale, slideTemplates[prevTemplateIndex].transform.localPosition);

                slideTemplates[templateIndex].transform.localPosition = new Vector3(dest.x, dest.y, slideDepth);
                slideTemplates[templateIndex].gameObject.SetActive(true);

                // Travel time grows with the distance from the previous slide: 1 s plus 0.1 s per unit,
                // so 20 units takes 3 s.
                float transitionTime = 1f + (dest - (Vector2)slideTemplates[prevTemplateIndex].transform.localPosition).magnitude * 0.1f;

                LeanTween.moveLocal(Camera.gameObject, (Vector3)dest + SlideShowCamera.FocusOffset, transitionTime).setEase(LeanTweenType.easeInOutQuart)
                .setOnUpdate((Vector3 value) => UpdateBackgroundTextureOffset(value));

                // Touch input and the story slate stay off during the move; touch returns after
                // the same duration the tween uses.
                TouchController.Instance.enabled = false;
                MenuWindow<StorySlateMenuWindow>.Hide(); 

                yield return new WaitForSeconds(transitionTime);

                TouchController.Instance.enabled = true;
                
                // The previous slide stays visible until the camera has moved away from it.
                slideTemplates[prevTemplateIndex].gameObject.SetActive(false);
            break;
        }
    }
    
    private void UpdateBackgroundTextureOffset(Vector3 value)
    {
        // Converts the camera position into a texture offset: each world unit times the texture
        // repeat per unit of background scale, so a repeat of 2 over a width of 20 shifts 0.1 per
        // unit.
        value.Scale(new Vector3(Background.material.mainTextureScale.x / Background.transform.localScale.x, Background.material.mainTextureScale.y / Background.transform.localScale.y));

        Background.material.mainTextureOffset = value;
    }
}
