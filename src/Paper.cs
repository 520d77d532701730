/*
 * Shows the puzzle image on a mesh fitted to the playable area and keeps a state value per tile.
 * Initialize fits the texture, builds the meshes and resets state. It then raises
 * SetupCompletedEvent with the grid size, which Board uses to build its grid. The zone methods
 * tween vertexColors for groups of tile indices and write them back to the mesh, setting each
 * tile's state to 0 when developed or 2 when fogged.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class Paper : MonoBehaviour
{
	public static event PaperEventHandler SetupCompletedEvent;
	public static float Padding = 1f;
	public static Paper Instance {
		get;
		private set;
	}
	public static Vector2 ImageSize {
		get {
			return fitImageSize;
		}
	}

	private static Vector2 fitImageSize;

	public int[] ProcessingArray {
		get {
			return processingArray;
		}
	}

	private MeshFilter imageMeshFilter;
	public MeshRenderer BaseRenderer;
	public MeshRenderer ImageRenderer;
	private Color[] vertexColors;

	private int[] processingArray;



	#region Lifecycle Functions
	private void Awake() {
		Instance = this;
	}
	#endregion
	#region Public Functions
	public void Initialize(Texture2D imageTexture) {
		// create mesh and add to filter
		fitImageSize = Utils.FitWithinBounds(new Vector2(imageTexture.width, imageTexture.height), Puzzle.PlayableDims);
		int meshCols = (int)fitImageSize.x;
		int meshRows = (int)fitImageSize.y;

		imageMeshFilter = ImageRenderer.gameObject.GetComponent<MeshFilter>();
		imageMeshFilter.mesh = PlaneMesh.Create(meshCols - 1, meshRows - 1, 1f, 1f, PlaneMesh.AnchorPoint.Center);

		// Crops the texture to the truncated grid and centers it: for 40 of 40.6 columns, the
		// scale is about 0.985 and the offset about 0.0074 on that axis.
		Vector2 texScale = new Vector2(meshCols / Mathf.Max(meshCols, fitImageSize.x), meshRows / Mathf.Max(meshRows, fitImageSize.y));
		ImageRenderer.material.mainTextureScale = texScale;
		ImageRenderer.material.mainTextureOffset = (-texScale + Vector2.one) * 0.5f;
		ImageRenderer.material.SetTexture("_MainTex", imageTexture);

		processingArray = new int[meshCols * meshRows];

		// Reset runs before the setup event is raised, so every tile's state is 2 when Board
		// builds its grid.
		Reset();
		Initialize(meshCols, meshRows);
	}

	public void Initialize(int cols, int rows) {
		BaseRenderer.GetComponent<MeshFilter>().sharedMesh = (imageMeshFilter != null) ? imageMeshFilter.sharedMesh : PlaneMesh.Create(cols - 1, rows - 1, 1f, 1f, PlaneMesh.AnchorPoint.Center);
		Vector3 mag = new Vector3(cols, rows, 1);
		BaseRenderer.transform.localScale = ImageRenderer.transform.localScale = mag;
		// Repeats the base texture once per grid cell and shifts it by half a repeat.
		BaseRenderer.material.mainTextureScale = mag;
		BaseRenderer.material.mainTextureOffset = Vector2.one * 0.5f;

		OnPaperSetupCompleted(cols, rows);
	}

	public void Revert() {
		List<int> tileOrder = Enumerable.Range(0, this.processingArray.Length).ToList();
		Utils.Shuffle(tileOrder);
		// Walking the shuffled list backwards, the delays grow from 0 s by 0.05 s per entry, and
		// skipped state-2 entries count too. With 4 entries the delays are 0, 0.05, 0.1 and 0.15
		// s. If every tile is in state 2, no tween starts and Reset is not called.
		for(int i = tileOrder.Count - 1; i >= 0; i--) {
			int curTile = tileOrder[i];

			if(this.processingArray[curTile] == 2) {
				continue;
			}
			LTDescr seq = LeanTween.value(gameObject, vertexColors[curTile], Color.clear, 0.5f);

			seq.setEase(LeanTweenType.easeOutCubic);
			seq.setDelay(0.05f * (tileOrder.Count - i - 1));

			seq.setOnUpdate((Color color) => {
				vertexColors[curTile] = color;
				imageMeshFilter.mesh.colors = vertexColors;
			});

			// The last entry faded has the longest delay, so resetting in its completion runs after
			// every fade has started.
			if(tileOrder.Take(i).All(tile => this.processingArray[tile] == 2)) {
				seq.setOnComplete(() => {
					Debug.Log("Paper reset");
					Reset();
				});
			}
		}
	}
	#endregion
	#region Private Functions
	private void OnPaperSetupCompleted(int cols, int rows) {
		if(SetupCompletedEvent != null)
			SetupCompletedEvent(cols, rows);
	}

	public void Reset() {
		StopAllCoroutines();
		ResetProcessingArray();

		if(imageMeshFilter != null) {
			// A new array holds default colors with every channel zero, so all vertices become
			// transparent.
			vertexColors = new Color[imageMeshFilter.mesh.vertices.Length];
			imageMeshFilter.mesh.colors = vertexColors;
		}
	}

	public void FogNonFixedZones() {
		foreach(int ind in Bath.LatestUntreatedHalides) {
			FogZone(Board.Instance.GetHalideZone(ind));
		}
	}

	public void HighlightZone(int[] zoneIndices, Color highlightColor) {
		// Keeps an alpha of at least 0.3, or the first tile's current alpha if that is higher. The
		// single ping-pong loop returns the zone to its starting color.
		Color targetColor = new Color(highlightColor.r, highlightColor.g, highlightColor.b, Mathf.Max(0.3f, this.vertexColors[zoneIndices[0]].a));
		// The first index stands for the whole zone's starting color, so a zone must not be empty.
		LeanTween.value(gameObject, vertexColors[zoneIndices[0]], targetColor, 0.5f).setEase(LeanTweenType.easeOutQuart).setOnUpdate((Color color) => {
			for(int i=zoneIndices.Length-1; i>=0; --i) {
				vertexColors[zoneIndices[i]] = color;
			}
			imageMeshFilter.mesh.colors = vertexColors;
		}).setLoopPingPong(1);
	}

	public void DevelopZone(int[] zoneIndices) {
		for(int i=zoneIndices.Length-1; i>=0; --i) {
			processingArray[zoneIndices[i]] = 0;
		}

		LeanTween.value(gameObject, vertexColors[zoneIndices[0]], Color.white, 2f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((Color color) => {
			for(int i=zoneIndices.Length-1; i>=0; --i) {
				vertexColors[zoneIndices[i]] = color;
			}
			imageMeshFilter.mesh.colors = vertexColors;
		});
	}

	public void FogZone(int[] zoneIndices) {
		for(int i=zoneIndices.Length-1; i>=0; --i) {
			processingArray[zoneIndices[i]] = 2;
		}

		LeanTween.value(gameObject, vertexColors[zoneIndices[0]], Color.black, 2f).setEase(LeanTweenType.easeInOutCubic).setOnUpdate((Color color) => {
			for(int i=zoneIndices.Length-1; i>=0; --i) {
				vertexColors[zoneIndices[i]] = color;
			}
			imageMeshFilter.mesh.colors = vertexColors;
		});
	}

	private void ResetProcessingArray() {
		if(processingArray == null)
			return;

		for(int i = processingArray.Length - 1; i >= 0; i--) {
			processingArray[i] = 2;
		}
	}

	public delegate void PaperEventHandler(int cols, int rows);
	#endregion
}
