// Stand-in for the XNA Framework 3.1 host: keyed curves with cubic Hermite interpolation.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    public enum CurveLoopType { Constant }

    public class CurveKey
    {
        public float Position { get; }
        public float Value { get; set; }
        public float TangentIn { get; set; }
        public float TangentOut { get; set; }
        public CurveKey(float position, float value) { Position = position; Value = value; }
    }

    /// <summary>Keys kept in order of position; a key at a taken position goes after the others there.</summary>
    public class CurveKeyCollection : List<CurveKey>
    {
        public new void Add(CurveKey key)
        {
            int index = FindIndex(k => k.Position > key.Position);
            Insert(index < 0 ? Count : index, key);
        }
    }

    public class Curve
    {
        public CurveKeyCollection Keys { get; } = new CurveKeyCollection();
        public CurveLoopType PreLoop { get; set; }
        public CurveLoopType PostLoop { get; set; }

        /// <summary>Outside the keys the end values hold, as the Constant loops ask.</summary>
        public float Evaluate(float position)
        {
            if (Keys.Count == 0) { return 0; }
            if (position <= Keys[0].Position) { return Keys[0].Value; }
            CurveKey last = Keys[Keys.Count - 1];
            if (position >= last.Position) { return last.Value; }
            int i = Keys.FindLastIndex(k => k.Position <= position);
            CurveKey from = Keys[i], to = Keys[i + 1];
            float t = (position - from.Position) / (to.Position - from.Position);
            float t2 = t * t, t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * from.Value + (t3 - 2 * t2 + t) * from.TangentOut
                + (3 * t2 - 2 * t3) * to.Value + (t3 - t2) * to.TangentIn;
        }
    }
}
