/*
 * Keeps a list of locked rebar ElementIds in Revit extensible storage, attached to a DataStorage
 * element in the document. GetSchema finds the schema by its Guid or builds it with a public
 * ElementId array field and a Guid "Id" field. The DataStorage lookups scan DataStorage elements
 * and take the first one that has a valid entity whose Id equals the schema Guid. The getters
 * return that stored list or null. The setters replace the entity with the given list.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibraryRevit
{
    public class DataStorageLockSettings
    {
        static Guid guidSchema = RebarLookSchema.GuidSchema;

        static string schemaName = RebarLookSchema.SchemaName;

        static string fieldName = RebarLookSchema.SchemaField.RebarLock.ToString();

        static Schema GetSchema()
        {
            // Lookup finds a schema already in memory under this Guid, so the builder below runs
            // only when none is registered yet.
            Schema schema = Schema.Lookup(guidSchema);
            if (schema != null)
            {
                return schema;
            }
            else
            {
                SchemaBuilder builder = new SchemaBuilder(RebarLookSchema.GuidSchema);
                // allow anyone to read the object

                builder.SetReadAccessLevel(AccessLevel.Public);

                // allow anyone to write the object

                builder.SetWriteAccessLevel(AccessLevel.Public);

                builder.SetVendorId("AlriTro");

                builder.SetSchemaName(RebarLookSchema.SchemaName);

                // create a field to store an array of ElementId

                FieldBuilder arrayFieldBuilder = builder.AddArrayField(fieldName, typeof(ElementId));
                // The "Id" field holds a copy of the schema Guid. Both setters write it, and the
                // lookups compare it to choose the storage element.
                builder.AddSimpleField("Id", typeof(Guid));

                // arbitrary documentation; displays in the
                // Revit UI in the Edit Schema window

                arrayFieldBuilder.SetDocumentation("Rebar Lockers");
                
                schema = builder.Finish();
                return schema;
            }
        }

        private static DataStorage GetDataStorage(
          Document doc)
        {
            Schema schema = GetSchema();
            if (schema == null) {
                return null; 
            }

            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(typeof(DataStorage));

            return GetDataStorage(collector);
        }

        private static DataStorage GetDataStorage(
          FilteredElementCollector dataStorages)
        {
            Schema schema = GetSchema();
            if (schema == null)
            {
                return null;
            }

          foreach (DataStorage storage in dataStorages)
          {
            // GetEntity returns an invalid Entity, not null, when the element has no data for this
            // schema, so the IsValid check skips such elements.
            Entity entity = storage.GetEntity(schema);

            if (!entity.IsValid())
            {
              continue;
            }

            if (!entity.Get<Guid>("Id").Equals(guidSchema))
            {
              continue;
            }

            // The first match in collector order wins, so if several elements qualify, the rest
            // are ignored.
            return storage;
          }

          return null;
        }

        public static List<ElementId> GetRebarLocked(Document doc)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(typeof(DataStorage));

            return GetRebarLocked(collector);
        }

        public static List<ElementId> GetRebarLocked(
          FilteredElementCollector dataStorages)
        {
            Schema schema = GetSchema();

            DataStorage dataStorage = GetDataStorage(dataStorages);

            // Null means no storage was found, which callers must tell apart from an empty stored
            // list.
            if (dataStorage == null) { return null; }


            Entity entity = dataStorage.GetEntity(schema);

            if (entity is null)
            {
                return null;
            }

            if (!entity.IsValid())
            {
                return null;
            }

            // The field is read by name, and ToList copies the stored IList into a new List for
            // the caller.
            IList<ElementId> elementIds = entity.Get<IList<ElementId>>(
              schema.GetField(fieldName));
            return elementIds.ToList();
        }

        public static void SetRebarLocked(
          Document doc, List<ElementId> listRebar)
        {
            Schema schema = GetSchema();

            DataStorage dataStorage = GetDataStorage(doc);

            // Only this Document overload creates a storage element. Like SetEntity, this changes
            // the document, so it needs an open Revit transaction.
            if (dataStorage == null)
            {
                dataStorage = DataStorage.Create(doc);
            }


            // A new Entity replaces the element's existing data for this schema, so the stored
            // list is overwritten, not merged.
            Entity entity = new Entity(schema);

            entity.Set<IList<ElementId>>(
              schema.GetField(RebarLookSchema.SchemaField.RebarLock.ToString()), listRebar);
            entity.Set<Guid>("Id", guidSchema);

            dataStorage.SetEntity(entity);
        }

        public static void SetRebarLocked(
          FilteredElementCollector dataStorages, List<ElementId> listRebar)
        {
            Schema schema = GetSchema();
            DataStorage dataStorage = GetDataStorage(dataStorages);

            // This overload creates nothing. If the collector holds no matching storage, it
            // returns without saving the list.
            if (dataStorage == null)
            {
                return;
            }

            Entity entity = new Entity(schema);

            entity.Set<IList<ElementId>>(
              schema.GetField(RebarLookSchema.SchemaField.RebarLock.ToString()), listRebar);

            entity.Set<Guid>("Id", guidSchema);

            dataStorage.SetEntity(entity);
        }
    }
}
