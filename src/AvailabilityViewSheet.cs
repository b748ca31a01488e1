/*
 * Enables a command only while a document is open and its active view is a sheet.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LibraryRevit
{
    public class AvailabilityViewSheet : IExternalCommandAvailability
    {
        public bool IsCommandAvailable(UIApplication a, CategorySet selectedCategories)
        {
            // With no open document, ActiveUIDocument is null, so it is checked before reading the
            // active view.
            if (a.ActiveUIDocument == null)
            {
                return false;
            }
            if (a.ActiveUIDocument.Document.ActiveView.ViewType == ViewType.DrawingSheet)
            {
                return true;
            }
            return false;
        }

    }
}
