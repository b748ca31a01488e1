/*
 * Holds the identity of the settings schema. GetInformationProjectInfo looks up its RebarCalculate
 * field by the literal string "RebarCalculate".
 */
using Autodesk.Revit.DB.ExtensibleStorage;
using System;


namespace LibraryRevit
{
    public class RebarSettingsSchema
    {
        public static Guid GuidSchema
        {
            get { return new Guid("73ed9cc0-06c2-413e-9235-a6daa5998574"); }
        }
        public static string SchemaName
        {
            get { return "Quaviria_RebarSettings"; }
        }

        public enum SchemaField
        {
            RebarCalculate,
            RebarSplices,
            Addin_Version
        }

    }
}
