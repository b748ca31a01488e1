// Stand-in for the Revit API (Autodesk.Revit.DB.ExtensibleStorage), which can't be had here: one
// schema registry for the whole session, and entities that elements keep by schema.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum AccessLevel { Public }

    public class Schema
    {
        static readonly Dictionary<Guid, Schema> registry = new Dictionary<Guid, Schema>();
        readonly List<Field> fields;

        internal Schema(Guid guid, IEnumerable<string> fieldNames)
        {
            GUID = guid;
            fields = fieldNames.Select(name => new Field(name)).ToList();
        }

        public Guid GUID { get; }

        public static Schema Lookup(Guid guid) => registry.TryGetValue(guid, out Schema schema) ? schema : null;

        public Field GetField(string fieldName) => fields.FirstOrDefault(f => f.FieldName == fieldName);

        /// <summary>
        /// Gives back the schema registered under this Guid when it has the same fields; a different
        /// one under that Guid throws.
        /// </summary>
        internal static Schema Register(Schema schema)
        {
            if (registry.TryGetValue(schema.GUID, out Schema registered))
            {
                if (!registered.fields.Select(f => f.FieldName).SequenceEqual(schema.fields.Select(f => f.FieldName)))
                {
                    throw new InvalidOperationException("A different schema with this Guid is already registered.");
                }
                return registered;
            }
            registry.Add(schema.GUID, schema);
            return schema;
        }
    }

    public class Field
    {
        internal Field(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; }
    }

    public class FieldBuilder
    {
        public FieldBuilder SetDocumentation(string documentation) => this;
    }

    /// <summary>
    /// Collects a schema's fields; its name, access levels and vendor are taken and not kept.
    /// </summary>
    public class SchemaBuilder
    {
        readonly Guid guid;
        readonly List<string> fieldNames = new List<string>();

        public SchemaBuilder(Guid guid)
        {
            this.guid = guid;
        }

        public SchemaBuilder SetReadAccessLevel(AccessLevel accessLevel) => this;

        public SchemaBuilder SetWriteAccessLevel(AccessLevel accessLevel) => this;

        public SchemaBuilder SetVendorId(string vendorId) => this;

        public SchemaBuilder SetSchemaName(string name) => this;

        public FieldBuilder AddSimpleField(string fieldName, Type fieldType) => AddField(fieldName);

        public FieldBuilder AddArrayField(string fieldName, Type elementType) => AddField(fieldName);

        /// <summary>
        /// Registers the schema, or gives back the same one already registered under this Guid.
        /// </summary>
        public Schema Finish() => Schema.Register(new Schema(guid, fieldNames));

        FieldBuilder AddField(string fieldName)
        {
            fieldNames.Add(fieldName);
            return new FieldBuilder();
        }
    }

    /// <summary>
    /// Values of a schema's fields; an entity made without a schema is not valid.
    /// </summary>
    public class Entity
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Entity()
        {
        }

        public Entity(Schema schema)
        {
            Schema = schema;
        }

        public Schema Schema { get; }

        public bool IsValid() => Schema != null;

        public T Get<T>(Field field) => Get<T>(field.FieldName);

        public T Get<T>(string fieldName)
        {
            CheckField(fieldName);
            return values.TryGetValue(fieldName, out object value) ? (T)value : default(T);
        }

        public void Set<T>(Field field, T value) => Set(field.FieldName, value);

        public void Set<T>(string fieldName, T value)
        {
            CheckField(fieldName);
            values[fieldName] = value;
        }

        void CheckField(string fieldName)
        {
            if (!IsValid())
            {
                throw new InvalidOperationException("The entity is not valid.");
            }
            if (Schema.GetField(fieldName) == null)
            {
                throw new ArgumentException("The schema has no field " + fieldName + ".");
            }
        }
    }
}
