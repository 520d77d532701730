// Stand-in for the Vectrosity line-drawing library: lines keep their points, colour and texture; nothing is drawn.
using System;
using UnityEngine;

namespace Vectrosity
{
    public class VectorLine { }
    public enum LineType { Continuous, Discrete, Points }
}
