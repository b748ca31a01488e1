/*
 * Finds a shared parameter by first taking the first non-type element that the named shared
 * parameter applies to, then reading that element's parameter by GUID. It returns null for a null
 * document, an empty name or no matching element. It also returns null when the name matches but
 * the GUID does not.
 */
using System;
using System.ComponentModel.Design;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LibraryRevit
{
    public class ManageParameters
    {
        public static Parameter GetSharedParameter(Document doc, string parameterName, Guid parGuid)
        {
            if (doc == null) { return null; }

            if (parameterName == string.Empty) { return null; }

            var sharedParameterRule = new SharedParameterApplicableRule(parameterName);
            var parameterFilter = new ElementParameterFilter(sharedParameterRule);
            var elementCollector = new FilteredElementCollector(doc);
            elementCollector.WhereElementIsNotElementType();
            Element element = elementCollector.WherePasses(parameterFilter).ToElements().FirstOrDefault();

            if (element == null) { return null; }

            Parameter parameter = element.get_Parameter(parGuid);

            return parameter;
        }

    }
}
