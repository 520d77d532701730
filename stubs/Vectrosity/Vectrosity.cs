// Stand-in for the Vectrosity line-drawing library (not Vectrosity itself): lines keep their points,
// colour and texture; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous, Discrete }

    public class VectorLine
    {
        public LineType lineType = LineType.Discrete;
        public Texture texture;
        public float textureScale;
        public float textureOffset;

        private Color lineColor = Color.white;

        // An empty list with a capacity is filled with that many zero points, as Vectrosity does.
        public VectorLine(string name, List<Vector2> points, float width)
        {
            points2 = points;
            while (points.Count < points.Capacity)
            {
                points.Add(Vector2.zero);
            }
            SetColor(lineColor);
        }

        public List<Vector2> points2 { get; private set; }

        // The main colour; setting it also colours every segment.
        public Color color
        {
            get { return lineColor; }
            set
            {
                lineColor = value;
                SetColor(value);
            }
        }

        private int SegmentCount
        {
            get { return lineType == LineType.Continuous ? Math.Max(0, points2.Count - 1) : points2.Count / 2; }
        }

        // Would colour every segment; nothing is drawn, so only the main colour is kept (and stays as it was).
        public void SetColor(Color c)
        {
        }

        // The rectangle's outline: four pairs of points for a discrete line, five points for a continuous one.
        public void MakeRect(Rect rect)
        {
            Vector2 bl = new Vector2(rect.xMin, rect.yMin);
            Vector2 br = new Vector2(rect.xMax, rect.yMin);
            Vector2 tr = new Vector2(rect.xMax, rect.yMax);
            Vector2 tl = new Vector2(rect.xMin, rect.yMax);
            Vector2[] corners = lineType == LineType.Continuous
                ? new[] { bl, br, tr, tl, bl }
                : new[] { bl, br, br, tr, tr, tl, tl, bl };
            for (int i = 0; i < corners.Length && i < points2.Count; i++)
            {
                points2[i] = corners[i];
            }
        }

        // A circle in the XY plane made of as many segments as the line's points allow.
        public void MakeCircle(Vector3 origin, float radius)
        {
            int segments = SegmentCount;
            if (segments <= 0)
            {
                return;
            }
            int index = 0;
            for (int i = 0; i < segments; i++)
            {
                Vector2 a = CirclePoint(origin, radius, i, segments);
                Vector2 b = CirclePoint(origin, radius, i + 1, segments);
                if (lineType == LineType.Continuous)
                {
                    if (i == 0)
                    {
                        points2[index++] = a;
                    }
                    points2[index++] = b;
                }
                else
                {
                    points2[index++] = a;
                    points2[index++] = b;
                }
            }
        }

        private static Vector2 CirclePoint(Vector3 origin, float radius, int i, int segments)
        {
            float angle = 2f * Mathf.PI * i / segments;
            return new Vector2(origin.x + radius * Mathf.Sin(angle), origin.y + radius * Mathf.Cos(angle));
        }

        // Nothing is drawn.
        public void Draw() { }

        public static void SetCanvasCamera(Camera camera)
        {
        }

        public static void Destroy(ref VectorLine line)
        {
            if (line != null)
            {
                line.points2.Clear();
            }
            line = null;
        }
    }
}
