/*
 * Tests picking, bar gathering and the selection filters against one fixed scene. Bars a and b sit
 * on the model's host, bar c on a second wall host, and a container and an area reinforcement also
 * sit on the model's host. A floor-plan view is active and shows only a, the container and the
 * area reinforcement. Gather loads the picks into the Selection object and calls one of the two
 * gathering methods with an option number, so each expected list can be read against what was
 * picked, what is visible and what exists in the document.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using Xunit;
using static LibraryRevit.SelectionFilters;

namespace LibraryRevit.Tests
{
    /// <summary>
    /// Picking and gathering bars, and the selection filters.
    /// </summary>
    public class SelectionTests
    {
        readonly Model model = new Model();
        /// <summary>
        /// Its ToPick list stands for what the user picks; with the list empty, a pick throws the
        /// cancel exception.
        /// </summary>
        readonly Selection selection = new Selection();
        readonly Element otherHost;
        readonly Rebar a, b, c;
        readonly RebarContainer container;
        readonly AreaReinforcement area;

        /// <summary>
        /// Putting c on another host and showing only three elements is what separates the results
        /// of the different options.
        /// </summary>
        public SelectionTests()
        {
            otherHost = new Element(model.Doc, BuiltInCategory.OST_Walls);
            a = model.Bar();
            b = model.Bar();
            c = model.Bar(host: otherHost);
            container = new RebarContainer(model.Doc, model.Host);
            area = new AreaReinforcement(model.Doc, model.Host);
            model.Doc.ActiveView = new View(model.Doc, ViewType.FloorPlan);
            foreach (Element shown in new Element[] { a, container, area })
            {
                model.Doc.ActiveView.ShownIds.Add(shown.Id);
            }
        }

        /// <summary>
        /// Picks are cleared first because the selection field is shared by all calls within one
        /// test. alone chooses ReturAloneRebarSelection, which returns bars only.
        /// </summary>
        List<Element> Gather(bool alone, int option, params Element[] picked)
        {
            selection.ToPick.Clear();
            selection.ToPick.AddRange(picked);
            return alone ? SelectionElements.ReturAloneRebarSelection(selection, model.Doc, option)
                : SelectionElements.ReturRebarSelection(selection, model.Doc, option);
        }

        [Fact]
        public void PickedElementsAreGivenAndACancelReachesTheCaller()
        {
            selection.ToPick.AddRange(new Element[] { model.Host, a });

            Assert.Same(model.Host, SelectionElements.SelectElement(model.Doc, selection));
            Assert.Equal(new Element[] { model.Host, a }, SelectionElements.SelectElements(model.Doc, selection));
            selection.ToPick.Clear();
            Assert.Throws<Autodesk.Revit.Exceptions.OperationCanceledException>(() => SelectionElements.SelectElement(model.Doc, selection));
        }

        [Fact]
        public void BarsAndAreaReinforcementAreGatheredByOption()
        {
            // Option 0 expands picked hosts into their reinforcement: picks Host, otherHost, Host,
            // a give a, b, area, c, with nothing repeated. Option 1 keeps the picked reinforcement
            // and drops the host. Option 2 gives what is visible, option 3 everything in the
            // document, and option 4 nothing. Option 0 with no picks gives null.
            Assert.Equal(new Element[] { a, b, area, c }, Gather(false, 0, model.Host, otherHost, model.Host, a));
            Assert.Equal(new Element[] { a, container, area }, Gather(false, 1, a, container, area, model.Host));
            Assert.Equal(new Element[] { a, container, area }, Gather(false, 2));
            Assert.Equal(new Element[] { a, b, c, container, area }, Gather(false, 3));
            Assert.Empty(Gather(false, 4));
            Assert.Null(Gather(false, 0));
        }

        [Fact]
        public void OnlyBarsAreGatheredByOption()
        {
            // Bars only: the container and area reinforcement are dropped, -1 gives an empty list,
            // and picking only the container gives null rather than an empty list.
            Assert.Equal(new Element[] { a, b, c }, Gather(true, 0, model.Host, otherHost, model.Host));
            Assert.Equal(new Element[] { a }, Gather(true, 1, a, container, area));
            Assert.Equal(new Element[] { a }, Gather(true, 2));
            Assert.Equal(new Element[] { a, b, c }, Gather(true, 3));
            Assert.Empty(Gather(true, -1));
            Assert.Null(Gather(true, 1, container));
        }

        [Fact]
        public void ParameterOfTheFirstBar()
        {
            // A null document and an empty document both give null; otherwise the result is the
            // very Length parameter object of bar a.
            Assert.Null(SelectionElements.GetParameterOfFirtsRebar(null, SharedParametersGuid.Length));
            Assert.Null(SelectionElements.GetParameterOfFirtsRebar(new Model().Doc, SharedParametersGuid.Length));
            Assert.Same(a.get_Parameter(SharedParametersGuid.Length), SelectionElements.GetParameterOfFirtsRebar(model.Doc, SharedParametersGuid.Length));
        }

        [Fact]
        public void FiltersAllowWhatTheySayAndRefuseReferences()
        {
            Rebar set = model.Bar();
            set.GetShapeDrivenAccessor().SetLayoutAsFixedNumber(3, 1.0, true, true, true);
            DetailLine detailLine = new DetailLine(model.Doc);
            ModelLine modelLine = new ModelLine(model.Doc);
            // set holds three bars and a holds one, which is the difference
            // RebarGroupSelectionFilter is tested on.
            Element[] all = { model.Host, a, set, container, area, detailLine, modelLine };
            var allowed = new Dictionary<ISelectionFilter, Element[]>
            {
                { new ConcreteSelectionFilter(), new[] { model.Host } },
                { new RebarSelectionFilter(), new Element[] { a, set } },
                { new RebarAllTypeFilter(), new Element[] { a, set, container, area } },
                { new RebarAndRebarContainerSelectionFilter(), new Element[] { a, set, container } },
                { new RebarContainerSelectionFilter(), new Element[] { container } },
                { new RebarGroupSelectionFilter(), new Element[] { set } },
                { new DetailLineSelectionFilter(), new Element[] { detailLine } },
                { new ModelLineSelectionFilter(), new Element[] { modelLine } }
            };

            foreach (var filter in allowed)
            {
                // Each filter must allow exactly its listed elements, in array order, and must
                // refuse any reference.
                Assert.Equal(filter.Value, Array.FindAll(all, filter.Key.AllowElement));
                Assert.False(filter.Key.AllowReference(new Reference(a), XYZ.BasisZ));
            }
        }
    }
}
