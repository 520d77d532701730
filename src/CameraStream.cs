using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the rear camera through a RawImage and crops snapshots to the desired aspect.
/// </summary>
[RequireComponent(typeof(RawImage))]
public class CameraStream : MonoBehaviour
{
    #region Properties

    public WebCamTexture WebCamTexture { get; private set; }
    public string DeviceName { get; private set; }
    public RawImage Viewport { get; private set; }
    public Texture2D Snapshot { get; private set; }


    public Rect ViewportRect
    {
        get { return Viewport.rectTransform.rect; }
    }

    public float DesiredAspect { get; private set; }

    public bool StreamVisible
    {
        set { Viewport.color = value ? Color.white : Color.black; }
    }

    private Rect ViewportUVRect { get; set; }

    private bool VerticallyMirrored
    {
        get { return WebCamTexture.videoVerticallyMirrored; }
    }

    #endregion Properties

    #region Public methods

    /// <summary>
    /// Returns false without creating a texture when there is no rear camera; the other methods
    /// then have no texture to work with.
    /// </summary>
    public bool Initialize(float aspect)
    {
        DeviceName = GetDeviceName();
        if (string.IsNullOrEmpty(DeviceName))
        {
            Debug.LogWarning("[CameraStream] Couldn't find a suiltable camera device");
            return false;
        }

        Viewport = GetComponent<RawImage>();

        DesiredAspect = aspect;
        Vector2 desiredViewportSize = new Vector2();
        // Sets a 400x300 viewport for landscape, or 300x400 otherwise.
        if (aspect > 1)
        {
            desiredViewportSize.x = 400;
            desiredViewportSize.y = 300;
        }
        else
        {
            desiredViewportSize.x = 300;
            desiredViewportSize.y = 400;
        }
        Viewport.rectTransform.sizeDelta = desiredViewportSize;

        // Requests twice the viewport size, for example 800x600; the device may provide other
        // dimensions.
        WebCamTexture = new WebCamTexture(DeviceName, (int)ViewportRect.width * 2, (int)ViewportRect.height * 2, 30);
        Viewport.texture = WebCamTexture;

        // Kept black until PlayRoutine has the first frame and the fixed aspect.
        StreamVisible = false;

        return true;
    }

    public void Play(Action callback = null)
    {
        // Stops any earlier play or stream-fixing coroutine so only one runs at a time.
        StopAllCoroutines();
        StartCoroutine(PlayRoutine(callback));
    }

    public void Pause()
    {
        StopAllCoroutines();

        WebCamTexture.Pause();
    }

    public void Stop()
    {
        StopAllCoroutines();

        WebCamTexture.Stop();
        StreamVisible = false;
    }


    public IEnumerator TakeSnapshot()
    {
        // Waits for a new frame, then for the end of the frame, before reading pixels.
        yield return new WaitUntil(() => WebCamTexture.didUpdateThisFrame == true);
        yield return new WaitForEndOfFrame();

        // Crop current frame to be aspect correct.
        // Note that initial camera stream dimensions are taken from Rect that matches in height the desired viewport height and is proportinally longer towards X so that whatever VISIBLE within the viewport IS FOR SURE VISIBLE WITHIN THE STREAM
        //
        int croppedWidth = (int)(WebCamTexture.height * DesiredAspect);
        int croppedHeight = WebCamTexture.height;

        Snapshot = new Texture2D(croppedWidth, croppedHeight, TextureFormat.RGB24, false);
        // The crop starts at the same horizontal UV offset as the viewport, for the full height.
        Color[] textureData = WebCamTexture.GetPixels((int) (Viewport.uvRect.x * WebCamTexture.width), 0, croppedWidth, croppedHeight);

        Snapshot.SetPixels(textureData);
        Snapshot.Apply();

        // Rescaled to twice the viewport size, for example 800x600 for landscape.
        TextureScale.Bilinear(Snapshot, (int)ViewportRect.width * 2, (int)ViewportRect.height * 2);
    }


    public void ClearSnapshot()
    {
        // The property keeps pointing to the destroyed texture afterwards.
        Destroy(Snapshot);
    }

    #endregion Public methods

    #region Private methods

    private IEnumerator PlayRoutine(Action callback)
    {
        WebCamTexture.Play();

        yield return new WaitUntil(() => WebCamTexture.didUpdateThisFrame == true);

        // Can only run after a frame has arrived, since the real stream size is unknown until
        // then.
        FixAspect();

        Debug.LogFormat("WebCamTexture -> w: {0}, h: {1}", WebCamTexture.width, WebCamTexture.height);

        StreamVisible = true;
        if (callback != null)
            callback();

        // Keeps running every frame until Stop or Pause halts all coroutines.
        StartCoroutine(FixStream());
    }

    private void FixAspect()
    {
        // For example, 1280x720 gives an aspect of about 1.78.
        float streamAspect = WebCamTexture.width / (float)WebCamTexture.height;

        // What width would viewport have if its height was adjusted to stream's AR.
        // How much larger would it be then the actual WIDTH of the viewport?
        //
        float extraWidth = (ViewportRect.height * streamAspect) - ViewportRect.width;

        // If centered, this extra space would split evenly left and right.
        // How much to keep it within left-right bounds of the viewport?
        var deltaUV = 0.5f * extraWidth / streamAspect;

        // UV width needed to support viewport's desired AR at the given stream AR.
        // This is the scale that could fit W/H ratio of desired viewport into an actual stream's ratio.
        //
        var uvWidth = DesiredAspect / streamAspect;

        // Example: viewport 400x300, stream aspect 1.78, extraWidth 133, deltaUV 37.5, x offset
        // 0.125, width 0.75.
        var uvRect = new Rect(deltaUV / ViewportRect.height, 0f, uvWidth, 1f);
        Viewport.uvRect = uvRect;
        ViewportUVRect = uvRect;
    }

    private IEnumerator FixStream()
    {
        while (true)
        {
            // Apparently ccw rotation of the image is needed to be equal to -videoRotationAngle | videoRotationAngle could have values 0 or 270
            int ccwNeeded = -WebCamTexture.videoRotationAngle;
            // Reapplied every frame because rotation can change while the stream runs.
            Viewport.rectTransform.localEulerAngles = new Vector3(0f, 0f, ccwNeeded);

            Viewport.rectTransform.localScale = VerticallyMirrored ? new Vector3(1f, -1f, 1f) : Vector3.one;

            yield return null;
        }
    }
    #endregion Private methods

    #region Public static methods

    /// <summary>
    /// Returns null when no device exists or every device faces the front.
    /// </summary>
    public static string GetDeviceName()
    {
        WebCamDevice[] devices = WebCamTexture.devices;
        if (devices.Length == 0)
        {
            Debug.LogWarning("[CameraStream] No devices were found");
            return null;
        }

        // Go through available devices and return the first matching our definition of rear camera
        //
        foreach (var d in devices)
        {
            // We opted to use rear camera as wider field of view is better suited for our AR application
            //
            if (!d.isFrontFacing)
            {
                return d.name;
            }
        }

        return null;
    }
    #endregion
}
