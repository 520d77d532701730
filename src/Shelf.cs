/*
 * Shelf made of a top and supports, with the supports' side padding kept between 0 and 1.
 */
using UnityEngine;

public class Shelf : AbstractMansionComponent {

	[Range(0, 1)]
	public float SupportSidePadding;
	public GameObject Top;
	public GameObject[] Supports;
}
