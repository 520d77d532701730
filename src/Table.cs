/*
 * Table built from a top, skirt, panel and legs, with leg thickness limited to 1–3 and the panel
 * height given as a 0–1 viewport fraction.
 */
using UnityEngine;

public class Table : AbstractMansionComponent {

	public float Padding;
	[Range(1, 3)]
	public float LegThickness;

	public GameObject Top, Skirt, Panel;
	public GameObject[] Legs;

	[Range(0, 1)]
	public float PanelViewportHeight = 0.1f;

}
