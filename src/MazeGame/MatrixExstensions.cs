/*
 * Extension helpers for XNA math types. Clone builds a new Matrix by copying every one of the
 * sixteen elements of the given matrix, one row at a time.
 */
using Microsoft.Xna.Framework;

namespace MazeGame
{
    public static class MatrixExstensions
    {
        public static Matrix Clone(this Matrix origional)
        {
            // A new Matrix() starts with every element zero; all of them are overwritten below, so
            // the result equals the input.
            Matrix clone = new Matrix();

            clone.M11 = origional.M11;
            clone.M12 = origional.M12;
            clone.M13 = origional.M13;
            clone.M14 = origional.M14;

            clone.M21 = origional.M21;
            clone.M22 = origional.M22;
            clone.M23 = origional.M23;
            clone.M24 = origional.M24;

            clone.M31 = origional.M31;
            clone.M32 = origional.M32;
            clone.M33 = origional.M33;
            clone.M34 = origional.M34;

            clone.M41 = origional.M41;
            clone.M42 = origional.M42;
            clone.M43 = origional.M43;
            clone.M44 = origional.M44;

            return clone;
        }

        public static string GetUIFriendlyString(this Vector3 vector, string vectorName)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            return sb.ToString();
        }
    }
}
