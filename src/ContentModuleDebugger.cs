/*
 * Lets a content scene run on its own. When no Game instance exists at Awake, it instantiates the
 * menu manager, audio objects and a camera from prefabs, and initializes the story manager. It
 * also makes sure the camera has an AudioListener and can add an EventSystem with standalone
 * input. Subclasses extend the setup by overriding Initialize.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class ContentModuleDebugger : MonoBehaviour
{
	public static bool Debuggable {
		// True only while no Game has set Instance, i.e. this scene was loaded without the main
		// game.
		get { return Game.Instance == null; }
	}

	public GameObject audioPrefab;
	public GameObject cameraPrefab;
	public MenuWindowManager MenuManagerPrefab;
	public AudioManager AudioManagerPrefab;

	[SerializeField]
	protected GameObject debugCamera;
	protected GameObject debugAudio;

	public bool createEventSystemOnPlay = true;

	void Awake()
	{
		if (!Debuggable)
			return;

		this.Initialize();
	}

	protected virtual void Initialize()
	{
		if (this.MenuManagerPrefab != null)
		{
			Instantiate(this.MenuManagerPrefab);
		}

		StoryManager.Initialize();

		if (this.audioPrefab != null)
		{
			this.debugAudio = Instantiate(this.audioPrefab);
			this.debugAudio.name = "Debug_Audio";
			this.debugAudio.gameObject.SetActive(true);
		}

		if (this.AudioManagerPrefab != null)
		{
			Instantiate(this.AudioManagerPrefab);
		}

		// An assigned debugCamera is kept; a clone gets the "Debug_" prefix on its clone name.
		if (this.debugCamera == null && this.cameraPrefab != null)
		{
			this.debugCamera = Instantiate(this.cameraPrefab);
			this.debugCamera.name = "Debug_" + this.debugCamera.name;
			this.debugCamera.gameObject.SetActive(true);
		}

		if (this.debugCamera != null)
		{
			var listener = this.debugCamera.GetComponent<AudioListener>();
			if (listener == null)
				this.debugCamera.AddComponent<AudioListener>();
		}

		if (this.createEventSystemOnPlay)
		{
			var obj = new GameObject("Debug_EventSystem");
			obj.AddComponent<EventSystem>();
			obj.AddComponent<StandaloneInputModule>();
		}
	}
}
