/*
 * Holds the identity of the schema that VerificationsRebar reads through the field name literal
 * "RebarIdSheetId".
 */
using Autodesk.Revit.DB.ExtensibleStorage;
using System;


namespace LibraryRevit
{
    public class RebarSheetSchema
    {
        public static Guid GuidSchema
        {
            get { return new Guid("725c422a-bd83-4452-95df-849be82b7577"); }
        }
        public static string SchemaName
        {
            get { return "Quaviria_RebarSheet"; }
        }

        public enum SchemaField
        {
            RebarIdSheetId
        }

    }
}
