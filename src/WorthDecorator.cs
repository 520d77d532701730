/*
 * Shows an agent's worth as one to six spot sprites parented to a container built in Awake.
 * SetupAmount adds or destroys spots to reach the requested amount, then positions them using the
 * agent manager's layout for that count and scales them down as the count grows.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorthDecorator : MonoBehaviour {

	public WorthSpot WorthSpot;
	public bool tintAsVariety;
	public Vector2 spotInnerSeparation;
	public Vector2 faceExtents;
	public Vector2 containerOffset;
	public List<WorthSpot> Spots;

	protected GameObject container;
	protected Agent agent;

	public void SetupAmount(int amount)
	{
		// Amounts outside 1 to 6 are clamped, so 0 still shows one spot.
		amount = Mathf.Clamp(amount, 1, 6);

		// When the count already matches, the layout and scale are not recomputed.
		if (amount != Spots.Count)
		{
			var difference = amount - Spots.Count;

			if (difference > 0)
			{
				for (int i = 0; i < difference; i++)
				{
					WorthSpot newSpot = Instantiate(WorthSpot);
					newSpot.transform.parent = container.transform;
					newSpot.transform.localScale = Vector3.one;
					if (tintAsVariety)
					{
						newSpot.GetComponent<SpriteRenderer>().color = agent.varietyColor;
					}
					Spots.Add(newSpot);
				}
			}
			else
			{
				// The difference is negative here, so 5 spots going down to 2 gives -3 and removes
				// the last three spots.
				for (int i = 0; i > difference; i--)
				{
					Destroy(Spots[Spots.Count - 1].gameObject);
					Spots.RemoveAt(Spots.Count - 1);
				}
			}

			var spotLayout = AgentManager.GetSpotLayoutForWorth(Spots.Count);
			// Scale is 1 - count * 0.07, so 4 spots are drawn at 0.72.
			Vector3 spotScale = Vector3.one * (1 - Spots.Count * 0.5f * 0.14f);

			for (int i = 0; i < Spots.Count; i++)
			{
				Spots[i].transform.localPosition = new Vector3(spotLayout.Locations[i].x * faceExtents.x, spotLayout.Locations[i].y * faceExtents.y);
				Spots[i].transform.localScale = spotScale;
			}
		}
	}

	public void DoIdle (params float[] delays)
	{
		foreach (var spot in Spots)
		{
			spot.DoIdle(delays);
		}
	}

	public void Enable (bool enable)
	{
		// The container exists only if a WorthSpot prefab was assigned, so otherwise this does
		// nothing.
		if (container)
		{
			container.SetActive(enable);
		}
	}

	private void Awake ()
	{
		agent = GetComponent<Agent>();

		if (WorthSpot != null)
		{
			container = new GameObject("SpotsContainer");
			container.transform.parent = transform;
			container.transform.localPosition = containerOffset;
			container.transform.localScale = Vector3.one;
		}
		else
		{
			Debug.LogError("There's not worth-spot @ " + name);
		}
	}
}
