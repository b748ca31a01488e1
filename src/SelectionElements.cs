/*
 * Gets Revit elements either by letting the user pick them or by collecting them from the
 * document, and returns them as lists. The two rebar methods share one option code. 0 picks host
 * elements through ConcreteSelectionFilter and gathers the reinforcement they contain, 1 picks
 * reinforcement directly through a filter, 2 collects from the active view, and 3 collects from
 * the whole document; any other value gives an empty list. Both methods catch every exception,
 * including the one Revit raises when the user cancels a pick, and return null, so callers must
 * tell null apart from empty.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using static Autodesk.Revit.UI.Selection.Selection;
using static LibraryRevit.SelectionFilters;

namespace LibraryRevit
{
    /// <summary>
    /// Universal methods to select objects and received values
    /// </summary>
    public class SelectionElements
    {
        /// <summary>
        /// Select Revit element
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="sel"></param>
        /// <returns></returns>
        public static Element SelectElement(Document doc, Selection sel)
        {
            // PickObject waits until the user picks one element. Cancelling throws, and nothing
            // here catches it, so the exception reaches the caller.
            var val = sel.PickObject(ObjectType.Element, "Seleccionar Elementos Host");
            var hostElement = doc.GetElement(val);

            return hostElement;
        }

        /// <summary>
        /// Select Revit elements
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="sel"></param>
        /// <returns></returns>
        public static List<Element> SelectElements(Document doc, Selection sel)
        {
            IList<Reference> val = sel.PickObjects(ObjectType.Element, "Seleccionar Elementos Host");
            // Each picked reference is resolved through the document, and the list keeps the order
            // of the picks.
            List<Element> elements = val.Select(x => doc.GetElement(x)).ToList();

            return elements;
        }

        /// <summary>
        /// Select elements contain rebar or AreaRebar
        /// </summary>
        /// <param name="selection"></param>
        /// <param name="doc"></param>
        /// <param name="optionSelection"></param>
        /// <returns></returns>
        public static List<Element> ReturRebarSelection(Selection selection, Document doc, int optionSelection)
        {
            // Stays empty if optionSelection matches no branch.
            List<Element> elements = new List<Element>();
            try
            {
                //Select multiple Host
                if (optionSelection == 0)
                {
                    List<Element> listHost = new List<Element>();
                    ConcreteSelectionFilter concreteFilter = new ConcreteSelectionFilter();
                    IList<Reference> selectionItems = selection.PickObjects(ObjectType.Element,
                        concreteFilter, "Select Elements that contain Reinforcement");

                    listHost = selectionItems.Select(x => doc.GetElement(x)).ToList();
                    foreach (var item in listHost)
                    {
                        // The concrete filter lets only valid rebar hosts be picked, so
                        // GetRebarHostData is called on hosts only. Its data is read twice: once
                        // for bars and once for area reinforcement.
                        var rebarsInHost = RebarHostData.GetRebarHostData(item).GetRebarsInHost().Cast<Element>().ToList();
                        var areaRebarsInHost = RebarHostData.GetRebarHostData(item).GetAreaReinforcementsInHost().Cast<Element>().ToList();
                        // Rebar and area reinforcement go into one list, and Union drops repeats
                        // under default equality. The later Union does the same across hosts, so
                        // host A with 2 bars and host B with 3 bars give 5 elements.
                        var listAllRebar = rebarsInHost.Union(areaRebarsInHost).ToList();
                        if (listAllRebar.Count == 0)
                            continue;
                        elements = elements.Union(listAllRebar).ToList();
                    }
                    return elements;
                }

                //Select multiples rebars of Concrete
                if (optionSelection == 1)
                {
                    RebarAllTypeFilter rebarFilter = new RebarAllTypeFilter();
                    IList<Reference> selectionItems = selection.PickObjects(ObjectType.Element,
                        rebarFilter, "Select model reinforcements");
                    elements = selectionItems.Select(x => doc.GetElement(x)).ToList();
                    return elements;

                }


                //Select all rebars in active view or full project
                if (optionSelection == 2 || optionSelection == 3)
                {
                    // Option 3 keeps this document-wide collector; option 2 swaps it for one
                    // limited to elements visible in the active view.
                    var collector = new FilteredElementCollector(doc);
                    if (optionSelection == 2)
                        collector = new FilteredElementCollector(doc, doc.ActiveView.Id);
                    List<BuiltInCategory> categorias = new List<BuiltInCategory>()
                                {
                                    BuiltInCategory.OST_Rebar,
                                    BuiltInCategory.OST_AreaRein,
                                };
                    ElementMulticategoryFilter filter = new ElementMulticategoryFilter(categorias);
                    // Type elements are excluded, so only placed rebar and area reinforcement
                    // instances are returned.
                    elements = collector.WhereElementIsNotElementType().WherePasses(filter).ToElements().ToList();
                    return elements;

                }
                return elements;
            }
            catch (Exception)
            {
                return null;
            }
        }



        /// <summary>
        /// Uses the same option codes as ReturRebarSelection but keeps bars only. Area
        /// reinforcement is never gathered from hosts, option 1 picks through RebarSelectionFilter,
        /// and options 2 and 3 also require the Rebar class.
        /// </summary>
        public static List<Element> ReturAloneRebarSelection(Selection selection, Document doc, int optionSelection)
        {
            List<Element> elements = new List<Element>();
            try
            {
                //Select multiple Host
                if (optionSelection == 0)
                {
                    List<Element> listHost = new List<Element>();
                    ConcreteSelectionFilter concreteFilter = new ConcreteSelectionFilter();
                    IList<Reference> selectionItems = selection.PickObjects(ObjectType.Element,
                        concreteFilter, "Select Elements that contain Reinforcement");

                    listHost = selectionItems.Select(x => doc.GetElement(x)).ToList();
                    foreach (var item in listHost)
                    {
                        var rebarsInHost = RebarHostData.GetRebarHostData(item).GetRebarsInHost().Cast<Element>().ToList();
                        // The first host's list is taken as is; later hosts are merged with Union,
                        // which drops repeats.
                        if (elements.Any())
                            elements = elements.Union(rebarsInHost).ToList();
                        else
                            elements = rebarsInHost;
                    }
                    return elements;
                }

                //Select multiples rebars of Concrete
                if (optionSelection == 1)
                {
                    RebarSelectionFilter rebarFilter = new RebarSelectionFilter();
                    IList<Reference> selectionItems = selection.PickObjects(ObjectType.Element,
                        rebarFilter, "Select model reinforcements");
                    elements = selectionItems.Select(x => doc.GetElement(x)).ToList();
                    return elements;

                }


                //Select all rebars in active view or full project
                if (optionSelection == 2 || optionSelection == 3)
                {
                    var collector = new FilteredElementCollector(doc);
                    if (optionSelection == 2)
                        collector = new FilteredElementCollector(doc, doc.ActiveView.Id);
                    List<BuiltInCategory> categorias = new List<BuiltInCategory>()
                                {
                                    BuiltInCategory.OST_Rebar,
                                };
                    ElementMulticategoryFilter filter = new ElementMulticategoryFilter(categorias);
                    // OfClass(typeof(Rebar)) keeps only Rebar objects out of the OST_Rebar
                    // category.
                    elements = collector.WhereElementIsNotElementType().WherePasses(filter).OfClass(typeof(Rebar)).ToElements().ToList();
                    return elements;

                }
                return elements;
            }
            catch (Exception)
            {
                // Any failure, including a cancelled pick, returns null rather than a partial
                // list.
                return null;
            }
        }


        /// <summary>
        /// Get Parameter form first rebar element of model
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="parametersGuid"></param>
        /// <returns></returns>
        public static Parameter GetParameterOfFirtsRebar(Document doc, Guid parametersGuid)
        {

            // A null document gives null instead of an exception.
            if (doc == null)
                return null;

            // FirstElement returns whichever matching Rebar instance the collector yields first,
            // or null when the document has none.
            Element firstRebar = new FilteredElementCollector(doc)
              .OfCategory(BuiltInCategory.OST_Rebar)
              .OfClass(typeof(Rebar))
              .WhereElementIsNotElementType()
              .FirstElement();

            if (firstRebar == null)
                return null;
            // get_Parameter returns null when that rebar has no parameter with this GUID, so
            // callers must check the result.
            Parameter parameter = firstRebar.get_Parameter(parametersGuid);


            return parameter;


        }

    }
}
