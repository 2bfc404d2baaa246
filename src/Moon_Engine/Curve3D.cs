using Microsoft.Xna.Framework;

namespace Moon_Engine
{
    /// <summary>
    /// A path through 3D points over time, one curve per axis.
    /// </summary>
    public class Curve3D
    {
        Curve curveX = new Curve();
        Curve curveY = new Curve();
        Curve curveZ = new Curve();

        public void Reset()
        {
            curveX.Keys.Clear();
            curveY.Keys.Clear();
            curveZ.Keys.Clear();
        }

        /// <summary>
        /// Each key's tangent runs from its neighbour before to its neighbour after, so motion
        /// through the points is smooth; an end key uses its one neighbour.
        /// </summary>
        public void SetTangents()
        {
            SetTangents(curveX);
            SetTangents(curveY);
            SetTangents(curveZ);
        }

        void SetTangents(Curve curve)
        {
            for (int i = 0; i < curve.Keys.Count; i++)
            {
                CurveKey previous = curve.Keys[i > 0 ? i - 1 : i];
                CurveKey next = curve.Keys[i < curve.Keys.Count - 1 ? i + 1 : i];
                bool inner = i > 0 && i < curve.Keys.Count - 1;
                float tangent = (next.Value - previous.Value) / (inner ? 2 : 1);
                curve.Keys[i].TangentIn = tangent;
                curve.Keys[i].TangentOut = tangent;
            }
        }

        public Vector3 GetPointOnCurve(float time)
        {
            return new Vector3(curveX.Evaluate(time), curveY.Evaluate(time), curveZ.Evaluate(time));
        }
    }
}
