using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Linq;

namespace LibraryRevit
{
    /// <summary>
    /// Lengths arrive in Revit internal units (feet) and angles in radians.
    /// </summary>
    public class UnitsUti
    {
        /// <summary>
        /// Round a revit internal value to the given decimals in Meter, returned in revit internal units
        /// </summary>
        /// <param name="value"></param>
        /// <param name="decimales"></param>
        /// <returns></returns>
        public static double RoundDoubleInMetersDisplay(double value, int decimales)
        {
            try
            {
                // Rounds in meters, then converts back to feet. For example, 1.6404 ft with 2
                // decimals gives 0.49999 m, rounded to 0.50 m, returned as 1.64042 ft.
                double val = ConvertirDoubleMeters(value, decimales);
                val = UnitUtils.ConvertToInternalUnits(val, UnitTypeId.Meters);
                return val;
            }
            catch (Exception)
            {
                // A failure returns 0, which cannot be told apart from a true zero length.
                return 0;
            }
        }

        /// <summary>
        /// Convert double value from revit internal in Meter to user display, rounded
        /// </summary>
        /// <param name="value"></param>
        /// <param name="decimales"></param>
        /// <returns></returns>
        public static double ConvertirDoubleMeters(double value, int decimales)
        {
            double val = ConvertirDoubleMeters(value);
            // AwayFromZero rounds 0.125 with 2 decimals to 0.13, not 0.12.
            val = Math.Round(val, decimales, MidpointRounding.AwayFromZero);
            return val;
        }

        /// <summary>
        /// Convert double value from revit internal in Meter to user display, no rounded
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double ConvertirDoubleMeters(double value)
        {
            try
            {
                double val = UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.Meters);
                return val;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static double ConvertirDoubleAngle(double value)
        {
            try
            {
                double a = UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.Degrees);
                // Default rounding is to even, unlike the meter helper. For example, 45.125
                // degrees becomes 45.12.
                return Math.Round(a, 2);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static double ReturDoubleValueOfParameter(Element el, Guid guidParameter, ForgeTypeId displayUnitType, int decimals)
        {
            Parameter parameter = el.get_Parameter(guidParameter);
            if (parameter == null)
                return 0;
            // Missing parameters and non-double parameters both return 0.
            if (parameter.StorageType != StorageType.Double)
                return 0;
            var val = UnitUtils.ConvertFromInternalUnits(parameter.AsDouble(), displayUnitType);
            return Math.Round(val, decimals);
        }

        public static double ReturDoubleValueOfParameter(Element el, BuiltInParameter builtInParameter, ForgeTypeId displayUnitType, int decimals)
        {
            Parameter parameter = el.get_Parameter(builtInParameter);
            if (parameter == null)
                return 0;
            if (parameter.StorageType != StorageType.Double)
                return 0;
            var val = UnitUtils.ConvertFromInternalUnits(parameter.AsDouble(), displayUnitType);
            return Math.Round(val, decimals);
        }
    }
}
