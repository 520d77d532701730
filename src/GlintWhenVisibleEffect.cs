/*
 * Shows one glint object while the mesh is visible to a camera and the game condition holds, and
 * destroys it when the mesh goes out of view.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class GlintWhenVisibleEffect : MonoBehaviour
{
	public GameCondition Condition;

	public GameObject ItemGlintPrefab;
	public Transform CustomParent;
	[Tooltip("Position offset within the parent")]
	public Vector3 Offset;

	GameObject itemGlint;

	void OnBecameVisible()
	{
		if (!InteractionHelper.IsGameConditionMet(this.Condition))
			return;

		// At most one glint exists; a visible event while one exists does nothing.
		if (this.itemGlint == null)
		{
			this.itemGlint = Instantiate(this.ItemGlintPrefab);
			// With worldPositionStays false, Offset becomes a local position under CustomParent
			// or, if that is unset, under this transform.
			this.itemGlint.transform.SetParent(this.CustomParent != null ? this.CustomParent : this.transform, false);
			this.itemGlint.transform.localPosition = this.Offset;
		}
	}

	void OnBecameInvisible()
	{
		if (this.itemGlint != null )
			Destroy(this.itemGlint);
	}
}
