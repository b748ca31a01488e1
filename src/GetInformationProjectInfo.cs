using Autodesk.Revit.DB;
using System;
using System.Linq;

namespace LibraryRevit
{
    public class GetInformationProjectInfo
    {

        public static Element ReturnProjectInformation(Document doc)
        {
            Element pinformation = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_ProjectInformation).ToElements().First();
            return pinformation;
        }

        /// <summary>
        /// Returns false only when the stored mode is exactly "Suma de Lados". An unloaded schema
        /// or any other text gives true.
        /// </summary>
        public static bool IsLongitudFehab(Element pinformation)
        {

            // Leer el parametro si la longitud editada de la armadura Se debe tomar del desarrollo del la figurahabitual

            Guid guidSchema = RebarSettingsSchema.GuidSchema;
            // The field is read through a schema GUID, and that GUID must match the one used when
            // the field was written.
            string fieldName = "RebarCalculate";

            string value = EntityReadingAndRegistration.ReadFieldofEntity(pinformation, fieldName, guidSchema);

            if (value == "Suma de Lados")
            { return false; }

            else
            { return true; }
                
        }


    }
}
