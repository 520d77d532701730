/*
 * Checks board code in process: for twenty seeds, a 6x4 board's halide zones and neighbour table,
 * and separately Utils.FitWithinBounds. The assembly attribute turns off xUnit's parallel runs for
 * every test class, so static state such as Puzzle.Seed and the scene objects is never used by two
 * tests at once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BoardTests
{
    // Every seeded 6x4 board: the halide zones cover each tile once, and the neighbours stay on the board without wrapping.
    [Fact]
    public void HalideZonesCoverEveryTileOnce()
    {
        for (int seed = 0; seed < 20; seed++)
        {
            Puzzle.Seed = seed;
            var board = new GameObject("Board").AddComponent<Board>();
            var paper = new GameObject("Paper").AddComponent<Paper>();
            paper.BaseRenderer = new GameObject("Base", typeof(MeshFilter)).AddComponent<MeshRenderer>();
            paper.ImageRenderer = new GameObject("Image", typeof(MeshFilter)).AddComponent<MeshRenderer>();
            paper.Initialize(6, 4);
            var tiles = board.OngoingHalideIndices.SelectMany(board.GetHalideZone).OrderBy(i => i).ToArray();
            // 24 tiles are 6 columns by 4 rows, numbered row by row (column i % 6, row i / 6).
            Assert.Equal(Enumerable.Range(0, 24), tiles);
            Assert.All(board.OngoingHalideIndices, h => Assert.Contains(h, board.GetHalideZone(h)));
            for (int i = 0; i < Board.TotalTiles; i++)
                foreach (var n in board.GridNeighbors[i].Where(n => n >= 0))
                {
                    // Negative entries mean no neighbour; a column or row difference above one
                    // would mean an index wrapped to the far edge of the board.
                    Assert.True(System.Math.Abs(n % 6 - i % 6) <= 1);
                    Assert.True(System.Math.Abs(n / 6 - i / 6) <= 1);
                    Assert.Contains(i, board.GridNeighbors[n]);
                }
            Object.DestroyImmediate(board.gameObject);
        }
    }

    // An image too large either way fits its bounds with its shape kept.
    [Fact]
    public void ImagesFitWithinTheirBounds()
    {
        // 200x100 into 100x40: the height gives the smaller scale, 40/100 = 0.4, so 80x40; 100x100
        // into 50x80 scales by 50/100 = 0.5 to 50x50.
        Assert.Equal(new Vector2(80, 40), Utils.FitWithinBounds(new Vector2(200, 100), new Vector2(100, 40)));
        Assert.Equal(new Vector2(50, 50), Utils.FitWithinBounds(new Vector2(100, 100), new Vector2(50, 80)));
    }
}
