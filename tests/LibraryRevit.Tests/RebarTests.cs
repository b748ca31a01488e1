/*
 * Tests the Rebars helpers against a small in-memory model: copying a layout rule from a bar or a
 * container item, copying parameters under two different rules, splitting one bar out of a
 * shape-driven or free-form set, making a bar from a father bar and new curves, and breaking a
 * container into separate bars. Each test builds its elements through the model field, calls one
 * Rebars method, then compares the results through the string helpers, so a whole geometry or
 * layout is checked with one equality. AssertMadeLike holds the type, host and hook checks that
 * every derived bar must pass.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace LibraryRevit.Tests
{
    /// <summary>
    /// Layout and parameter copies between bars, and bar sets and containers split into bars.
    /// </summary>
    public class RebarTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so every test starts from its own
        /// fresh model with no elements left over from another test.
        /// </summary>
        readonly Model model = new Model();

        /// <summary>
        /// Writes each curve as its two endpoints joined by spaces; for example, a unit segment
        /// along X at height 2 becomes "(0,0,2)-(1,0,2)".
        /// </summary>
        static string Points(IEnumerable<Curve> curves) =>
            string.Join(" ", curves.Select(c => string.Format("({0},{1},{2})-({3},{4},{5})",
                c.GetEndPoint(0).X, c.GetEndPoint(0).Y, c.GetEndPoint(0).Z, c.GetEndPoint(1).X, c.GetEndPoint(1).Y, c.GetEndPoint(1).Z)));

        /// <summary>
        /// Reads the curves at bar position 0 with the same flags on every call, so strings taken
        /// from different bars can be compared.
        /// </summary>
        static string Curves(Rebar bar) => Points(bar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0));

        /// <summary>
        /// Joins seven values in this order: rule, number of positions, maximum spacing, array
        /// length, bars on normal side, include first, include last. For example, "FixedNumber 3
        /// 0.3 0.6 True True True" means 3 positions, 0.3 spacing over a length of 0.6, with all
        /// flags set.
        /// </summary>
        static string Layout(Rebar bar)
        {
            RebarShapeDrivenAccessor accessor = bar.GetShapeDrivenAccessor();
            return string.Join(" ", bar.LayoutRule, bar.NumberOfBarPositions, bar.MaxSpacing, accessor.ArrayLength,
                accessor.BarsOnNormalSide, bar.IncludeFirstBar, bar.IncludeLastBar);
        }

        /// <summary>
        /// The host is passed in rather than read from the father, so the same check also works
        /// when the source is a set whose children must land on the model's host; ends 0 and 1 are
        /// both compared.
        /// </summary>
        static void AssertMadeLike(Rebar father, Rebar child, Element host)
        {
            Assert.Equal(father.GetTypeId(), child.GetTypeId());
            Assert.Equal(host.Id, child.GetHostId());
            for (int end = 0; end < 2; end++)
            {
                Assert.Equal(father.GetHookTypeId(end), child.GetHookTypeId(end));
                Assert.Equal(father.GetHookOrientation(end), child.GetHookOrientation(end));
            }
        }

        [Fact]
        public void LayoutIsCopiedFromABarForEachRule()
        {
            // Each rule gets a different pattern of booleans, so a copy that dropped or swapped
            // any flag would change the Layout string.
            var layouts = new List<Action<RebarShapeDrivenAccessor>>
            {
                l => l.SetLayoutAsFixedNumber(4, 0.9, false, true, false),
                l => l.SetLayoutAsMaximumSpacing(0.25, 1.0, true, false, true),
                l => l.SetLayoutAsMinimumClearSpacing(0.3, 1.0, false, true, true),
                l => l.SetLayoutAsNumberWithSpacing(5, 0.2, true, true, false)
            };
            foreach (var layout in layouts)
            {
                Rebar father = model.Bar();
                Rebar child = model.Bar();
                // Only the father gets the layout; the child keeps the default from model.Bar(),
                // so equal strings show that the layout was copied.
                layout(father.GetShapeDrivenAccessor());

                Rebars.CopyLayoutRule(father, child);

                Assert.Equal(Layout(father), Layout(child));
            }

            // A father that was never given a layout must leave the target's existing layout as it
            // was: kept's fixed-number layout of 3 bars over 0.5 is recorded before the call and
            // compared after it.
            Rebar single = model.Bar();
            Rebar kept = model.Bar();
            kept.GetShapeDrivenAccessor().SetLayoutAsFixedNumber(3, 0.5, true, true, true);
            string before = Layout(kept);
            Rebars.CopyLayoutRule(single, kept);
            Assert.Equal(before, Layout(kept));
        }

        [Fact]
        public void LayoutIsCopiedFromAContainerItem()
        {
            RebarContainer container = new RebarContainer(model.Doc, model.Host);
            RebarContainerItem item = container.AppendItemFromCurvesAndShape(model.Shape, model.Bar12, null, null, XYZ.BasisZ,
                Model.Polyline(0, 0, 1, 0), RebarHookOrientation.Left, RebarHookOrientation.Left);
            // These three values stay the same while the rule changes, so the expected strings
            // differ only in their first word.
            item.ArrayLength = 1.0;
            item.BarsOnNormalSide = false;
            item.IncludeLastBar = false;
            var rules = new Dictionary<RebarLayoutRule, string>
            {
                { RebarLayoutRule.FixedNumber, "FixedNumber 5 0.25 1 False True False" },
                { RebarLayoutRule.MaximumSpacing, "MaximumSpacing 5 0.25 1 False True False" },
                { RebarLayoutRule.MinimumClearSpacing, "MinimumClearSpacing 5 0.25 1 False True False" },
                { RebarLayoutRule.NumberWithSpacing, "NumberWithSpacing 5 0.25 1 False True False" }
            };
            foreach (var rule in rules)
            {
                // Count and spacing are set again after every rule change, and the expected
                // strings assume 5 positions at 0.25 whatever the rule is.
                item.LayoutRule = rule.Key;
                item.NumberOfBarPositions = 5;
                item.MaxSpacing = 0.25;
                Rebar child = model.Bar();

                Rebars.CopyLayoutRule(item, child);

                Assert.Equal(rule.Value, Layout(child));
            }
        }

        [Fact]
        public void ParametersAreCopiedByTheirRules()
        {
            // Cover (double) and Count (integer) are bound to the rebar category, so they are
            // found by name with LookupParameter rather than by a shared GUID.
            model.Doc.BindParameter("Cover", StorageType.Double, Guid.Empty, BuiltInCategory.OST_Rebar);
            model.Doc.BindParameter("Count", StorageType.Integer, Guid.Empty, BuiltInCategory.OST_Rebar);
            Rebar father = model.Bar();
            father.get_Parameter(SharedParametersGuid.Mark).Set("M1");
            father.get_Parameter(SharedParametersGuid.Length).Set(2.5);
            father.get_Parameter(SharedParametersGuid.DimA).Set("1.0");
            // DimA is made read-only and DimB not user-modifiable; these are the two cases that
            // the copy rules treat differently.
            father.get_Parameter(SharedParametersGuid.DimA).IsReadOnly = true;
            father.get_Parameter(SharedParametersGuid.DimB).Set("2.0");
            father.get_Parameter(SharedParametersGuid.DimB).UserModifiable = false;
            father.LookupParameter("Cover").Set(0.1);
            father.LookupParameter("Count").Set(3);
            // The three built-in length values are set only to check that CopyOnlyParameters
            // leaves them empty on the target.
            father.get_Parameter(BuiltInParameter.REBAR_ElEM_LENGTH).Set(4.0);
            father.get_Parameter(BuiltInParameter.REBAR_ELEM_ARRAY_LENGTH).Set(4.0);
            father.get_Parameter(BuiltInParameter.REBAR_ELEM_DIMENSION_LENGTH).Set(4.0);
            father.EnableHookLengthOverride(true);

            // CopyOnlyParameters carries Mark, Length, Cover and the hook-length override. It
            // leaves DimA, DimB, the integer Count and the built-in lengths without values.
            Rebar onlyProject = model.Bar();
            Rebars.CopyOnlyParameters(father, onlyProject);
            Assert.Equal("M1", onlyProject.get_Parameter(SharedParametersGuid.Mark).AsString());
            Assert.Equal(2.5, onlyProject.get_Parameter(SharedParametersGuid.Length).AsDouble());
            Assert.Equal(0.1, onlyProject.LookupParameter("Cover").AsDouble());
            Assert.True(onlyProject.IsHookLengthOverrideEnabled());
            Assert.All(new[] { SharedParametersGuid.DimA, SharedParametersGuid.DimB }, g => Assert.False(onlyProject.get_Parameter(g).HasValue));
            Assert.False(onlyProject.LookupParameter("Count").HasValue);
            Assert.All(new[] { BuiltInParameter.REBAR_ElEM_LENGTH, BuiltInParameter.REBAR_ELEM_ARRAY_LENGTH, BuiltInParameter.REBAR_ELEM_DIMENSION_LENGTH },
                p => Assert.False(onlyProject.get_Parameter(p).HasValue));

            // CopyParameters carries Mark and DimB but not the read-only DimA nor Cover, which is
            // the reverse of the first rule for Cover and DimB.
            Rebar shared = model.Bar();
            Rebars.CopyParameters(father, shared);
            Assert.Equal("M1", shared.get_Parameter(SharedParametersGuid.Mark).AsString());
            Assert.Equal("2.0", shared.get_Parameter(SharedParametersGuid.DimB).AsString());
            Assert.False(shared.get_Parameter(SharedParametersGuid.DimA).HasValue);
            Assert.False(shared.LookupParameter("Cover").HasValue);

            // fatherId is attached to the father, while childId belongs to no bar; SetParameter
            // copies the integer Count value 3 but leaves the ElementId target without a value.
            Parameter fatherId = father.AddParameter(new Parameter("Host", StorageType.ElementId, BuiltInParameter.INVALID));
            Parameter childId = new Parameter("Host", StorageType.ElementId, BuiltInParameter.INVALID);
            Rebars.SetParameter(father.LookupParameter("Count"), shared.LookupParameter("Count"));
            Rebars.SetParameter(fatherId, childId);
            Assert.Equal(3, shared.LookupParameter("Count").AsInteger());
            Assert.False(childId.HasValue);
        }

        [Fact]
        public void ShapeDrivenSetIsSplitWhereEachBarStood()
        {
            Rebar set = model.Bar();
            // Three bars over an array length of 2 gives a spacing of 2/(3-1) = 1, so position 2
            // lies at offset 2, which is why the expected child curves sit at z=2.
            set.GetShapeDrivenAccessor().SetLayoutAsFixedNumber(3, 2.0, true, true, true);
            set.get_Parameter(SharedParametersGuid.Mark).Set("S1");

            // The child must be a single bar (Quantity 1) that is registered in the document, with
            // the set's shape and Mark.
            Rebar child = Rebars.CreateRebarToRebarGroup(model.Doc, set, 2);

            Assert.Same(child, model.Doc.GetElement(child.Id));
            Assert.Equal("(0,0,2)-(1,0,2) (1,0,2)-(1,1,2)", Curves(child));
            Assert.Equal(set.GetShapeId(), child.GetShapeId());
            Assert.Equal(1, child.Quantity);
            Assert.Equal("S1", child.get_Parameter(SharedParametersGuid.Mark).AsString());
            AssertMadeLike(set, child, model.Host);
        }

        [Fact]
        public void FreeFormSetIsSplitByItsWorkshopInstructions()
        {
            // A straight loop and an L-shaped loop; index 1 picks the L, running from (0,1)
            // through (2,1) to (2,3).
            IList<CurveLoop> loops = new List<CurveLoop>
            {
                CurveLoop.Create(Model.Polyline(0, 0, 2, 0)),
                CurveLoop.Create(Model.Polyline(0, 1, 2, 1, 2, 3))
            };
            Rebar set = Rebar.CreateFreeForm(model.Doc, model.Bar20, model.Host, loops, out _);
            // A hook on end 1 facing Right, so AssertMadeLike checks that the hook carries over to
            // the split bar.
            set.SetHookTypeId(1, model.Hook.Id);
            set.SetHookOrientation(1, RebarHookOrientation.Right);
            set.get_Parameter(SharedParametersGuid.Mark).Set("F1");

            // With default workshop instructions, the split bar stays free-form.
            Rebar straight = Rebars.CreateRebarToRebarGroup(model.Doc, set, 1);
            Assert.False(straight.IsRebarShapeDriven());
            Assert.Equal("(0,1,0)-(2,1,0) (2,1,0)-(2,3,0)", Curves(straight));
            Assert.Equal("F1", straight.get_Parameter(SharedParametersGuid.Mark).AsString());
            AssertMadeLike(set, straight, model.Host);

            // Once the instructions are Bent, splitting returns null until a shape is set at index
            // 1; after that the child is shape-driven with that shape and a Z normal.
            set.GetFreeFormAccessor().WorkshopInstructions = RebarWorkInstructions.Bent;
            Assert.Null(Rebars.CreateRebarToRebarGroup(model.Doc, set, 1));
            set.GetFreeFormAccessor().SetShapeIdAtIndex(1, model.Shape.Id);

            Rebar bent = Rebars.CreateRebarToRebarGroup(model.Doc, set, 1);
            Assert.Equal(model.Shape.Id, bent.GetShapeId());
            Assert.True(bent.GetShapeDrivenAccessor().Normal.IsAlmostEqualTo(XYZ.BasisZ));
            Assert.Equal("(0,1,0)-(2,1,0) (2,1,0)-(2,3,0)", Curves(bent));
            Assert.Equal("F1", bent.get_Parameter(SharedParametersGuid.Mark).AsString());
            AssertMadeLike(set, bent, model.Host);
        }

        [Fact]
        public void BarIsMadeFromABarAndNewCurves()
        {
            // The father uses the Bar20 type; the new curves are a single segment of length 3
            // along Y.
            Rebar father = model.Bar(model.Bar20);
            List<Curve> curves = Model.Polyline(0, 0, 0, 3);

            Rebar child = Rebars.CreateRebarFromRebarAndCurvesAndShape(model.Doc, father, curves);

            Assert.Equal(Points(curves), Curves(child));
            Assert.Equal(father.GetShapeId(), child.GetShapeId());
            Assert.Same(father.GetShapeDrivenAccessor().Normal, child.GetShapeDrivenAccessor().Normal);
            AssertMadeLike(father, child, model.Host);
            // A free-form father gives null instead of a bar.
            Rebar freeForm = Rebar.CreateFreeForm(model.Doc, model.Bar12, model.Host, new[] { CurveLoop.Create(curves) }, out _);
            Assert.Null(Rebars.CreateRebarFromRebarAndCurvesAndShape(model.Doc, freeForm, curves));
        }

        [Fact]
        public void ContainerIsTakenApartIntoBars()
        {
            RebarContainer container = new RebarContainer(model.Doc, model.Host);
            container.get_Parameter(SharedParametersGuid.Mark).Set("C1");
            // The first item is straight, on Bar12, with a hook at end 0, laid out as a fixed
            // number of 3 over 0.6. The second item is an L on Bar20 with a hook at end 1.
            RebarContainerItem first = container.AppendItemFromCurvesAndShape(model.Shape, model.Bar12, model.Hook, null, XYZ.BasisZ,
                Model.Polyline(0, 0, 1, 0), RebarHookOrientation.Right, RebarHookOrientation.Left);
            first.LayoutRule = RebarLayoutRule.FixedNumber;
            first.NumberOfBarPositions = 3;
            first.ArrayLength = 0.6;
            container.AppendItemFromCurvesAndShape(model.Shape, model.Bar20, null, model.Hook, XYZ.BasisZ,
                Model.Polyline(0, 2, 1, 2, 1, 3), RebarHookOrientation.Left, RebarHookOrientation.Right);

            // Afterwards the document holds exactly two bars and the container is empty. Each bar
            // takes its item's curves, type, hooks and layout, and the container's Mark.
            Rebars.CreateRebarsFromRebarContainer(model.Doc, container);

            // The assertions index bars[0] and bars[1] in item order, so they rely on the
            // collector returning bars in creation order.
            Rebar[] bars = new FilteredElementCollector(model.Doc).OfClass(typeof(Rebar)).Cast<Rebar>().ToArray();
            Assert.Equal(2, bars.Length);
            Assert.Equal(0, container.ItemsCount);
            Assert.Equal("(0,0,0)-(1,0,0)", Curves(bars[0]));
            Assert.Equal("(0,2,0)-(1,2,0) (1,2,0)-(1,3,0)", Curves(bars[1]));
            // A spacing of 0.3 follows from 0.6/(3-1).
            Assert.Equal("FixedNumber 3 0.3 0.6 True True True", Layout(bars[0]));
            Assert.Equal(new[] { model.Bar12.Id, model.Bar20.Id }, bars.Select(b => b.GetTypeId()));
            Assert.Equal(new[] { model.Hook.Id, ElementId.InvalidElementId }, new[] { bars[0].GetHookTypeId(0), bars[0].GetHookTypeId(1) });
            Assert.Equal(RebarHookOrientation.Right, bars[1].GetHookOrientation(1));
            Assert.All(bars, b => Assert.Equal(model.Host.Id, b.GetHostId()));
            Assert.All(bars, b => Assert.Equal(model.Shape.Id, b.GetShapeId()));
            Assert.All(bars, b => Assert.Equal("C1", b.get_Parameter(SharedParametersGuid.Mark).AsString()));
        }
    }
}
