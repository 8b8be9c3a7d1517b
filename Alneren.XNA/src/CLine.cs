using Microsoft.Xna.Framework;

namespace Alneren.XNA
{
    /// <summary>
    /// A 2D line segment. A line made with a thickness and colour of its own keeps them when drawn;
    /// otherwise it takes the ones given to CLineManager.Draw.
    /// </summary>
    public class CLine
    {
        public Vector2 from;
        public Vector2 to;
        public float thickness;
        public Color color;
        public bool hasOwnStyle;

        public CLine(Vector2 from, Vector2 to)
        {
            this.from = from;
            this.to = to;
        }

        public CLine(Vector2 from, Vector2 to, float thickness, Color color)
            : this(from, to)
        {
            this.thickness = thickness;
            this.color = color;
            hasOwnStyle = true;
        }
    }
}
