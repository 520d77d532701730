/*
 * Lays out a nine-part tray around the puzzle, indexed row by row as a 3x3 grid. Centre part 4
 * fills the puzzle area, corners are scaled by the margin, and edges are stretched along the
 * puzzle's width or height. Each part is then placed half the puzzle size plus margin away from
 * the centre. The liquid and its base are layered in front of the centre and sized to the puzzle
 * plus padding.
 */
using UnityEngine;
using Vectrosity;

public class Tray : MonoBehaviour
{
	public float screenGutter = 0.1f;
	public float liquidPadding;

	public GameObject liquid;

	public MeshRenderer liquidBase;
	public MeshRenderer[] parts;

	public void Init()
	{
		// The puzzle dimensions less one unit on each side.
		Vector3 puzzleDims = Puzzle.Dimensions - new Vector3(2, 2);

		float marg = 1 - screenGutter;
		// For an inner area of 8 x 6 with gutter 0.1, the margin is 0.9 and the offsets are (4.45,
		// 3.45).
		Vector3 edgeOffset = new Vector3(puzzleDims.x + marg, puzzleDims.y + marg) * 0.5f;

		for (int i = 0; i < 9; i++)
		{
			if (i == 4)
			{
				parts[i].transform.localScale = new Vector3(puzzleDims.x + 0.1f, puzzleDims.y + 0.1f, 1);
				parts[i].transform.localPosition = new Vector3(0, 0, -0.1f);
				liquidBase.transform.localPosition = new Vector3(0, 0, -0.4f);
				liquid.transform.localPosition = new Vector3(0, 0, -0.5f);

				// The texture repeats once per unit of the centre area.
				parts[i].material.mainTextureScale = puzzleDims;
			}
			else if (i % 2 == 0)
			{
				// corners
				parts[i].transform.localScale *= marg;
			}
			else if (i == 1 || i == 7)
			{
				// top and bottom
				parts[i].transform.localScale = Vector3.Scale(parts[i].transform.localScale, new Vector3(puzzleDims.x, marg, 1));
			}
			else if (i == 3 || i == 5)
			{
				// left and right
				parts[i].transform.localScale = Vector3.Scale(parts[i].transform.localScale, new Vector3(marg, puzzleDims.y, 1));
			}
		}

		parts[0].transform.localPosition = Vector3.Scale(edgeOffset, new Vector3(-1, -1)); // top left: (-1, -1)
		parts[2].transform.localPosition = Vector3.Scale(edgeOffset, new Vector3(1, -1)); // top right: (1, -1)
		parts[6].transform.localPosition = Vector3.Scale(edgeOffset, new Vector3(-1, 1)); // bottom left: (-1, 1)
		parts[8].transform.localPosition = Vector3.Scale(edgeOffset, new Vector3(1, 1)); // bottom right: (1, 1)

		parts[1].transform.localPosition = new Vector3(0, -edgeOffset.y); // top: (0, -1)
		parts[7].transform.localPosition = new Vector3(0, edgeOffset.y); // bottom: (0, 1)
		parts[3].transform.localPosition = new Vector3(-edgeOffset.x, 0); // left: (-1, 0)
		parts[5].transform.localPosition = new Vector3(edgeOffset.x, 0); // right: (1, 0)

		// Padding is added on both sides, so a liquidPadding of 0.5 adds 1 to each axis.
		Vector3 liquidScale = puzzleDims + (Vector3)(2 * liquidPadding * Vector2.one);

		liquidBase.transform.localScale = liquidScale;
		liquid.transform.localScale = liquidScale;
	}
}
