using Autodesk.Revit.DB;
using System.Globalization;

namespace Library
{
    /// <summary>
    /// Reads the text that parameters hold.
    /// </summary>
    public class ParametersUtils
    {
        /// <summary>
        /// Returns the parameter's text; a missing parameter or no value gives an empty string.
        /// </summary>
        public static string ReturStringValueOfParameter(Parameter parameter)
        {
            if (parameter == null) { return string.Empty; }

            return parameter.AsString() ?? string.Empty;
        }

        /// <summary>
        /// Reads the parameter's text as a number in the invariant culture; empty or unreadable text
        /// gives 0.
        /// </summary>
        public static double ConvertStringParameterToDouble(Parameter parameter)
        {
            double value;
            if (!double.TryParse(ReturStringValueOfParameter(parameter), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return 0.0;
            }

            return value;
        }
    }
}
