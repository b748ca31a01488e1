// Stand-in for the Revit API (Autodesk.Revit.DB.Structure), which can't be had here: bars, their
// layouts, shapes, types, hooks, containers and hosts, kept as plain data in a document.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public enum RebarLayoutRule { Single, FixedNumber, MaximumSpacing, NumberWithSpacing, MinimumClearSpacing }

    public enum RebarHookOrientation { Left, Right }

    /// <summary>
    /// Only Standard here; Revit's RebarStyle also has StirrupTie.
    /// </summary>
    public enum RebarStyle { Standard }

    public enum RebarWorkInstructions { Straight, Bent }

    public enum RebarFreeFormValidationResult { Success }

    public class RebarShape : ElementType
    {
        public RebarShape(Document document) : base(document, BuiltInCategory.OST_RebarShape)
        {
        }
    }

    public class RebarBarType : ElementType
    {
        /// <summary>Setup: a bar type of this diameter, in feet.</summary>
        public RebarBarType(Document document, double diameter) : base(document, BuiltInCategory.OST_Rebar)
        {
            AddParameter(new Parameter("Bar Diameter", StorageType.Double, BuiltInParameter.REBAR_BAR_DIAMETER)).Set(diameter);
        }
    }

    public class RebarHookType : ElementType
    {
        public RebarHookType(Document document) : base(document, BuiltInCategory.OST_Rebar)
        {
        }
    }

    /// <summary>
    /// Empty here; Revit's RebarBendData carries bend and hook data such as the bend radius and
    /// hook lengths.
    /// </summary>
    public class RebarBendData
    {
    }

    /// <summary>
    /// A bar or bar set: shape driven, with the curves of its first bar and a layout along its
    /// normal, or free form, with the curves of each bar.
    /// </summary>
    public class Rebar : Element
    {
        readonly ElementId shapeId;
        readonly ElementId hostId;
        readonly List<IList<Curve>> barCurves;
        readonly ElementId[] hookTypeIds = { ElementId.InvalidElementId, ElementId.InvalidElementId };
        readonly RebarHookOrientation[] hookOrientations = new RebarHookOrientation[2];
        RebarShapeDrivenAccessor shapeDrivenAccessor;
        RebarFreeFormAccessor freeFormAccessor;
        bool hookLengthOverride;

        Rebar(Document document, RebarBarType barType, Element host, ElementId shapeId, List<IList<Curve>> barCurves)
            : base(Check(document, barType, host, barCurves), BuiltInCategory.OST_Rebar)
        {
            TypeId = barType.Id;
            this.hostId = host.Id;
            this.shapeId = shapeId;
            this.barCurves = barCurves;
            NumberOfBarPositions = barCurves.Count;
            AddParameter(new Parameter("Style", StorageType.Integer, BuiltInParameter.REBAR_ELEM_HOOK_STYLE)).Set((int)RebarStyle.Standard);
            // These length parameters start without a value, nothing here fills them, and they can
            // be set; in Revit they are read-only values that Revit computes from the bar.
            AddParameter(new Parameter("Bar Length", StorageType.Double, BuiltInParameter.REBAR_ElEM_LENGTH));
            AddParameter(new Parameter("Array Length", StorageType.Double, BuiltInParameter.REBAR_ELEM_ARRAY_LENGTH));
            AddParameter(new Parameter("Total Bar Length", StorageType.Double, BuiltInParameter.REBAR_ELEM_DIMENSION_LENGTH));
        }

        static Document Check(Document document, RebarBarType barType, Element host, List<IList<Curve>> barCurves)
        {
            if (barType == null || !RebarHostData.IsValidHost(host) || barCurves.Count == 0 || barCurves.Any(c => c.Count == 0))
            {
                throw new ArgumentException("A bar needs a bar type, a valid host and curves.");
            }
            return document;
        }

        /// <summary>The hook type's id; no hook gives the invalid id.</summary>
        internal static ElementId HookId(RebarHookType hook) => hook == null ? ElementId.InvalidElementId : hook.Id;

        public RebarLayoutRule LayoutRule { get; internal set; }

        public int NumberOfBarPositions { get; internal set; }

        public double MaxSpacing { get; internal set; }

        public bool IncludeFirstBar { get; internal set; } = true;

        public bool IncludeLastBar { get; internal set; } = true;

        public int Quantity => NumberOfBarPositions - (IncludeFirstBar ? 0 : 1) - (IncludeLastBar ? 0 : 1);

        public ElementId GetShapeId() => shapeId;

        public ElementId GetHostId() => hostId;

        public ElementId GetHookTypeId(int end) => hookTypeIds[end];

        public void SetHookTypeId(int end, ElementId hookTypeId)
        {
            hookTypeIds[end] = hookTypeId;
        }

        public RebarHookOrientation GetHookOrientation(int end) => hookOrientations[end];

        public void SetHookOrientation(int end, RebarHookOrientation orientation)
        {
            hookOrientations[end] = orientation;
        }

        public bool IsRebarShapeDriven() => shapeDrivenAccessor != null;

        /// <summary>Null for a free-form bar.</summary>
        public RebarShapeDrivenAccessor GetShapeDrivenAccessor() => shapeDrivenAccessor;

        /// <summary>Null for a shape-driven bar.</summary>
        public RebarFreeFormAccessor GetFreeFormAccessor() => freeFormAccessor;

        /// <summary>
        /// The curves of bar barPositionIndex; for a shape-driven set, those of its first bar. No
        /// hooks or bend radii are modelled, so the flags change nothing.
        /// </summary>
        public IList<Curve> GetCenterlineCurves(bool adjustForSelfIntersection, bool suppressHooks, bool suppressBendRadius, MultiplanarOption multiplanarOption, int barPositionIndex)
            => barCurves[IsRebarShapeDriven() ? 0 : barPositionIndex].ToList();

        public void EnableHookLengthOverride(bool enable)
        {
            hookLengthOverride = enable;
        }

        public bool IsHookLengthOverrideEnabled() => hookLengthOverride;

        /// <summary>
        /// A shape-driven single bar; a null hook leaves that end without one.
        /// </summary>
        public static Rebar CreateFromCurvesAndShape(Document doc, RebarShape rebarShape, RebarBarType barType, RebarHookType startHook, RebarHookType endHook, Element host, XYZ norm, IList<Curve> curves, RebarHookOrientation startHookOrient, RebarHookOrientation endHookOrient)
        {
            if (rebarShape == null || norm == null)
            {
                throw new ArgumentException("A shape-driven bar needs a shape and a normal.");
            }
            Rebar rebar = new Rebar(doc, barType, host, rebarShape.Id, new List<IList<Curve>> { curves.ToList() });
            rebar.shapeDrivenAccessor = new RebarShapeDrivenAccessor(rebar, norm);
            rebar.SetHookTypeId(0, HookId(startHook));
            rebar.SetHookTypeId(1, HookId(endHook));
            rebar.SetHookOrientation(0, startHookOrient);
            rebar.SetHookOrientation(1, endHookOrient);
            return rebar;
        }

        /// <summary>
        /// A free-form set without hooks, one bar a loop.
        /// </summary>
        public static Rebar CreateFreeForm(Document doc, RebarBarType barType, Element host, IList<CurveLoop> curves, out RebarFreeFormValidationResult error)
        {
            Rebar rebar = new Rebar(doc, barType, host, ElementId.InvalidElementId, curves.Select(loop => (IList<Curve>)loop.ToList()).ToList());
            rebar.freeFormAccessor = new RebarFreeFormAccessor(rebar);
            // Always Success here, and the loops are not validated; Revit's result can name a
            // validation failure, and its enum has values for those failures.
            error = RebarFreeFormValidationResult.Success;
            return rebar;
        }
    }

    /// <summary>
    /// The normal and layout of a shape-driven bar; the bars stand evenly along the normal, over
    /// the array length, on the side that BarsOnNormalSide names.
    /// </summary>
    public class RebarShapeDrivenAccessor
    {
        readonly Rebar rebar;

        internal RebarShapeDrivenAccessor(Rebar rebar, XYZ normal)
        {
            this.rebar = rebar;
            Normal = normal;
        }

        public XYZ Normal { get; }

        public double ArrayLength { get; private set; }

        public bool BarsOnNormalSide { get; private set; } = true;

        public Transform GetBarPositionTransform(int barPositionIndex)
        {
            int number = rebar.NumberOfBarPositions;
            double step = number > 1 ? ArrayLength / (number - 1) : 0;
            return Transform.CreateTranslation(Normal.Multiply((BarsOnNormalSide ? step : -step) * barPositionIndex));
        }

        public void SetLayoutAsFixedNumber(int numberOfBarPositions, double arrayLength, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            double spacing = numberOfBarPositions > 1 ? arrayLength / (numberOfBarPositions - 1) : 0;
            SetLayout(RebarLayoutRule.FixedNumber, numberOfBarPositions, spacing, arrayLength, barsOnNormalSide, includeFirstBar, includeLastBar);
        }

        /// <summary>As many bars as keep the spacing at most spacing.</summary>
        public void SetLayoutAsMaximumSpacing(double spacing, double arrayLength, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            int number = (int)Math.Ceiling(arrayLength / spacing - 1e-9) + 1;
            SetLayout(RebarLayoutRule.MaximumSpacing, number, spacing, arrayLength, barsOnNormalSide, includeFirstBar, includeLastBar);
        }

        /// <summary>As many bars as keep the spacing at least spacing.</summary>
        public void SetLayoutAsMinimumClearSpacing(double spacing, double arrayLength, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            int number = (int)Math.Floor(arrayLength / spacing + 1e-9) + 1;
            SetLayout(RebarLayoutRule.MinimumClearSpacing, number, spacing, arrayLength, barsOnNormalSide, includeFirstBar, includeLastBar);
        }

        public void SetLayoutAsNumberWithSpacing(int numberOfBarPositions, double spacing, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            double arrayLength = (numberOfBarPositions - 1) * spacing;
            SetLayout(RebarLayoutRule.NumberWithSpacing, numberOfBarPositions, spacing, arrayLength, barsOnNormalSide, includeFirstBar, includeLastBar);
        }

        void SetLayout(RebarLayoutRule rule, int number, double spacing, double arrayLength, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            rebar.LayoutRule = rule;
            rebar.NumberOfBarPositions = number;
            rebar.MaxSpacing = spacing;
            rebar.IncludeFirstBar = includeFirstBar;
            rebar.IncludeLastBar = includeLastBar;
            ArrayLength = arrayLength;
            BarsOnNormalSide = barsOnNormalSide;
        }
    }

    public class RebarFreeFormAccessor
    {
        readonly Rebar rebar;
        readonly ElementId[] shapeIds;

        internal RebarFreeFormAccessor(Rebar rebar)
        {
            this.rebar = rebar;
            shapeIds = Enumerable.Range(0, rebar.NumberOfBarPositions).Select(i => ElementId.InvalidElementId).ToArray();
        }

        public RebarWorkInstructions WorkshopInstructions { get; set; }

        public ElementId GetShapeIdAtIndex(int barIndex) => shapeIds[barIndex];

        /// <summary>Setup: the shape that bar barIndex matches.</summary>
        public void SetShapeIdAtIndex(int barIndex, ElementId shapeId)
        {
            shapeIds[barIndex] = shapeId;
        }

        /// <summary>
        /// The normal of the plane of the bar's first two curves that are not parallel; BasisZ for
        /// a straight bar.
        /// </summary>
        public XYZ GetHookPlaneNormalForBarIdx(int end, int barIndex)
        {
            // end is ignored here, so both ends of a bar give the same normal; Revit gives the
            // hook plane normal of the named end.
            IList<Curve> curves = rebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, barIndex);
            for (int i = 1; i < curves.Count; i++)
            {
                XYZ normal = Direction(curves[i - 1]).CrossProduct(Direction(curves[i]));
                if (normal.GetLength() > 1e-9)
                {
                    return normal.Normalize();
                }
            }
            return XYZ.BasisZ;
        }

        static XYZ Direction(Curve curve) => curve.GetEndPoint(1).Subtract(curve.GetEndPoint(0));
    }

    /// <summary>
    /// A set of items, each a bar set of its own, on one host.
    /// </summary>
    public class RebarContainer : Element
    {
        readonly ElementId hostId;
        readonly List<RebarContainerItem> items = new List<RebarContainerItem>();

        /// <summary>Setup: an empty container on host.</summary>
        public RebarContainer(Document document, Element host) : base(document, BuiltInCategory.OST_Rebar)
        {
            hostId = host.Id;
        }

        public int ItemsCount => items.Count;

        public ElementId GetHostId() => hostId;

        public RebarContainerItem GetItem(int itemIndex) => items[itemIndex];

        public void ClearItems()
        {
            items.Clear();
        }

        public RebarContainerItem AppendItemFromCurvesAndShape(RebarShape rebarShape, RebarBarType barType, RebarHookType startHook, RebarHookType endHook, XYZ normal, IList<Curve> curves, RebarHookOrientation startHookOrient, RebarHookOrientation endHookOrient)
        {
            RebarContainerItem item = new RebarContainerItem(rebarShape.Id, barType.Id, normal, curves.ToList(),
                new[] { Rebar.HookId(startHook), Rebar.HookId(endHook) },
                new[] { startHookOrient, endHookOrient });
            items.Add(item);
            return item;
        }
    }

    /// <summary>
    /// One item of a container; its layout values are set directly.
    /// </summary>
    public class RebarContainerItem
    {
        readonly List<Curve> curves;
        readonly ElementId[] hookTypeIds;
        readonly RebarHookOrientation[] hookOrientations;

        internal RebarContainerItem(ElementId rebarShapeId, ElementId barTypeId, XYZ normal, List<Curve> curves, ElementId[] hookTypeIds, RebarHookOrientation[] hookOrientations)
        {
            RebarShapeId = rebarShapeId;
            BarTypeId = barTypeId;
            Normal = normal;
            this.curves = curves;
            this.hookTypeIds = hookTypeIds;
            this.hookOrientations = hookOrientations;
        }

        public RebarLayoutRule LayoutRule { get; set; }

        public int NumberOfBarPositions { get; set; } = 1;

        public double ArrayLength { get; set; }

        public double MaxSpacing { get; set; }

        public bool BarsOnNormalSide { get; set; } = true;

        public bool IncludeFirstBar { get; set; } = true;

        public bool IncludeLastBar { get; set; } = true;

        public ElementId RebarShapeId { get; }

        public ElementId BarTypeId { get; }

        public XYZ Normal { get; }

        public ElementId GetHookTypeId(int end) => hookTypeIds[end];

        public RebarHookOrientation GetHookOrientation(int end) => hookOrientations[end];

        public IList<Curve> GetCenterlineCurves(bool adjustForSelfIntersection, bool suppressHooks, bool suppressBendRadius) => curves.ToList();

        public RebarBendData GetBendData() => new RebarBendData();
    }

    public class AreaReinforcement : Element
    {
        readonly ElementId hostId;

        /// <summary>Setup: area reinforcement on host.</summary>
        public AreaReinforcement(Document document, Element host) : base(document, BuiltInCategory.OST_AreaRein)
        {
            hostId = host.Id;
        }

        public ElementId GetHostId() => hostId;
    }

    /// <summary>
    /// Walls, floors, columns, framing and foundations host bars.
    /// </summary>
    public class RebarHostData
    {
        static readonly BuiltInCategory[] hostCategories =
        {
            BuiltInCategory.OST_Walls, BuiltInCategory.OST_Floors, BuiltInCategory.OST_StructuralColumns,
            BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_StructuralFoundation
        };
        readonly Element host;

        RebarHostData(Element host)
        {
            this.host = host;
        }

        public static bool IsValidHost(Element element) => element != null && hostCategories.Contains(element.Category);

        /// <summary>Null for an element that is not a valid host.</summary>
        public static RebarHostData GetRebarHostData(Element host) => IsValidHost(host) ? new RebarHostData(host) : null;

        public IList<Rebar> GetRebarsInHost() => new FilteredElementCollector(host.Document).OfType<Rebar>().Where(r => r.GetHostId().Equals(host.Id)).ToList();

        public IList<AreaReinforcement> GetAreaReinforcementsInHost() =>
            new FilteredElementCollector(host.Document).OfType<AreaReinforcement>().Where(a => a.GetHostId().Equals(host.Id)).ToList();
    }
}
