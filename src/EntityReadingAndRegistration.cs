using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using System;
using System.Linq;
using System.Windows;

namespace LibraryRevit
{
    public class EntityReadingAndRegistration
    {
        /// <summary>
        /// Builds the schema each time it is called. Finish gives back the same schema already
        /// registered under this GUID, and throws if a different one is. SetEntity needs an open
        /// transaction.
        /// </summary>
        public static void CreateEntityAndSetField(Element element, string values, string schemaName, string fieldName, Guid guidSchema)
        {

            SchemaBuilder schemaBuilder = new SchemaBuilder(guidSchema);
            if (schemaBuilder == null) { return; }

            // Public read access lets other add-ins read the field, while write access stays at
            // the default.
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetSchemaName(schemaName);

            FieldBuilder fieldBuilder = schemaBuilder.AddSimpleField(fieldName, typeof(string));
            if (fieldBuilder == null) { return; }

            Schema schema = schemaBuilder.Finish();
            if (schema == null) { return; }

            Entity entity = new Entity(schema);
            if (entity == null) { return; }

            Field field = schema.GetField(fieldName);
            if (field == null) { return; }

            entity.Set(field, values);
            element.SetEntity(entity);

        }

        /// <summary>
        /// Returns an empty string when the schema is not loaded or the element holds no entity of
        /// it. GetField throws if the field name is not in the schema.
        /// </summary>
        public static  string ReadFieldofEntity(Element element, string fieldName, Guid guidSchema)
        {
            Schema schema = Schema.Lookup(guidSchema);
            if (schema == null) { return string.Empty; }

            Entity entity = element.GetEntity(schema);
            if (entity == null || !entity.IsValid()) { return string.Empty; }

            string value = entity.Get<string>(schema.GetField(fieldName));

            return value;
        }

    }
}
