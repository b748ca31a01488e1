/*
 * Keeps only the rebars whose mapped sheet is marked finished. A string of "rebarId,sheetId" pairs
 * joined by '/' is read from the RebarSheetSchema entity on the project information element. That
 * string is parsed once into a dictionary, and each rebar is then looked up in it. The sheet's
 * "Quaviria_Finalizado" integer must equal 1, and each failure counts as not approved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;

namespace LibraryRevit
{
    public class VerificationsRebar
    {

        public List<Rebar> IsSheetAprobed(Document doc,List<Rebar> listRebar)
        {
            List<Rebar> listReturn = new List<Rebar>();

            // First throws when the document has no project information element, and nothing here
            // catches it.
            Element pinformation = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_ProjectInformation).ToElements().First();

            string value = ReadEntityIdRebarIdSheet(doc, pinformation);
            Dictionary<string, string> dicValues = ReturnDictionaryIdRebarIdSheet(value);

            foreach (Rebar r in listRebar)
            {
                bool approved = IsSheetAprobed(doc, pinformation, r, dicValues);
                if (approved)
                {
                    listReturn.Add(r);
                }
            }

            return listReturn;
        }


        public bool IsSheetAprobed(Document doc,Element pinformation, Rebar r, Dictionary<string, string> dicValues)
        {
            try
            {
                if (dicValues.Count == 0)
                {
                    return false;
                }

                // The key is the rebar id's decimal text. For example, id 123 with the entry
                // "123,456" gives sheet 456. A missing key or a non-numeric value throws and ends
                // as false.
                long value = Convert.ToInt64(dicValues[r.Id.Value.ToString()]);
                ElementId idsheet = new ElementId(value);
                // When the element is not a sheet, the cast gives null, and the next call throws
                // into the catch.
                ViewSheet sheet = doc.GetElement(idsheet) as ViewSheet;

                Parameter p = sheet.LookupParameter("Quaviria_Finalizado");
                if (!p.HasValue)
                {
                    return false;
                }
                // Only 1 approves, and 0 or any other integer rejects.
                if (p.AsInteger() == 1)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }




        public string ReadEntityIdRebarIdSheet(Document doc,Element pinformation)
        {
            try
            {
                string fieldName = "RebarIdSheetId";

                Schema sc = Schema.Lookup(RebarSheetSchema.GuidSchema);
                Entity entity = pinformation.GetEntity(sc);
                string value = entity.Get<string>(sc.GetField(fieldName));

                return value;
            }
            catch (Exception)
            {
                // A null result parses to an empty dictionary, so every rebar is rejected.
                return null; 
            }
        }

        public Dictionary<string, string> ReturnDictionaryIdRebarIdSheet(string value)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            List<string> items = value == null ? new List<string>() : value.Split('/').ToList();

            if (string.IsNullOrEmpty(value))
            {
                return dict;
            }
            if (items == null)
            {
                return dict;
            }

            foreach (string item in items)
            {
                // In "10,20/11", the piece "11" has one part and is skipped, and "1,2,3" is
                // skipped too. A repeated rebar id makes Add throw, and neither this method nor
                // its caller catches that.
                List<string> itemsValue = item.Split(',').ToList();
                if (itemsValue.Count != 2)
                {
                    continue;
                }
                dict.Add(itemsValue[0],itemsValue[1]);
            }

            return dict;
        }
        

    }
}
