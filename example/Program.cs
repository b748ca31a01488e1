/*
 * Binds the shared parameters to the bar category first, so every bar made later carries them.
 * Each argument is then parsed and made into one bar on a single shared host and shape, given its
 * shape code and sides as text, passed to Rebars.CalculateLengthRebar, and read back. Bar types
 * are cached by diameter. A malformed argument is reported and skipped while the rest still run.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LibraryRevit.Example
{
    /// <summary>
    /// Does the host's part: builds a model through the Revit stand-in with one bar for each argument
    /// "diameter-mm:shape:A,B,…" (sides in metres), runs Rebars.CalculateLengthRebar on each bar and
    /// prints its Mark, Length and LengthFH in metres.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Argument value i is written to sides[i], so values fill A, B, C and on in order; the
        /// nine entries also cap how many values an argument may carry.
        /// </summary>
        static readonly Guid[] sides =
        {
            SharedParametersGuid.DimA, SharedParametersGuid.DimB, SharedParametersGuid.DimC, SharedParametersGuid.DimD,
            SharedParametersGuid.DimE, SharedParametersGuid.DimF, SharedParametersGuid.DimG, SharedParametersGuid.DimH,
            SharedParametersGuid.DimI
        };

        public static void Main(string[] args)
        {
            Document doc = new Document();
            Guid[] texts = { SharedParametersGuid.Shape, SharedParametersGuid.Mark, SharedParametersGuid.DimRD, SharedParametersGuid.DimRE,
                SharedParametersGuid.DimAlfa, SharedParametersGuid.DimBeta, SharedParametersGuid.DimGamma };
            foreach (Guid guid in texts.Concat(sides))
            {
                // The Guid text doubles as the parameter name; the bar's values are written and
                // read by Guid through get_Parameter, not by name.
                doc.BindParameter(guid.ToString(), StorageType.String, guid, BuiltInCategory.OST_Rebar);
            }
            doc.BindParameter("Length", StorageType.Double, SharedParametersGuid.Length, BuiltInCategory.OST_Rebar);
            doc.BindParameter("LengthFH", StorageType.Double, SharedParametersGuid.LengthFH, BuiltInCategory.OST_Rebar);

            Element host = new Element(doc, BuiltInCategory.OST_StructuralFraming);
            RebarShape shape = new RebarShape(doc);
            Dictionary<int, RebarBarType> barTypes = new Dictionary<int, RebarBarType>();

            foreach (string arg in args)
            {
                string[] parts = arg.Split(':');
                int diameter = 0;
                double side;
                string[] values = parts.Length == 3 ? parts[2].Split(',') : new string[0];
                // A decimal comma acts as a separator, so "12:21:1,5" gives sides 1 and 5. An
                // empty list such as "12:21:" splits into one empty string, which fails TryParse,
                // so that argument is skipped.
                if (parts.Length != 3 || !int.TryParse(parts[0], out diameter) || diameter <= 0 || values.Length > sides.Length
                    || values.Any(v => !double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out side)))
                {
                    Console.WriteLine(arg + ": unreadable, skipped (expected diameter-mm:shape:A,B,...)");
                    continue;
                }

                if (!barTypes.ContainsKey(diameter))
                {
                    // Millimetres to internal units: 12 becomes 0.012 m, stored as 0.012 / 0.3048
                    // ≈ 0.03937 ft.
                    barTypes[diameter] = new RebarBarType(doc, UnitUtils.ConvertToInternalUnits(diameter / 1000.0, UnitTypeId.Meters));
                }
                // Every bar gets the same straight curve, one internal unit along X; bars differ
                // only in the parameters set below.
                List<Curve> curves = new List<Curve> { Line.CreateBound(new XYZ(0, 0, 0), new XYZ(1, 0, 0)) };
                Rebar bar = Rebar.CreateFromCurvesAndShape(doc, shape, barTypes[diameter], null, null, host, XYZ.BasisZ, curves,
                    RebarHookOrientation.Left, RebarHookOrientation.Left);
                bar.get_Parameter(SharedParametersGuid.Shape).Set(parts[1]);
                for (int i = 0; i < values.Length; i++)
                {
                    bar.get_Parameter(sides[i]).Set(values[i]);
                }

                Rebars.CalculateLengthRebar(doc, bar);

                // Lengths are read in feet and printed in metres, so 4.92126 ft shows as 1.50 m; a
                // Mark holding no text prints as nothing.
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: Mark {1}, Length {2:0.00} m, LengthFH {3:0.00} m", arg,
                    bar.get_Parameter(SharedParametersGuid.Mark).AsString(),
                    UnitUtils.ConvertFromInternalUnits(bar.get_Parameter(SharedParametersGuid.Length).AsDouble(), UnitTypeId.Meters),
                    UnitUtils.ConvertFromInternalUnits(bar.get_Parameter(SharedParametersGuid.LengthFH).AsDouble(), UnitTypeId.Meters)));
            }
        }
    }
}
