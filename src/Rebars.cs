/*
 * Static helpers for Revit reinforcement. They work out a bar's length from its shared dimension
 * parameters with LengthFehab or LengthSumSides, store the result in meters, and write a code
 * derived from it into the mark parameter. They also build standalone Rebar elements from one bar
 * position of a set, from caller-supplied curves, or from each item of a RebarContainer. Each new
 * bar then receives parameters and a layout rule copied from its parent. Creating bars and setting
 * parameters changes the document, so callers need an open Revit transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Library;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibraryRevit
{
    /// <summary>
    /// Holds no state: every member is static and works only on the Document and elements passed
    /// in.
    /// </summary>
    public class Rebars
    {
        /// <summary>
        /// Returns the length of the rebar
        /// </summary>
        public static double CalculateLengthRebar(Document doc, Element r, bool lengthFehab)
        {

            // Null elements, containers and shape definitions have no single-bar length here, so 0
            // is returned. Callers cannot tell this 0 from a real zero length.
            if (r == null) { return 0.0; }

            if (r is RebarContainer) { return 0.0; }

            if (r is RebarShape) { return 0.0; }


            Parameter lengthParameter = r.get_Parameter(SharedParametersGuid.Length);

            // A missing Length shared parameter means the project lacks the needed shared
            // parameters. The method returns 0 rather than failing.
            if (lengthParameter == null) { return 0.0; }

            // The bar diameter is stored on the element type, so the type is fetched before
            // REBAR_BAR_DIAMETER is read and converted to meters with four decimals.
            ElementType tipo = doc.GetElement(r.GetTypeId()) as ElementType;
            if (tipo == null) { return 0.0; }

            // Obtener el diametro convertido a metros
            double barDiameter = UnitsUti.ConvertirDoubleMeters(tipo.get_Parameter(BuiltInParameter.REBAR_BAR_DIAMETER).AsDouble(), 4);


            #region Calcular el largo de la varilla

            double length;

            // The shape code and every dimension are read as text from shared parameters and
            // turned into doubles by ParametersUtils. The same values feed both length formulas
            // below, so the two results always come from identical inputs.
            string shape = ParametersUtils.ReturStringValueOfParameter(r.get_Parameter(SharedParametersGuid.Shape));
            double dimRD = ParametersUtils.ConvertStringParameterToDouble(r.get_Parameter(SharedParametersGuid.DimRD));
            double dimRE = ParametersUtils.ConvertStringParameterToDouble(r.get_Parameter(SharedParametersGuid.DimRE));

            double dimA = ParametersUtils.ConvertStringParameterToDouble(r.get_Parameter(SharedParametersGuid.DimA));
            double dimB = ParametersUtils.ConvertStringParameterToDouble(r.get_Parameter(SharedParametersGuid.DimB));
            double dimC = ParametersUtils.ConvertStringParameterToDouble(r.get_Parameter(SharedParametersGuid.DimC));
            double dimD = ParametersUtils.ConvertStringParameterToDouble(r.get_Parameter(SharedParametersGuid.DimD));
            double dimE = ParametersUtils.ConvertStringParameterToDouble(r.get_Parameter(SharedParametersGuid.DimE));
            double dimF = ParametersUtils.ConvertStringParameterToDouble(r.get_Parameter(SharedParametersGuid.DimF));
            double dimG = ParametersUtils.ConvertStringParameterToDouble(r.get_Parameter(SharedParametersGuid.DimG));
            double dimH = ParametersUtils.ConvertStringParameterToDouble(r.get_Parameter(SharedParametersGuid.DimH));
            double dimI = ParametersUtils.ConvertStringParameterToDouble(r.get_Parameter(SharedParametersGuid.DimI));

            // The angles alfa, beta and gama follow the nine dimensions in the argument order that
            // both length formulas take.
            double alfa = ParametersUtils.ConvertStringParameterToDouble(r.get_Parameter(SharedParametersGuid.DimAlfa));
            double beta = ParametersUtils.ConvertStringParameterToDouble(r.get_Parameter(SharedParametersGuid.DimBeta));
            double gama = ParametersUtils.ConvertStringParameterToDouble(r.get_Parameter(SharedParametersGuid.DimGamma));

            // The LengthFehab length is always computed first, even when lengthFehab is false,
            // because the mark code below is derived from it.
            length = LengthFehab.CalculateLength(shape, barDiameter, dimRD, dimRE, dimA, dimB, dimC, dimD, dimE, dimF, dimG, dimH, dimI, alfa, beta, gama);

            // Calcular el codigo Fehab
            string codigoFehab = LengthFehab.CodigoFehab(barDiameter, shape, length);

            // This value-returning overload also writes the mark parameter as a side effect, so
            // even a call made only to read a length changes the element.
            Parameter MarkParameter = r.get_Parameter(SharedParametersGuid.Mark);

            // An empty code, or an element without the Mark shared parameter, leaves the existing
            // mark untouched.
            if (codigoFehab != string.Empty && MarkParameter != null)
            {
                MarkParameter.Set(codigoFehab);
            }


            // With lengthFehab false, the returned value is replaced by the sum-of-sides length,
            // while the mark already written still reflects the LengthFehab length.
            if (!lengthFehab)
            {
                length = LengthSumSides.CalculateLengthSumSides(shape, barDiameter, dimRD, dimRE, dimA, dimB, dimC, dimD, dimE, dimF, dimG, dimH, dimI, alfa, beta, gama);
            }

            // Two decimals with midpoints rounded away from zero: for example 2.125 becomes 2.13,
            // whereas the default to-even rounding would give 2.12.
            length = Math.Round(length, 2, MidpointRounding.AwayFromZero);

            #endregion            

            return length;
        }

        /// <summary>
        /// Calcula el largo de la varilla y la almacena como parametro (ACTUALIZAR EL ELEMENTO)
        /// </summary>
        public static void CalculateLengthRebar(Document doc, Element r)
        {

            // Same early exits as the value-returning overload, but here they simply leave the
            // element unchanged.
            if (r == null) 
            { 
                return; 
            }

            if (r is RebarContainer) 
            {
                return; 
            }

            if (r is RebarShape) 
            { 
                return; 
            }


            // LengthFH is checked before anything else because it receives the LengthFehab value.
            // If it is missing, the user is asked to run the parameter check and nothing is
            // written.
            Parameter lengthFabParameter = r.get_Parameter(SharedParametersGuid.LengthFH);

            if (lengthFabParameter == null)
            { 
                
                TaskDialog.Show("Quaviria Ingenieros","Not all the necessary parameters have been added to the project, execute the 'Check Parameters' application"); 
                return;
            
            }

            // Length receives the sum-of-sides value. Without it the method returns silently, with
            // no dialog, unlike the LengthFH case above.
            Parameter lengthParameter = r.get_Parameter(SharedParametersGuid.Length);

            if (lengthParameter == null) { return;  }

            // The type and diameter are read again here only to build the final mark code. The
            // overload below reads them itself.
            ElementType tipo = doc.GetElement(r.GetTypeId()) as ElementType;
            if (tipo == null) { return; }

            // Obtener el diametro convertido a metros
            double barDiameter = UnitsUti.ConvertirDoubleMeters(tipo.get_Parameter(BuiltInParameter.REBAR_BAR_DIAMETER).AsDouble(), 4);          


            #region Calcular el largo de la varilla

            // The shape code is needed again only for the final mark code.
            string shape = ParametersUtils.ReturStringValueOfParameter(r.get_Parameter(SharedParametersGuid.Shape));

            // Both lengths come from the overload above. Each of the two calls rewrites the mark
            // and returns an already rounded value, so the diameter and shape are read three times
            // in total.
            double lengthFeHab = CalculateLengthRebar(doc, r, true);

            double length = CalculateLengthRebar(doc, r, false);

            // Calcular el codigo Fehab
            string codigoFehab = LengthFehab.CodigoFehab(barDiameter, shape, lengthFeHab);       

            // The code is recomputed from the rounded LengthFehab length, and because this write
            // comes last it is the value the mark keeps.
            Parameter MarkParameter = r.get_Parameter(SharedParametersGuid.Mark);

            if (codigoFehab != string.Empty && MarkParameter != null)
            {
                MarkParameter.Set(codigoFehab);
            } 


            // Both values are already rounded by the overload, so rounding again to two decimals
            // leaves them unchanged.
            lengthFeHab = Math.Round(lengthFeHab, 2, MidpointRounding.AwayFromZero);
            length = Math.Round(length, 2, MidpointRounding.AwayFromZero);

            // The lengths are in meters and are converted to Revit internal feet before storing;
            // for example, 1.5 m is stored as about 4.921.
            lengthFabParameter.Set(UnitUtils.ConvertToInternalUnits(lengthFeHab, UnitTypeId.Meters));
            lengthParameter.Set(UnitUtils.ConvertToInternalUnits(length, UnitTypeId.Meters));

            #endregion
        }


        /// <summary>
        /// Copiar parametros que existen por defecto
        /// </summary>
        public static void CopyLayoutRule(Rebar father, Rebar children)
        {
            // Only FixedNumber, MaximumSpacing, MinimumClearSpacing and NumberWithSpacing are
            // handled. Any other rule, such as Single, leaves the child's layout as it was.
            RebarLayoutRule rebarLayoutRule = father.LayoutRule;

            if (rebarLayoutRule == RebarLayoutRule.FixedNumber)
            {
                // The array length and normal side come from the parent's shape-driven accessor,
                // while the count, spacing and first/last flags are read from the Rebar itself.
                RebarShapeDrivenAccessor rebarShapeDrivenAccessor = father.GetShapeDrivenAccessor();

                var number = father.NumberOfBarPositions;
                var arrayLength = rebarShapeDrivenAccessor
                .ArrayLength;
                var barsOnNormalSide = rebarShapeDrivenAccessor
                .BarsOnNormalSide;
                var includeFirstBar = father.IncludeFirstBar;
                var includeLastBar = father.IncludeLastBar;

                RebarShapeDrivenAccessor childAccessor = children.GetShapeDrivenAccessor();
                // If the child has no shape-driven accessor, its layout is left unchanged and
                // nothing else happens.
                if (childAccessor == null) { return; }
                childAccessor.SetLayoutAsFixedNumber(number, arrayLength, barsOnNormalSide, includeFirstBar, includeLastBar);
            }

            else if (rebarLayoutRule == RebarLayoutRule.MaximumSpacing)
            {
                // Same pattern as the FixedNumber branch, but the spacing replaces the count.
                RebarShapeDrivenAccessor rebarShapeDrivenAccessor = father.GetShapeDrivenAccessor();

                var maxSpacing = father.MaxSpacing;
                var arrayLength = rebarShapeDrivenAccessor
                .ArrayLength;
                var barsOnNormalSide = rebarShapeDrivenAccessor
                .BarsOnNormalSide;
                var includeFirstBar = father.IncludeFirstBar;
                var includeLastBar = father.IncludeLastBar;

                RebarShapeDrivenAccessor childAccessor = children.GetShapeDrivenAccessor();
                if (childAccessor == null) { return; }
                childAccessor.SetLayoutAsMaximumSpacing(maxSpacing, arrayLength, barsOnNormalSide, includeFirstBar, includeLastBar);
            }

            else if (rebarLayoutRule == RebarLayoutRule.MinimumClearSpacing)
            {
                RebarShapeDrivenAccessor rebarShapeDrivenAccessor = father.GetShapeDrivenAccessor();

                var minSpacing = father.MaxSpacing;
                var arrayLength = rebarShapeDrivenAccessor
                .ArrayLength;
                var barsOnNormalSide = rebarShapeDrivenAccessor
                .BarsOnNormalSide;
                var includeFirstBar = father.IncludeFirstBar;
                var includeLastBar = father.IncludeLastBar;

                RebarShapeDrivenAccessor childAccessor = children.GetShapeDrivenAccessor();
                if (childAccessor == null) { return; }
                childAccessor.SetLayoutAsMinimumClearSpacing(minSpacing, arrayLength, barsOnNormalSide, includeFirstBar, includeLastBar);

            }

            else if (rebarLayoutRule == RebarLayoutRule.NumberWithSpacing)
            {
                RebarShapeDrivenAccessor rebarShapeDrivenAccessor = father.GetShapeDrivenAccessor();
                // NumberWithSpacing passes no array length, because the count and spacing together
                // fix the span; for example, 5 bars at 0.2 span 0.8.
                int numberBar = father.NumberOfBarPositions;
                double maxSpacing = father.MaxSpacing;
                var barsOnNormalSide = rebarShapeDrivenAccessor
                .BarsOnNormalSide;
                var includeFirstBar = father.IncludeFirstBar;
                var includeLastBar = father.IncludeLastBar;

                RebarShapeDrivenAccessor childAccessor = children.GetShapeDrivenAccessor();
                if (childAccessor == null) { return; }
                childAccessor.SetLayoutAsNumberWithSpacing(numberBar, maxSpacing, barsOnNormalSide, includeFirstBar, includeLastBar);
            }

        }

        /// <summary>
        /// Copiar parametros que existen por defecto
        /// </summary>
        public static void CopyLayoutRule(RebarContainerItem father, Rebar children)
        {
            // Same mapping as the Rebar overload, but a container item exposes ArrayLength and
            // BarsOnNormalSide directly, so no accessor is read from the parent.
            RebarLayoutRule rebarLayoutRule = father.LayoutRule;

            if (rebarLayoutRule == RebarLayoutRule.FixedNumber)
            {
                var number = father.NumberOfBarPositions;
                var arrayLength = father
                .ArrayLength;
                var barsOnNormalSide = father
                .BarsOnNormalSide;
                var includeFirstBar = father.IncludeFirstBar;
                var includeLastBar = father.IncludeLastBar;

                // The child is a standalone Rebar, so its layout is set through its own
                // shape-driven accessor. If that accessor is null, the method returns without
                // changes.
                RebarShapeDrivenAccessor childAccessor = children.GetShapeDrivenAccessor();
                if (childAccessor == null) { return; }
                childAccessor.SetLayoutAsFixedNumber(number, arrayLength, barsOnNormalSide, includeFirstBar, includeLastBar);
            }

            else if (rebarLayoutRule == RebarLayoutRule.MaximumSpacing)
            {

                var maxSpacing = father.MaxSpacing;
                var arrayLength = father
                .ArrayLength;
                var barsOnNormalSide = father
                .BarsOnNormalSide;
                var includeFirstBar = father.IncludeFirstBar;
                var includeLastBar = father.IncludeLastBar;

                RebarShapeDrivenAccessor childAccessor = children.GetShapeDrivenAccessor();
                if (childAccessor == null) { return; }
                childAccessor.SetLayoutAsMaximumSpacing(maxSpacing, arrayLength, barsOnNormalSide, includeFirstBar, includeLastBar);
            }

            else if (rebarLayoutRule == RebarLayoutRule.MinimumClearSpacing)
            {

                var minSpacing = father.MaxSpacing;
                var arrayLength = father
                .ArrayLength;
                var barsOnNormalSide = father
                .BarsOnNormalSide;
                var includeFirstBar = father.IncludeFirstBar;
                var includeLastBar = father.IncludeLastBar;

                RebarShapeDrivenAccessor childAccessor = children.GetShapeDrivenAccessor();
                if (childAccessor == null) { return; }
                childAccessor.SetLayoutAsMinimumClearSpacing(minSpacing, arrayLength, barsOnNormalSide, includeFirstBar, includeLastBar);

            }

            else if (rebarLayoutRule == RebarLayoutRule.NumberWithSpacing)
            {
                // The count and spacing describe the span, so the item's ArrayLength is not read
                // in this branch.
                int numberBar = father.NumberOfBarPositions;
                double maxSpacing = father.MaxSpacing;
                var barsOnNormalSide = father
                .BarsOnNormalSide;
                var includeFirstBar = father.IncludeFirstBar;
                var includeLastBar = father.IncludeLastBar;

                RebarShapeDrivenAccessor childAccessor = children.GetShapeDrivenAccessor();
                if (childAccessor == null) { return; }
                childAccessor.SetLayoutAsNumberWithSpacing(numberBar, maxSpacing, barsOnNormalSide, includeFirstBar, includeLastBar);
            }
        }

        /// <summary>
        /// Copiar parametros precargados en el padre que pertenezcan al proyecto
        /// </summary>
        public static void CopyOnlyParameters(Rebar father, Rebar children)
        {
            // A null parent or child makes the whole copy a no-op, including the hook-length
            // override.
            if (father == null || children == null) { return; }

            // Both parameter lists are fetched once before the loop, so each lookup searches a
            // fixed list and does not query the child again.
            var setParametersFather = father.GetOrderedParameters();
            var setParametersChildren = children.GetOrderedParameters();

            // The hook-length override flag is copied before any values, so hook-related
            // parameters in the loop meet the same override state as on the parent.
            children.EnableHookLengthOverride(father.IsHookLengthOverrideEnabled());

            foreach (Parameter parFather in setParametersFather)
            {

                // Ids are compared as long values of the BuiltInParameter enum. All three excluded
                // ids keep the child's own geometry-driven lengths instead of forcing the
                // parent's.
                if (parFather.Id.Value == (long)BuiltInParameter.REBAR_ElEM_LENGTH) // Excluir el largo geometrico por que se utiliza para ajustar las camas
                {
                    continue;
                }

                if (parFather.Id.Value == (long)BuiltInParameter.REBAR_ELEM_ARRAY_LENGTH) // Excluir de la copia el area de las camas
                {
                    continue;
                }

                if (parFather.Id.Value == (long)BuiltInParameter.REBAR_ELEM_DIMENSION_LENGTH) // Excluir de la copia el area de las camas
                {
                    continue;
                }

                // The match is by definition name, taking the first child parameter with that
                // name, so if names repeat on the child, later ones are never written.
                Parameter parChildren = setParametersChildren
                    .Where(x => x.Definition.Name.Equals(parFather.Definition.Name))
                    .FirstOrDefault();

                if (parChildren == null) { continue; }
                // Read-only and non-user-modifiable parameters are skipped. Built-in parameters
                // are copied only when they store a double, while shared parameters of any storage
                // type pass.
                if (parFather.IsReadOnly) { continue; }
                if (!parFather.UserModifiable) { continue; }
                if (!parFather.IsShared && parFather.StorageType != StorageType.Double) { continue; }


                SetParameter(parFather, parChildren);
            }

        }

        /// <summary>
        /// Copiar parametros precargados en el padre
        /// </summary>
        public static void CopyParameters(Rebar father, Rebar children)
        {
            // Unlike CopyOnlyParameters, this copies only shared parameters. It excludes no length
            // parameters, does not check UserModifiable, and leaves the hook override alone.
            if (father == null || children == null) { return; }

            var setParametersFather = father.GetOrderedParameters();
            var setParametersChildren = children.GetOrderedParameters();

            foreach (Parameter parFather in setParametersFather)
            {

                if (parFather.IsShared)
                {
                    Parameter parChildren = setParametersChildren
                    .Where(x => x.Definition.Name.Equals(parFather.Definition.Name))
                    .FirstOrDefault();

                    if (parChildren == null) { continue; }
                    if (parFather.IsReadOnly) { continue; }

                    SetParameter(parFather, parChildren);
                }
            }

        }


        /// <summary>
        /// Copiar parametros precargados en el padre
        /// </summary>
        private static void CopyParameters(RebarContainer father, Rebar children)
        {


            // There is no null check here, so both arguments must be non-null. Otherwise it works
            // like the Rebar overload, copying the container's shared parameters by name.
            var setParametersFather = father.GetOrderedParameters();
            var setParametersChildren = children.GetOrderedParameters();

            foreach (Parameter parFather in setParametersFather)
            {

                if (parFather.IsShared)
                {
                    Parameter parChildren = setParametersChildren
                    .Where(x => x.Definition.Name.Equals(parFather.Definition.Name))
                    .FirstOrDefault();

                    if (parChildren == null) { continue; }
                    if (parFather.IsReadOnly) { continue; }

                    SetParameter(parFather, parChildren);
                }
            }


        }

        /// <summary>
        /// Cambiar el valor del parametro
        /// </summary>
        public static void SetParameter(Parameter parFather, Parameter parChildren)
        {
            // Values are copied according to the parent's storage type. None and ElementId values
            // are skipped, and any exception is swallowed, so one failed copy does not stop a
            // caller's loop.
            try
            {
                if (parChildren == null) { return; }
                if (parFather == null) { return; }

                switch (parFather.StorageType)
                {
                    case StorageType.None:
                        break;

                    case StorageType.Integer:
                        // The child's storage type is not compared with the parent's, and the
                        // result of Set is ignored.
                        parChildren.Set(parFather.AsInteger());
                        break;

                    case StorageType.Double:
                        parChildren.Set(parFather.AsDouble());
                        break;

                    case StorageType.String:
                        parChildren.Set(parFather.AsString());
                        break;

                    case StorageType.ElementId:
                        break;

                    default:
                        break;
                }

            }

            catch
            {

            }
        }


        /// <summary>
        /// Crear rebars a partir de rebar de las camas 
        /// </summary>
        public static Rebar CreateRebarToRebarGroup(Document doc, Rebar r, int index)
        {
            // Copiar atributos del elemento padre
            RebarStyle rebarStyle = (RebarStyle)r.get_Parameter(BuiltInParameter.REBAR_ELEM_HOOK_STYLE).AsInteger();

            // The type, hooks at end 0 (start) and end 1 (end), the host and both hook
            // orientations are read from the parent once and handed to whichever creation path
            // runs. The index picks one bar position of the parent's set, counted from 0.
            RebarBarType barType = doc.GetElement(r.GetTypeId()) as RebarBarType;

            // Copiar los ganchos
            RebarHookType startHook = doc.GetElement(r.GetHookTypeId(0)) as RebarHookType;

            RebarHookType endtHook = doc.GetElement(r.GetHookTypeId(1)) as RebarHookType;

            Element host = doc.GetElement(r.GetHostId());

            var starHookOrient = r.GetHookOrientation(0);

            var endHookOrient = r.GetHookOrientation(1);


            Rebar child = null;

            try
            {
                // Shape-driven bars are rebuilt from the shape and a transformed centerline.
                // Free-form bars use the centerline of the chosen position, with a shape or a
                // free-form curve loop.
                if (r.IsRebarShapeDriven())
                {
                    child = CreateIsRebarShapeDriven(doc, r, index, barType, startHook, endtHook, host, starHookOrient, endHookOrient);
                }
                else
                {
                    child = CreateIsNotRebarShapeDrive(doc, r, index, barType, startHook, endtHook, host, starHookOrient, endHookOrient);
                }

                // Parameters are copied only after creation returns. If creation throws, child
                // stays null and the copy is skipped.
                Rebars.CopyOnlyParameters(r, child);
            }

            // A child that was made stays in the document, so it is returned even when copying its
            // parameters fails; null means no child was made.
            catch
            {
            }

            return child;

        }

        /// <summary>
        /// Crear una rebar que no sea del tipo RebarShape
        /// </summary>
        private static Rebar CreateIsNotRebarShapeDrive(Document doc, Rebar r, int index, RebarBarType barType, RebarHookType startHook, RebarHookType endtHook, Element host, RebarHookOrientation starHookOrient, RebarHookOrientation endHookOrient)
        {
            Rebar rebarChild;

            IList<Curve> curves = new List<Curve>();

            RebarFreeFormAccessor rebarFreeForm = r.GetFreeFormAccessor();

            // In a free-form set each bar position can carry its own shape, so the shape id is
            // read for the given index. A null id returns null without creating anything.
            ElementId eleId = rebarFreeForm.GetShapeIdAtIndex(index);

            if (eleId == null)
            {
                return null;
            }

            RebarShape rebarShape = doc.GetElement(eleId) as RebarShape;

            // With Bent workshop instructions, the bar is rebuilt from its shape and planar
            // centerline. Otherwise the centerline is wrapped in one CurveLoop for CreateFreeForm,
            // and CurveLoop.Create requires those curves to be contiguous.
            if (rebarFreeForm.WorkshopInstructions == RebarWorkInstructions.Bent)
            {
                curves = r.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, index);

                // The hook plane normal of end 0 at this position is used as the plane normal of
                // the new shaped bar.
                XYZ normal = rebarFreeForm.GetHookPlaneNormalForBarIdx(0, index);

                rebarChild = Rebar.CreateFromCurvesAndShape(doc,
                                                                rebarShape,
                                                                barType,
                                                                startHook,
                                                                endtHook,
                                                                host,
                                                                normal,
                                                                curves,
                                                                starHookOrient,
                                                                endHookOrient);
            }
            else
            {
                // Only the planar curves of the chosen position are taken, as in the Bent branch.
                var currentCurves = r.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, index);
                var curveLoop = CurveLoop.Create(currentCurves);
                IList<CurveLoop> listCurves = new List<CurveLoop>();
                listCurves.Add(curveLoop);


                // The validation result returned through the out argument is discarded.
                rebarChild = Rebar.CreateFreeForm(doc,
                                                       barType,
                                                       host,
                                                       listCurves,
                                                       out _);

                // CreateFreeForm takes no hooks, so they are applied afterwards. A null hook type
                // leaves that end without a hook being set here, but both orientations are still
                // copied.
                if (startHook != null)
                {
                    rebarChild.SetHookTypeId(0, startHook.Id);
                }

                if (endtHook != null)
                {
                    rebarChild.SetHookTypeId(1, endtHook.Id);
                }

                rebarChild.SetHookOrientation(0, starHookOrient);
                rebarChild.SetHookOrientation(1, endHookOrient);

            }

            return rebarChild;
        }

        /// <summary>
        /// Crear rebarShape
        /// </summary>
        private static Rebar CreateIsRebarShapeDriven(Document doc, Rebar r, int index, RebarBarType barType, RebarHookType startHook, RebarHookType endtHook, Element host, RebarHookOrientation starHookOrient, RebarHookOrientation endHookOrient)
        {
            Rebar rebarChild;

            IList<Curve> curves = new List<Curve>();

            // The shape comes from the parent's single shape id, which every position of a
            // shape-driven set shares.
            RebarShape rebarShape = doc.GetElement(r.GetShapeId()) as RebarShape;

            RebarShapeDrivenAccessor rebarShapeDrivent = r.GetShapeDrivenAccessor();

            XYZ normal = rebarShapeDrivent.Normal;

            // The centerline of the chosen position is mapped through that position's transform.
            // The child therefore sits where that bar of the set sits, using the set's common
            // normal.
            Transform trans = rebarShapeDrivent.GetBarPositionTransform(index);

            IList<Curve> curvesTemp = r.GetCenterlineCurves(false,
                                                            true,
                                                            true,
                                                            MultiplanarOption.IncludeAllMultiplanarCurves,
                                                            index);
            // Each curve is transformed into a new curve, leaving the parent's curves as returned.
            foreach (Curve c in curvesTemp)
            {
                curves.Add(c.CreateTransformed(trans));
            }

            rebarChild = Rebar.CreateFromCurvesAndShape(doc,
                                                            rebarShape,
                                                            barType,
                                                            startHook,
                                                            endtHook,
                                                            host,
                                                            normal,
                                                            curves,
                                                            starHookOrient,
                                                            endHookOrient);
            return rebarChild;
        }

        /// <summary>
        /// Crear rebars a partir de rebar original y curvas creadas con la misma forma
        /// </summary>
        public static Rebar CreateRebarFromRebarAndCurvesAndShape(Document doc, Rebar r, List<Curve> curves)
        {
            // The shape, type, hooks, host, normal and hook orientations are taken from r, and the
            // caller's curves define the new geometry. Any exception while reading r or creating
            // the bar yields null.
            try
            {
                RebarStyle rebarStyle = (RebarStyle)r.get_Parameter(BuiltInParameter.REBAR_ELEM_HOOK_STYLE).AsInteger();

                RebarShape rebarShape = doc.GetElement(r.GetShapeId()) as RebarShape;

                RebarBarType barType = doc.GetElement(r.GetTypeId()) as RebarBarType;

                // Copiar los ganchos
                RebarHookType startHook = doc.GetElement(r.GetHookTypeId(0)) as RebarHookType;

                RebarHookType endtHook = doc.GetElement(r.GetHookTypeId(1)) as RebarHookType;

                // Obtener el host
                Element host = doc.GetElement(r.GetHostId());

                // Obtener normal
                XYZ normal = r.GetShapeDrivenAccessor().Normal;

                // Orientacion de los ganchos
                RebarHookOrientation starHookOrient = r.GetHookOrientation(0);

                RebarHookOrientation endHookOrient = r.GetHookOrientation(1);

                return Rebar.CreateFromCurvesAndShape(doc,
                                                      rebarShape,
                                                      barType,
                                                      startHook,
                                                      endtHook,
                                                      host,
                                                      normal,
                                                      curves,
                                                      starHookOrient,
                                                      endHookOrient);

            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Desarmar un rebar container y transformarlas en rebars
        /// </summary>
        public static void CreateRebarsFromRebarContainer(Document doc, RebarContainer container)
        {
            // Obtener el host de la armadura
            ElementId idHost = container.GetHostId();

            // The host is read once from the container and shared by every bar created from its
            // items.
            Element host = doc.GetElement(idHost);

            
            // Each item becomes one standalone Rebar built from the item's shape, type, hooks,
            // normal and centerline curves. The container's items are cleared only after the loop,
            // because GetItem reads them by index while the loop runs.
            for (int i = 0; i < container.ItemsCount; i++)
            {
                // Obtener el objeto que contiene el container
                RebarContainerItem childRebar = container.GetItem(i);

                // Obtener forma
                RebarShape rebarShape = doc.GetElement(childRebar.RebarShapeId) as RebarShape;

                // Obtener tipo de barra
                ElementId idTypeBar = childRebar.BarTypeId;

                RebarBarType barType = doc.GetElement(idTypeBar) as RebarBarType;

                // Obtener los ganchos
                ElementId elementIdStartHook = childRebar.GetHookTypeId(0);
                ElementId elementIdEndHook = childRebar.GetHookTypeId(1);

                // An invalid hook id yields no element, so the cast gives null and the new bar
                // gets no hook at that end.
                RebarHookType startHook = doc.GetElement(elementIdStartHook) as RebarHookType;
                RebarHookType endHook = doc.GetElement(elementIdEndHook) as RebarHookType;

                // Obtener la longitud de curva
                IList<Curve> curves = childRebar.GetCenterlineCurves(false, true, true);

                // Obtener la orientacion de los ganchos
                RebarHookOrientation hookOrientationStart = childRebar.GetHookOrientation(0);
                RebarHookOrientation hookOrientationEnd = childRebar.GetHookOrientation(1);

                // Obtener la info para curvas no estandarizadas
                RebarBendData rebarBendData = childRebar.GetBendData();

                // An exception here propagates to the caller. Bars already created for earlier
                // items stay in the document, and the container is not cleared.
                Rebar rebarchild = Rebar.CreateFromCurvesAndShape(doc,
                                                                     rebarShape,
                                                                     barType,
                                                                     startHook,
                                                                     endHook,
                                                                     host,
                                                                     childRebar.Normal,
                                                                     curves,
                                                                     hookOrientationStart,
                                                                     hookOrientationEnd);

                // The container's shared parameters are copied first, then the item's layout rule,
                // which sets the count, spacing and array span of the new bar.
                CopyParameters(container, rebarchild);

                CopyLayoutRule(childRebar, rebarchild);

            }

            // Se eliminan los rebar container de manera agregada al final
            container.ClearItems();
        }
    }
}
