// Stand-in for the Revit API (Autodesk.Revit.DB), which can't be had here: a plain in-memory model
// with the members that LibraryRevit calls and the few setup members that its tests and example use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_ProjectInformation = -2003101,
        OST_Rebar = -2009000,
        OST_AreaRein = -2009003,
        OST_RebarShape = -2009013,
        OST_Sheets = -2003100,
        OST_Views = -2000279,
        OST_Lines = -2000051,
        OST_Walls = -2000011,
        OST_Floors = -2000032,
        OST_StructuralColumns = -2001330,
        OST_StructuralFraming = -2001320,
        OST_StructuralFoundation = -2001300
    }

    public enum BuiltInParameter
    {
        INVALID = -1,
        REBAR_BAR_DIAMETER = -1140100,
        REBAR_ELEM_HOOK_STYLE = -1140101,
        REBAR_ElEM_LENGTH = -1140102,
        REBAR_ELEM_ARRAY_LENGTH = -1140103,
        REBAR_ELEM_DIMENSION_LENGTH = -1140104
    }

    public enum StorageType { None, Integer, Double, String, ElementId }

    public enum ViewType { Undefined, FloorPlan, DrawingSheet }

    public enum MultiplanarOption { IncludeOnlyPlanarCurves, IncludeAllMultiplanarCurves }

    /// <summary>
    /// Equals compares by value, but no == operator is defined here, so == between two ElementId
    /// objects compares references; Revit's ElementId overloads == to compare values.
    /// </summary>
    public class ElementId
    {
        public ElementId(long value)
        {
            Value = value;
        }

        public static ElementId InvalidElementId => new ElementId(-1);

        public long Value { get; }

        public override bool Equals(object obj) => obj is ElementId other && other.Value == Value;

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString();
    }

    /// <summary>
    /// Holds the elements of one model, gives each new one the next id, and binds parameters to
    /// categories.
    /// </summary>
    public class Document
    {
        readonly List<Element> elements = new List<Element>();
        readonly List<Func<Element, Parameter>> bindings = new List<Func<Element, Parameter>>();
        long lastId;

        /// <summary>
        /// Settable here for setup; in Revit, PathName and IsWorkshared are read-only.
        /// </summary>
        public string PathName { get; set; } = string.Empty;

        public bool IsWorkshared { get; set; }

        /// <summary>Setup: the central model of a workshared model.</summary>
        public ModelPath CentralModelPath { get; set; }

        /// <summary>
        /// Settable here; Revit's Document.ActiveView is read-only, and the active view is changed
        /// through the UI document.
        /// </summary>
        public View ActiveView { get; set; }

        internal IEnumerable<Element> Elements => elements;

        public ModelPath GetWorksharingCentralModelPath() => CentralModelPath;

        /// <summary>
        /// A null id gives null here; Revit throws ArgumentNullException for a null argument.
        /// </summary>
        public Element GetElement(ElementId id) => id == null ? null : elements.FirstOrDefault(e => e.Id.Equals(id));

        public Element GetElement(Reference reference) => reference == null ? null : GetElement(reference.ElementId);

        /// <summary>
        /// Setup: binds a parameter to categories, shared when guid is not empty; every placed
        /// element of those categories, now and later, carries it without a value.
        /// </summary>
        public void BindParameter(string name, StorageType storageType, Guid guid, params BuiltInCategory[] categories)
        {
            ElementId id = new ElementId(++lastId);
            Func<Element, Parameter> binding = e => categories.Contains(e.Category) && !(e is ElementType)
                ? new Parameter(name, storageType, id, guid) : null;
            bindings.Add(binding);
            foreach (Element element in elements)
            {
                element.AddParameter(binding(element));
            }
        }

        /// <summary>
        /// Adds the element, gives it the bound parameters, and returns its new id.
        /// </summary>
        internal ElementId Register(Element element)
        {
            elements.Add(element);
            foreach (Func<Element, Parameter> binding in bindings)
            {
                element.AddParameter(binding(element));
            }
            return new ElementId(++lastId);
        }
    }

    public class Element
    {
        readonly List<Parameter> parameters = new List<Parameter>();
        readonly Dictionary<Guid, Entity> entities = new Dictionary<Guid, Entity>();

        public Element(Document document, BuiltInCategory category)
        {
            Document = document;
            Category = category;
            Id = document.Register(this);
        }

        public Document Document { get; }

        public ElementId Id { get; }

        public BuiltInCategory Category { get; }

        /// <summary>Setup: the id of the element's type.</summary>
        public ElementId TypeId { get; set; } = ElementId.InvalidElementId;

        public ElementId GetTypeId() => TypeId;

        public Parameter get_Parameter(Guid guid) => parameters.FirstOrDefault(p => p.IsShared && p.GUID == guid);

        public Parameter get_Parameter(BuiltInParameter parameterId) => parameters.FirstOrDefault(p => p.Id.Value == (long)parameterId);

        public Parameter LookupParameter(string name) => parameters.FirstOrDefault(p => p.Definition.Name == name);

        public IList<Parameter> GetOrderedParameters() => parameters.ToList();

        /// <summary>Setup: gives the element a parameter; null adds nothing.</summary>
        public Parameter AddParameter(Parameter parameter)
        {
            if (parameter != null)
            {
                parameters.Add(parameter);
            }
            return parameter;
        }

        public Entity GetEntity(Schema schema) => entities.TryGetValue(schema.GUID, out Entity entity) ? entity : new Entity();

        public void SetEntity(Entity entity)
        {
            entities[entity.Schema.GUID] = entity;
        }
    }

    public class ElementType : Element
    {
        public ElementType(Document document, BuiltInCategory category) : base(document, category)
        {
        }
    }

    public class ProjectInfo : Element
    {
        public ProjectInfo(Document document) : base(document, BuiltInCategory.OST_ProjectInformation)
        {
        }
    }

    public class DataStorage : Element
    {
        DataStorage(Document document) : base(document, BuiltInCategory.INVALID)
        {
        }

        public static DataStorage Create(Document document) => new DataStorage(document);
    }

    public class View : Element
    {
        public View(Document document, ViewType viewType)
            : base(document, viewType == ViewType.DrawingSheet ? BuiltInCategory.OST_Sheets : BuiltInCategory.OST_Views)
        {
            ViewType = viewType;
        }

        public ViewType ViewType { get; }

        /// <summary>Setup: the ids of the elements this view shows.</summary>
        public ICollection<ElementId> ShownIds { get; } = new HashSet<ElementId>();
    }

    public class ViewSheet : View
    {
        public ViewSheet(Document document) : base(document, ViewType.DrawingSheet)
        {
        }
    }

    public class CurveElement : Element
    {
        public CurveElement(Document document) : base(document, BuiltInCategory.OST_Lines)
        {
        }
    }

    public class DetailLine : CurveElement
    {
        public DetailLine(Document document) : base(document)
        {
        }
    }

    public class ModelLine : CurveElement
    {
        public ModelLine(Document document) : base(document)
        {
        }
    }

    public class Definition
    {
        internal Definition(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// A value of an element; a read-only parameter or a value of another storage type is refused.
    /// </summary>
    public class Parameter
    {
        object value;

        public Parameter(string name, StorageType storageType, BuiltInParameter builtInParameter)
            : this(name, storageType, new ElementId((long)builtInParameter), Guid.Empty)
        {
        }

        internal Parameter(string name, StorageType storageType, ElementId id, Guid guid)
        {
            Definition = new Definition(name);
            StorageType = storageType;
            Id = id;
            GUID = guid;
        }

        public Definition Definition { get; }

        public ElementId Id { get; }

        public Guid GUID { get; }

        public bool IsShared => GUID != Guid.Empty;

        public bool IsReadOnly { get; set; }

        public bool UserModifiable { get; set; } = true;

        public StorageType StorageType { get; }

        public bool HasValue => value != null;

        public double AsDouble() => value is double d ? d : 0;

        public int AsInteger() => value is int i ? i : 0;

        public string AsString() => value as string;

        public bool Set(double newValue) => Store(StorageType.Double, newValue);

        public bool Set(int newValue) => Store(StorageType.Integer, newValue);

        public bool Set(string newValue) => Store(StorageType.String, newValue);

        bool Store(StorageType storageType, object newValue)
        {
            if (IsReadOnly || storageType != StorageType)
            {
                return false;
            }
            value = newValue;
            return true;
        }
    }

    /// <summary>
    /// The elements of a document, or of what one view shows; each narrowing call narrows this same
    /// collector and returns it.
    /// </summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        IEnumerable<Element> elements;

        /// <summary>
        /// Here the elements can be enumerated with no filter applied; Revit throws
        /// InvalidOperationException when a collector without any filter is iterated or its
        /// elements are extracted.
        /// </summary>
        public FilteredElementCollector(Document document)
        {
            elements = document.Elements;
        }

        public FilteredElementCollector(Document document, ElementId viewId)
        {
            View view = (View)document.GetElement(viewId);
            elements = document.Elements.Where(e => view.ShownIds.Contains(e.Id));
        }

        public FilteredElementCollector OfCategory(BuiltInCategory category) => Narrow(e => e.Category == category);

        /// <summary>
        /// Any type is accepted here and matches its subclasses; Revit's class filter refuses some
        /// types, such as DetailLine and ModelLine, which have to be collected as CurveElement.
        /// </summary>
        public FilteredElementCollector OfClass(Type type) => Narrow(type.IsInstanceOfType);

        public FilteredElementCollector WhereElementIsNotElementType() => Narrow(e => !(e is ElementType));

        public FilteredElementCollector WherePasses(ElementFilter filter) => Narrow(filter.PassesFilter);

        public IList<Element> ToElements() => elements.ToList();

        public Element FirstElement() => elements.FirstOrDefault();

        public IEnumerator<Element> GetEnumerator() => elements.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        FilteredElementCollector Narrow(Func<Element, bool> test)
        {
            elements = elements.Where(test);
            return this;
        }
    }

    public abstract class ElementFilter
    {
        public abstract bool PassesFilter(Element element);
    }

    public class ElementMulticategoryFilter : ElementFilter
    {
        readonly ICollection<BuiltInCategory> categories;

        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories)
        {
            this.categories = categories;
        }

        public override bool PassesFilter(Element element) => categories.Contains(element.Category);
    }

    public class ElementParameterFilter : ElementFilter
    {
        readonly FilterRule rule;

        public ElementParameterFilter(FilterRule rule)
        {
            this.rule = rule;
        }

        public override bool PassesFilter(Element element) => rule.Matches(element);
    }

    public abstract class FilterRule
    {
        internal abstract bool Matches(Element element);
    }

    public class SharedParameterApplicableRule : FilterRule
    {
        readonly string parameterName;

        public SharedParameterApplicableRule(string parameterName)
        {
            this.parameterName = parameterName;
        }

        internal override bool Matches(Element element) =>
            element.GetOrderedParameters().Any(p => p.IsShared && p.Definition.Name == parameterName);
    }

    /// <summary>
    /// A unit, known by how many of it make one internal unit.
    /// </summary>
    public class ForgeTypeId
    {
        internal ForgeTypeId(double perInternalUnit)
        {
            PerInternalUnit = perInternalUnit;
        }

        internal double PerInternalUnit { get; }
    }

    public static class UnitTypeId
    {
        /// <summary>Internal unit: the foot.</summary>
        public static ForgeTypeId Meters => new ForgeTypeId(0.3048);

        /// <summary>Internal unit: the radian.</summary>
        public static ForgeTypeId Degrees => new ForgeTypeId(180.0 / Math.PI);
    }

    public static class UnitUtils
    {
        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId) => value / unitTypeId.PerInternalUnit;

        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) => value * unitTypeId.PerInternalUnit;
    }

    public class XYZ
    {
        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static XYZ BasisZ => new XYZ(0, 0, 1);

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public XYZ Add(XYZ other) => new XYZ(X + other.X, Y + other.Y, Z + other.Z);

        public XYZ Subtract(XYZ other) => new XYZ(X - other.X, Y - other.Y, Z - other.Z);

        public XYZ Multiply(double factor) => new XYZ(X * factor, Y * factor, Z * factor);

        public XYZ CrossProduct(XYZ other) => new XYZ(Y * other.Z - Z * other.Y, Z * other.X - X * other.Z, X * other.Y - Y * other.X);

        public double GetLength() => Math.Sqrt(X * X + Y * Y + Z * Z);

        public XYZ Normalize() => Multiply(1 / GetLength());

        public bool IsAlmostEqualTo(XYZ other) => Subtract(other).GetLength() < 1e-9;
    }

    /// <summary>
    /// A move; a translation is all that the library uses.
    /// </summary>
    public class Transform
    {
        Transform(XYZ origin)
        {
            Origin = origin;
        }

        public XYZ Origin { get; }

        public static Transform CreateTranslation(XYZ vector) => new Transform(vector);

        public XYZ OfPoint(XYZ point) => point.Add(Origin);
    }

    public abstract class Curve
    {
        public abstract XYZ GetEndPoint(int index);

        public abstract Curve CreateTransformed(Transform transform);
    }

    public class Line : Curve
    {
        readonly XYZ[] ends;

        Line(XYZ start, XYZ end)
        {
            ends = new[] { start, end };
        }

        /// <summary>
        /// No length check here; Revit throws when the two ends are closer than its short-curve
        /// tolerance, so a zero-length line that works here fails there.
        /// </summary>
        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2) => new Line(endpoint1, endpoint2);

        public override XYZ GetEndPoint(int index) => ends[index];

        public override Curve CreateTransformed(Transform transform) => new Line(transform.OfPoint(ends[0]), transform.OfPoint(ends[1]));
    }

    public class CurveLoop : IEnumerable<Curve>
    {
        readonly List<Curve> curves;

        CurveLoop(List<Curve> curves)
        {
            this.curves = curves;
        }

        /// <summary>
        /// Throws when a curve does not start where the one before it ends.
        /// </summary>
        public static CurveLoop Create(IList<Curve> curves)
        {
            for (int i = 1; i < curves.Count; i++)
            {
                if (!curves[i].GetEndPoint(0).IsAlmostEqualTo(curves[i - 1].GetEndPoint(1)))
                {
                    throw new ArgumentException("The curves are not contiguous.");
                }
            }
            return new CurveLoop(curves.ToList());
        }

        public IEnumerator<Curve> GetEnumerator() => curves.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ModelPath
    {
        internal ModelPath(string path)
        {
            Path = path;
        }

        internal string Path { get; }
    }

    public static class ModelPathUtils
    {
        public static string ConvertModelPathToUserVisiblePath(ModelPath path) => path.Path;

        /// <summary>Setup: the model path of a file path.</summary>
        public static ModelPath ConvertUserVisiblePathToModelPath(string path) => new ModelPath(path);
    }

    public class Reference
    {
        public Reference(Element element)
        {
            ElementId = element.Id;
        }

        public ElementId ElementId { get; }
    }

    /// <summary>
    /// Empty here; Revit's CategorySet is a set of categories with members such as Insert and
    /// Contains.
    /// </summary>
    public class CategorySet
    {
    }
}
