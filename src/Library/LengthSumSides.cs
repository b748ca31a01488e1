namespace Library
{
    /// <summary>
    /// Length of a bar as the plain sum of its sides, in metres.
    /// </summary>
    public class LengthSumSides
    {
        /// <summary>
        /// Returns the sum of the sides RD, RE and A to I; shape, diameter and angles leave it as it is.
        /// </summary>
        public static double CalculateLengthSumSides(string shape, double barDiameter, double dimRD, double dimRE, double dimA, double dimB, double dimC, double dimD, double dimE, double dimF, double dimG, double dimH, double dimI, double alfa, double beta, double gama)
        {
            return dimRD + dimRE + dimA + dimB + dimC + dimD + dimE + dimF + dimG + dimH + dimI;
        }
    }
}
