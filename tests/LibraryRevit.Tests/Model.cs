using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LibraryRevit;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

// The schema registry is one for the whole run, as in Revit, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LibraryRevit.Tests
{
    /// <summary>
    /// A stand-in model as a host builds it: the shared rebar parameters bound to rebar, a beam to
    /// host bars, a shape, a hook type and 12 mm and 20 mm bar types.
    /// </summary>
    internal class Model
    {
        public readonly Document Doc = new Document();
        public readonly Element Host;
        public readonly RebarShape Shape;
        public readonly RebarHookType Hook;
        public readonly RebarBarType Bar12;
        public readonly RebarBarType Bar20;

        public static readonly Guid[] Sides =
        {
            SharedParametersGuid.DimRD, SharedParametersGuid.DimRE, SharedParametersGuid.DimA, SharedParametersGuid.DimB,
            SharedParametersGuid.DimC, SharedParametersGuid.DimD, SharedParametersGuid.DimE, SharedParametersGuid.DimF,
            SharedParametersGuid.DimG, SharedParametersGuid.DimH, SharedParametersGuid.DimI
        };

        public static readonly Guid[] Angles = { SharedParametersGuid.DimAlfa, SharedParametersGuid.DimBeta, SharedParametersGuid.DimGamma };

        /// <summary>A model whose bars carry every parameter but those given.</summary>
        public Model(params Guid[] unbound)
        {
            foreach (Guid guid in Sides.Concat(Angles).Concat(new[] { SharedParametersGuid.Shape, SharedParametersGuid.Mark }).Except(unbound))
            {
                Doc.BindParameter(guid.ToString(), StorageType.String, guid, BuiltInCategory.OST_Rebar);
            }
            foreach (Guid guid in new[] { SharedParametersGuid.Length, SharedParametersGuid.LengthFH }.Except(unbound))
            {
                Doc.BindParameter(guid == SharedParametersGuid.Length ? "Length" : "LengthFH", StorageType.Double, guid, BuiltInCategory.OST_Rebar);
            }
            Host = new Element(Doc, BuiltInCategory.OST_StructuralFraming);
            Shape = new RebarShape(Doc);
            Hook = new RebarHookType(Doc);
            Bar12 = new RebarBarType(Doc, Feet(0.012));
            Bar20 = new RebarBarType(Doc, Feet(0.020));
        }

        public static double Feet(double metres) => UnitUtils.ConvertToInternalUnits(metres, UnitTypeId.Meters);

        public static double Metres(double feet) => UnitUtils.ConvertFromInternalUnits(feet, UnitTypeId.Meters);

        public static List<Curve> Polyline(params double[] xy)
        {
            List<Curve> curves = new List<Curve>();
            for (int i = 2; i < xy.Length; i += 2)
            {
                curves.Add(Line.CreateBound(new XYZ(xy[i - 2], xy[i - 1], 0), new XYZ(xy[i], xy[i + 1], 0)));
            }
            return curves;
        }

        /// <summary>A shape-driven bar with hooks at both ends.</summary>
        public Rebar Bar(RebarBarType barType = null, Element host = null)
        {
            return Rebar.CreateFromCurvesAndShape(Doc, Shape, barType ?? Bar12, Hook, Hook, host ?? Host, XYZ.BasisZ,
                Polyline(0, 0, 1, 0, 1, 1), RebarHookOrientation.Left, RebarHookOrientation.Right);
        }

        /// <summary>A bar with that shape code, sides A, B, ... in metres and angles alfa, beta, gama.</summary>
        public Rebar Bent(RebarBarType barType, string shape, double[] sides, params double[] angles)
        {
            Rebar bar = Bar(barType);
            bar.get_Parameter(SharedParametersGuid.Shape).Set(shape);
            for (int i = 0; i < sides.Length; i++)
            {
                bar.get_Parameter(Sides[i + 2]).Set(sides[i].ToString(CultureInfo.InvariantCulture));
            }
            for (int i = 0; i < angles.Length; i++)
            {
                bar.get_Parameter(Angles[i]).Set(angles[i].ToString(CultureInfo.InvariantCulture));
            }
            return bar;
        }
    }
}
