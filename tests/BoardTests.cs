using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BoardTests
{
    static Board MakeBoard(int cols, int rows, int seed)
    {
        Puzzle.Seed = seed;
        var board = new GameObject("Board").AddComponent<Board>();
        var paper = new GameObject("Paper").AddComponent<Paper>();
        paper.BaseRenderer = new GameObject("Base", typeof(MeshFilter)).AddComponent<MeshRenderer>();
        paper.ImageRenderer = new GameObject("Image", typeof(MeshFilter)).AddComponent<MeshRenderer>();
        paper.Initialize(cols, rows);
        return board;
    }

    [Fact]
    public void HalideZonesCoverEveryTileOnce()
    {
        for (int seed = 0; seed < 20; seed++)
        {
            var board = MakeBoard(6, 4, seed);
            var tiles = board.OngoingHalideIndices.SelectMany(board.GetHalideZone).OrderBy(i => i).ToArray();
            Assert.Equal(Enumerable.Range(0, 24), tiles);
            Assert.All(board.OngoingHalideIndices, h => Assert.Contains(h, board.GetHalideZone(h)));
            Object.DestroyImmediate(board.gameObject);
        }
    }

    [Fact]
    public void NeighboursStayOnTheBoardWithoutWrapping()
    {
        var board = MakeBoard(6, 4, 1);
        for (int i = 0; i < Board.TotalTiles; i++)
            foreach (var n in board.GridNeighbors[i].Where(n => n >= 0))
            {
                Assert.True(System.Math.Abs(n % 6 - i % 6) <= 1);
                Assert.True(System.Math.Abs(n / 6 - i / 6) <= 1);
                Assert.Contains(i, board.GridNeighbors[n]);
            }
        Object.DestroyImmediate(board.gameObject);
    }
}
