using System;
using System.Globalization;
using System.Linq;

namespace Library
{
    /// <summary>
    /// Developed length of a bent bar and its fabrication code. Lengths are in metres, angles in
    /// degrees.
    /// </summary>
    public class LengthFehab
    {
        /// <summary>
        /// Returns the sum of the sides less one deduction for each bend, a bend standing between each
        /// two sides that are not zero. The bends take alfa, beta and gama in turn; an angle of 0,
        /// and every bend after the third, is 90°. No sides give 0.
        /// </summary>
        public static double CalculateLength(string shape, double barDiameter, double dimRD, double dimRE, double dimA, double dimB, double dimC, double dimD, double dimE, double dimF, double dimG, double dimH, double dimI, double alfa, double beta, double gama)
        {
            double[] sides = new[] { dimRD, dimRE, dimA, dimB, dimC, dimD, dimE, dimF, dimG, dimH, dimI }.Where(x => x != 0).ToArray();
            if (sides.Length == 0) { return 0.0; }

            double[] angles = { alfa, beta, gama };
            double length = sides.Sum();

            for (int i = 0; i < sides.Length - 1; i++)
            {
                double angle = i < angles.Length && angles[i] != 0 ? angles[i] : 90;
                length -= BendDeduction(barDiameter, angle);
            }

            return length;
        }

        /// <summary>
        /// Deduction of one bend: 2·(r + d)·tan(θ/2) − θ·(r + d/2), θ in radians, with the inner
        /// radius r = 2·d for d up to 0.016 m and 3.5·d above.
        /// </summary>
        private static double BendDeduction(double barDiameter, double angle)
        {
            double radius = barDiameter <= 0.016 ? 2 * barDiameter : 3.5 * barDiameter;
            double theta = angle * Math.PI / 180;

            return 2 * (radius + barDiameter) * Math.Tan(theta / 2) - theta * (radius + barDiameter / 2);
        }

        /// <summary>
        /// Returns "diameter-shape-length", the diameter in whole millimetres and the length in whole
        /// centimetres, halves away from zero; an empty shape or a length of 0 or less gives an empty
        /// string.
        /// </summary>
        public static string CodigoFehab(double barDiameter, string shape, double length)
        {
            if (string.IsNullOrEmpty(shape) || length <= 0) { return string.Empty; }

            long milimetres = (long)Math.Round(barDiameter * 1000, MidpointRounding.AwayFromZero);
            long centimetres = (long)Math.Round(length * 100, MidpointRounding.AwayFromZero);

            return string.Format(CultureInfo.InvariantCulture, "{0}-{1}-{2}", milimetres, shape, centimetres);
        }
    }
}
