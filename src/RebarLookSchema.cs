/*
 * Holds the GUID and name of an extensible storage schema, and the names of its fields.
 */
using Autodesk.Revit.DB.ExtensibleStorage;
using System;

namespace LibraryRevit
{

    /// <summary>
    /// Every read of GuidSchema builds a new Guid from the same constant, so the values compare
    /// equal.
    /// </summary>
    public class RebarLookSchema
    {
        public static Guid GuidSchema
        {
            get { return new Guid("9db515dc-79be-4e00-addd-ca60409a2636"); }
        }
        public static string SchemaName
        {
            get { return "Quaviria_RebarLock"; }
        }

        public enum SchemaField
        {
            RebarLock,
            Id
        }

    }
}
