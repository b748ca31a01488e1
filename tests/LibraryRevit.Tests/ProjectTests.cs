using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using LibraryRevit.Paths;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace LibraryRevit.Tests
{
    /// <summary>
    /// Ribbon, availability, settings and storage in the model, the 01-TEP folder, shared parameters,
    /// units and finished sheets, as an add-in calls them.
    /// </summary>
    public class ProjectTests
    {
        [Fact]
        public void RibbonPanelIsMadeOnceAndASecondNameAddsOne()
        {
            UIControlledApplication app = new UIControlledApplication();

            // The tab doesn't exist yet, so the helper must create it as well as the panel.
            RibbonPanel first = InterfaceRibbon.CreateRibbonPanel(app, "Quaviria", "Rebar");

            // The stub throws on a repeated tab or panel, so getting the same object back shows
            // the helper reuses what exists instead of creating it again.
            Assert.Same(first, InterfaceRibbon.CreateRibbonPanel(app, "Quaviria", "Rebar"));
            Assert.Equal("Sheets", InterfaceRibbon.CreateRibbonPanel(app, "Quaviria", "Sheets").Name);
            // Panels keep the order they were added in.
            Assert.Equal(new[] { "Rebar", "Sheets" }, app.GetRibbonPanels("Quaviria").Select(p => p.Name));
        }

        [Fact]
        public void CommandsAreAvailableOnlyOnASheet()
        {
            Document doc = new Document();
            UIApplication app = new UIApplication(new UIDocument(doc));
            AvailabilityViewSheet availability = new AvailabilityViewSheet();

            // A sheet as the active view makes the commands available.
            doc.ActiveView = new ViewSheet(doc);
            Assert.True(availability.IsCommandAvailable(app, new CategorySet()));
            doc.ActiveView = new View(doc, ViewType.FloorPlan);
            // Any other view type, here a floor plan, makes them unavailable.
            Assert.False(availability.IsCommandAvailable(app, new CategorySet()));
            // With no open document the check returns false rather than throwing.
            Assert.False(availability.IsCommandAvailable(new UIApplication(null), new CategorySet()));
        }

        [Fact]
        public void LengthModeIsReadFromTheSettingsSchema()
        {
            Document doc = new Document();
            // The constructor places project information in the document, so the next line can
            // find it.
            new ProjectInfo(doc);
            Element projectInfo = GetInformationProjectInfo.ReturnProjectInformation(doc);
            // With nothing stored yet, the mode defaults to the bend-deducted length.
            Assert.True(GetInformationProjectInfo.IsLongitudFehab(projectInfo));

            // Storing the other mode name in the settings field switches it off.
            EntityReadingAndRegistration.CreateEntityAndSetField(projectInfo, "Suma de Lados", RebarSettingsSchema.SchemaName,
                RebarSettingsSchema.SchemaField.RebarCalculate.ToString(), RebarSettingsSchema.GuidSchema);

            // Project information is fetched again to show that the value lives in the document,
            // not in the object.
            Assert.False(GetInformationProjectInfo.IsLongitudFehab(GetInformationProjectInfo.ReturnProjectInformation(doc)));
            // A fresh document starts from the default again.
            Assert.True(GetInformationProjectInfo.IsLongitudFehab(new ProjectInfo(new Document())));

            // Writing the field a second time replaces the earlier value.
            EntityReadingAndRegistration.CreateEntityAndSetField(projectInfo, "Longitud Fehab", RebarSettingsSchema.SchemaName,
                RebarSettingsSchema.SchemaField.RebarCalculate.ToString(), RebarSettingsSchema.GuidSchema);

            Assert.True(GetInformationProjectInfo.IsLongitudFehab(projectInfo));
            Assert.Equal("Longitud Fehab", EntityReadingAndRegistration.ReadFieldofEntity(projectInfo,
                RebarSettingsSchema.SchemaField.RebarCalculate.ToString(), RebarSettingsSchema.GuidSchema));
        }

        [Fact]
        public void FieldWrittenIsReadBackAndAGuidWithoutSchemaReadsEmpty()
        {
            Element element = new ProjectInfo(new Document());
            Guid guid = Guid.NewGuid();

            // The schema is made under this guid on first write, with the given name and field.
            EntityReadingAndRegistration.CreateEntityAndSetField(element, "text", "Test", "Field", guid);

            Assert.Equal("text", EntityReadingAndRegistration.ReadFieldofEntity(element, "Field", guid));
            // A guid with no schema behind it reads as an empty string, not null.
            Assert.Equal(string.Empty, EntityReadingAndRegistration.ReadFieldofEntity(element, "Field", Guid.NewGuid()));
        }

        [Fact]
        public void LockedBarsAreStoredAndReplaced()
        {
            Document doc = new Document();
            List<ElementId> first = new List<ElementId> { new ElementId(5), new ElementId(7) };
            List<ElementId> second = new List<ElementId> { new ElementId(9) };
            // Nothing stored yet reads as null, not as an empty list.
            Assert.Null(DataStorageLockSettings.GetRebarLocked(doc));

            // The collector overload only writes into storage that already exists; with none in
            // the document it does nothing.
            DataStorageLockSettings.SetRebarLocked(new FilteredElementCollector(doc).OfClass(typeof(DataStorage)), first);
            Assert.Null(DataStorageLockSettings.GetRebarLocked(doc));

            // The document overload creates the storage when it is missing.
            DataStorageLockSettings.SetRebarLocked(doc, first);
            Assert.Equal(first, DataStorageLockSettings.GetRebarLocked(doc));
            // A second write replaces the list rather than appending to it.
            DataStorageLockSettings.SetRebarLocked(doc, second);
            Assert.Equal(second, DataStorageLockSettings.GetRebarLocked(doc));
            // Now the collector finds that storage and overwrites it in place.
            DataStorageLockSettings.SetRebarLocked(new FilteredElementCollector(doc).OfClass(typeof(DataStorage)), first);
            Assert.Equal(first, DataStorageLockSettings.GetRebarLocked(doc));
            // Repeated writes never add a second DataStorage.
            Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(DataStorage)));
        }

        [Fact]
        public void TepFolderIsFoundUpToThreeFoldersAbove()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string tep = Path.Combine(root, "01-TEP");
            // Folder c sits three levels below root, where 01-TEP lives.
            string three = Path.Combine(root, "a", "b", "c");
            Directory.CreateDirectory(tep);
            // Folder d is four levels below root, one more than the search climbs.
            Directory.CreateDirectory(Path.Combine(three, "d"));
            try
            {
                Assert.Equal(tep, StandardPath.ReturnPathTep(root));
                Assert.Equal(tep, StandardPath.ReturnPathTep(three));
                // From d the search stops one level short of root and finds nothing.
                Assert.Equal(string.Empty, StandardPath.ReturnPathTep(Path.Combine(three, "d")));
                Assert.Equal(string.Empty, StandardPath.ReturnPathTep(""));
                // An empty or bare relative path gives an empty string instead of throwing.
                Assert.Equal(string.Empty, StandardPath.ReturnPathTep("ab"));

                Document doc = new Document();
                // An unsaved document has no path and gives an empty string.
                Assert.Equal(string.Empty, StandardPath.ReturnPathTep(doc));
                // A saved model searches from its own folder.
                doc.PathName = Path.Combine(three, "model.rvt");
                Assert.Equal(tep, StandardPath.ReturnPathTep(doc));
                doc.PathName = Path.Combine(three, "d", "local.rvt");
                Assert.Equal(string.Empty, StandardPath.ReturnPathTep(doc));
                // For a workshared model the central file's folder, a, is searched. Root is one
                // level above it, so the folder is found even though the local copy sits too deep.
                doc.IsWorkshared = true;
                doc.CentralModelPath = ModelPathUtils.ConvertUserVisiblePathToModelPath(Path.Combine(root, "a", "central.rvt"));
                Assert.Equal(tep, StandardPath.ReturnPathTep(doc));
            }
            finally
            {
                // Removed in finally so a failed assert leaves no folders behind.
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void SharedParameterIsTakenFromTheFirstPlacedElementCarryingIt()
        {
            Model model = new Model();
            // The parameter is bound, but until some element carries it the lookup returns null.
            Assert.Null(ManageParameters.GetSharedParameter(model.Doc, "Length", SharedParametersGuid.Length));
            Rebar bar = model.Bar();

            // The very parameter object on the placed bar is returned.
            Assert.Same(bar.get_Parameter(SharedParametersGuid.Length), ManageParameters.GetSharedParameter(model.Doc, "Length", SharedParametersGuid.Length));
            // Both the name and the guid must match: an empty name or another guid gives null.
            Assert.Null(ManageParameters.GetSharedParameter(model.Doc, "", SharedParametersGuid.Length));
            Assert.Null(ManageParameters.GetSharedParameter(model.Doc, "Length", SharedParametersGuid.Sheet));
        }

        [Fact]
        public void UnitsGiveMetresAndDegrees()
        {
            Model model = new Model();
            Rebar bar = model.Bar();
            bar.get_Parameter(SharedParametersGuid.Length).Set(Model.Feet(1.2345));

            // 1.6404 ft is 0.49999 m; rounded to 0.50 m, it comes back as 1.64042 ft, so the value
            // is rounded in metres but returned in feet.
            Assert.Equal(1.64042, UnitsUti.RoundDoubleInMetersDisplay(1.6404, 2), 5);
            Assert.Equal(0.63, UnitsUti.ConvertirDoubleMeters(Model.Feet(0.625), 2));
            // Radians come out as degrees; with no digit count given, 45.125° gives 45.12.
            Assert.Equal(45.12, UnitsUti.ConvertirDoubleAngle(45.125 * Math.PI / 180));
            Assert.Equal(1.23, UnitsUti.ReturDoubleValueOfParameter(bar, SharedParametersGuid.Length, UnitTypeId.Meters, 2));
            // A text parameter gives zero, as does a guid not bound to the bar.
            Assert.Equal(0, UnitsUti.ReturDoubleValueOfParameter(bar, SharedParametersGuid.Mark, UnitTypeId.Meters, 2));
            Assert.Equal(0, UnitsUti.ReturDoubleValueOfParameter(bar, SharedParametersGuid.Sheet, UnitTypeId.Meters, 2));
        }

        [Fact]
        public void OnlyBarsOnFinishedSheetsPassInTheirOrder()
        {
            Model model = new Model();
            // The finished flag is an integer parameter on sheets: 1 marks a sheet finished, 0
            // leaves it open.
            model.Doc.BindParameter("Quaviria_Finalizado", StorageType.Integer, Guid.Empty, BuiltInCategory.OST_Sheets);
            // Project information is where the bar-to-sheet map is stored below.
            new ProjectInfo(model.Doc);
            ViewSheet finished = new ViewSheet(model.Doc);
            ViewSheet open = new ViewSheet(model.Doc);
            finished.LookupParameter("Quaviria_Finalizado").Set(1);
            open.LookupParameter("Quaviria_Finalizado").Set(0);
            Rebar[] bars = Enumerable.Range(0, 5).Select(i => model.Bar()).ToArray();
            // Pairs are split by slash and comma. Bars 0 and 2 point at the finished sheet, bar 1
            // at the open one, and bar 3 at id 999999 rather than a sheet made here. Bar 4 has no
            // comma between its id and the sheet id.
            string map = string.Format("{0},{5}/{1},{6}/{2},{5}/{3},999999/{4}{5}", bars[0].Id, bars[1].Id, bars[2].Id, bars[3].Id, bars[4].Id, finished.Id, open.Id);

            EntityReadingAndRegistration.CreateEntityAndSetField(GetInformationProjectInfo.ReturnProjectInformation(model.Doc), map,
                RebarSheetSchema.SchemaName, RebarSheetSchema.SchemaField.RebarIdSheetId.ToString(), RebarSheetSchema.GuidSchema);

            // The last bar is placed but has no entry in the map.
            List<Rebar> passed = new VerificationsRebar().IsSheetAprobed(model.Doc, new List<Rebar> { bars[2], bars[4], bars[1], bars[3], bars[0], model.Bar() });
            // Only bars 2 and 0 are on a finished sheet, and they come back in the order of the
            // input list, not the order of the map.
            Assert.Equal(new[] { bars[2], bars[0] }, passed);
        }
    }
}
