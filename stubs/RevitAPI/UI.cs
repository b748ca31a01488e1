// Stand-in for the Revit API (Autodesk.Revit.UI, its Selection and Autodesk.Revit.Exceptions), which
// can't be had here: a ribbon kept in memory, and picks that the caller lays out beforehand.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class RibbonPanel
    {
        internal RibbonPanel(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class UIControlledApplication
    {
        readonly Dictionary<string, List<RibbonPanel>> tabs = new Dictionary<string, List<RibbonPanel>>();

        /// <summary>Throws when the tab exists.</summary>
        public void CreateRibbonTab(string tabName)
        {
            if (tabs.ContainsKey(tabName))
            {
                throw new ArgumentException("The tab " + tabName + " already exists.");
            }
            tabs.Add(tabName, new List<RibbonPanel>());
        }

        public List<RibbonPanel> GetRibbonPanels(string tabName) => tabs[tabName].ToList();

        /// <summary>Throws when the tab already has a panel of that name.</summary>
        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            if (tabs[tabName].Any(p => p.Name == panelName))
            {
                throw new ArgumentException("The panel " + panelName + " already exists.");
            }
            RibbonPanel panel = new RibbonPanel(panelName);
            tabs[tabName].Add(panel);
            return panel;
        }
    }

    public class UIApplication
    {
        /// <summary>Setup: null stands for no open document.</summary>
        public UIApplication(UIDocument activeUIDocument)
        {
            ActiveUIDocument = activeUIDocument;
        }

        public UIDocument ActiveUIDocument { get; }
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
        }

        public Document Document { get; }

        public Selection.Selection Selection { get; } = new Selection.Selection();
    }

    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    public static class TaskDialog
    {
        /// <summary>Writes the title and the message to the console.</summary>
        public static void Show(string title, string mainInstruction)
        {
            Console.WriteLine(title + ": " + mainInstruction);
        }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType { Element }

    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);

        bool AllowReference(Reference reference, XYZ position);
    }

    /// <summary>
    /// The person who picks is stood in for by ToPick: a pick gives those of its elements that the
    /// filter allows, and throws as a cancelled pick does when none is left.
    /// </summary>
    public class Selection
    {
        /// <summary>Setup: the elements the person will pick.</summary>
        public List<Element> ToPick { get; } = new List<Element>();

        public Reference PickObject(ObjectType objectType, string statusPrompt) => Pick(null).First();

        public IList<Reference> PickObjects(ObjectType objectType, string statusPrompt) => Pick(null);

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt) => Pick(selectionFilter);

        IList<Reference> Pick(ISelectionFilter filter)
        {
            List<Reference> picked = ToPick.Where(e => filter == null || filter.AllowElement(e)).Select(e => new Reference(e)).ToList();
            if (picked.Count == 0)
            {
                throw new Exceptions.OperationCanceledException();
            }
            return picked;
        }
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class OperationCanceledException : Exception
    {
        public OperationCanceledException() : base("The pick was cancelled.")
        {
        }
    }
}
