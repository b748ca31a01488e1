/*
 * Holds ISelectionFilter implementations passed to Revit picking calls such as PickObjects, where
 * AllowElement decides which elements the user may pick. Each filter accepts elements by runtime
 * type, and one also checks the bar count. Every AllowReference returns false, so no reference to
 * a face, edge or other part of an element is accepted.
 */
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;

namespace LibraryRevit
{
    /// <summary>
    /// Revit Selection Elements Filters
    /// </summary>
    public class SelectionFilters
    {
        /// <summary>
        /// Concrete Filters
        /// </summary>
        public class ConcreteSelectionFilter : ISelectionFilter
        {
            /// <summary>
            /// Accepts any element Revit reports as able to host rebar, which lets
            /// ReturRebarSelection read host data from every picked element.
            /// </summary>
            public bool AllowElement(Element element)
            {
                if (RebarHostData.IsValidHost(element))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            /// <summary>
            /// Returning false rejects every sub-element reference, so picks by whole element go
            /// through AllowElement.
            /// </summary>
            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }


        /// <summary>
        /// Accepts Rebar elements only; containers and area reinforcement are rejected.
        /// </summary>
        public class RebarSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element is Rebar)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts the three reinforcement kinds, Rebar, RebarContainer and AreaReinforcement, for
        /// the direct pick in ReturRebarSelection.
        /// </summary>
        public class RebarAllTypeFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element is Rebar || element is RebarContainer || element is AreaReinforcement)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        /// <summary>
        /// Works like RebarAllTypeFilter but without area reinforcement.
        /// </summary>
        public class RebarAndRebarContainerSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element is Rebar || element is RebarContainer)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts only rebar containers.
        /// </summary>
        public class RebarContainerSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element is RebarContainer)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts only Rebar sets holding more than one bar. Quantity 5 passes, Quantity 1 fails,
        /// and non-Rebar elements fail.
        /// </summary>
        public class RebarGroupSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element is Rebar)
                {
                    Rebar rebar = element as Rebar;
                    if (rebar.Quantity > 1)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }


        /// <summary>
        /// Accepts only detail lines, which are view-specific, and rejects model lines.
        /// </summary>
        public class DetailLineSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element is DetailLine)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts only model lines; detail lines are rejected even though both are curve elements.
        /// </summary>
        public class ModelLineSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element is ModelLine)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }
    }
}
