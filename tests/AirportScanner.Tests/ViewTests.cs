using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord;
using WelnoVex.Flightsim.UITypeEditors;
using Xunit;

namespace AirportScanner.Tests
{
    /// <summary>
    /// Tests that set the library's shared static settings run alone.
    /// </summary>
    [CollectionDefinition("Globals", DisableParallelization = true)]
    public class GlobalsCollection
    {
    }

    [Collection("Globals")]
    public class ViewTests
    {
        /// <summary>
        /// One object of each class that makes views, each with the comment "note".
        /// </summary>
        private static List<SceneryBase> Kinds()
        {
            // The specs are generated before any view is built.
            FSPropertySpecDictionary.GenerateSpecs();
            // A fresh empty file in the static slot.
            FSGlobal.SceneryFile = new SceneryFile();
            CustomGroundPoly poly = new CustomGroundPoly();
            // The ground poly and line are filled through DeSerializeFromGpEditor from string
            // arrays wrapped in a DataObject.
            poly.DeSerializeFromGpEditor(new DataObject(new[] { "id", "0", "24", "0", "0", "Asphalt", "24", "1.5", "Edge" }));
            CustomGroundLine line = new CustomGroundLine();
            line.DeSerializeFromGpEditor(new DataObject(new[] { "id", "1", "24", "0", "1", "Paint", "24", "0.5", "Edge", "Yellow" }));
            List<SceneryBase> kinds = new List<SceneryBase>
            {
                new Airport { ICAO = "KSEA", AirportName = "Seattle", City = "Seattle" }, new Com(), new Helipad(), new Approach(), new Apron(),
                new EdgeLights(), new Jetway { Parking = new TaxiwayParking() }, new Runway(), new Start(), new TaxiwayName(),
                new TaxiwayParking(), new TaxiwayPath { PathType = TaxiPathType.TAXI }, new TaxiwayPoint { PointType = TaxiwayPointType.NORMAL },
                new TaxiwaySign { Label = "A", Size = TaxiSignSize.SIZE2, Justification = TaxiSignJustification.LEFT },
                new ExclusionRectangle(), new Marker(), new Model(), new Ndb(), new SceneryObject(), new Waypoint(),
                new Tacan(), new Vor(), new Fence(), new BackGroundImage(), new Comment(), poly, line, new Guide(),
                new PositionMarker(), new HelperShape(), new ShapePoly(), new ShapeVector()
            };
            // Every kind gets the same comment, so each Comment row can be checked against "note".
            foreach (SceneryBase kind in kinds) kind.Comment = "note";
            return kinds;
        }

        [Fact]
        public void EachKindsViewsListItsPropertiesWithTheirValues()
        {
            List<SceneryBase> kinds = Kinds();
            // Every type in the library's assembly that derives from SceneryBase and declares its
            // own GenerateView must appear in Kinds, so a new view class fails here until an
            // object of it is added.
            Type[] viewMakers = typeof(SceneryBase).Assembly.GetTypes()
                .Where(t => t != typeof(SceneryBase) && typeof(SceneryBase).IsAssignableFrom(t) && t.GetMethod("GenerateView").DeclaringType == t).ToArray();
            Assert.Empty(viewMakers.Except(kinds.Select(k => k.GetType())));

            foreach (SceneryBase kind in kinds)
            {
                // Counts the rows across both views of one kind; the kind fails if neither view
                // has any.
                int rows = 0;
                foreach (string viewName in new[] { "Lister", "MultiEdit" })
                {
                    kind.GenerateView(viewName);
                    object view = kind.GetView(viewName);
                    foreach (PropertyDescriptor row in TypeDescriptor.GetProperties(view))
                    {
                        object value = row.GetValue(view);
                        // What the property grid shows: the row's text through its converter.
                        string text = row.Converter.ConvertToString(value);
                        // Text rows of a new object may be empty; every other row holds a value.
                        Assert.True(value != null || row.PropertyType == typeof(string), kind.GetType().Name + " " + viewName + " " + row.Name);
                        if (row.Name == "Comment") Assert.Equal("note", text);
                        rows++;
                    }
                }
                Assert.True(rows > 0, kind.GetType().Name);
            }
            // The airport's Lister view shows its ICAO under the name Ident.
            Assert.Equal("KSEA", TypeDescriptor.GetProperties(kinds[0].GetView("Lister"))["Ident"].GetValue(kinds[0].GetView("Lister")));
        }

        [Fact]
        public void AnEditThroughTheMultiEditViewChangesTheObjectAndUndoRestoresIt()
        {
            foreach (SceneryBase kind in Kinds())
            {
                kind.GenerateView("MultiEdit");
                object view = kind.GetView("MultiEdit");
                PropertyDescriptor comment = TypeDescriptor.GetProperties(view)["Comment"];
                // Kinds whose MultiEdit view has no Comment row are skipped.
                if (comment == null) continue;

                // Setting the value through the view's descriptor writes to the object itself.
                comment.SetValue(view, "edited");
                Assert.Equal("edited", kind.Comment);
                // Undo(false) is expected to bring back the comment held before the edit.
                kind.Undo(false);
                Assert.Equal("note", kind.Comment);
            }
        }

        [Fact]
        public void TheAirlineCodesEditorGivesTwoChosenCodesSeparatedByAComma()
        {
            FSPropertySpecDictionary.GenerateSpecs();
            TaxiwayParking parking = new TaxiwayParking();
            parking.GenerateView("MultiEdit");
            object view = parking.GetView("MultiEdit");
            PropertyDescriptor airlines = TypeDescriptor.GetProperties(view)["Airlines"];
            // Static list that the editor shows; Beta is listed first here, yet the result is
            // expected as "A, B".
            AirlineCodesEditorGUI.Airlines = new ArrayList { new ParkingSpec("Beta Air,255,0,0,255,B"), new ParkingSpec("Alpha Air,255,255,0,0,A") };

            // EditValue starts from an empty code string and runs the dialog through
            // ChoosingEditorService.
            object codes = ((System.Drawing.Design.UITypeEditor)airlines.GetEditor(typeof(System.Drawing.Design.UITypeEditor))).EditValue(null, new ChoosingEditorService(), "");
            airlines.SetValue(view, codes);

            Assert.Equal("A, B", codes);
            Assert.Equal("A, B", parking.AirlineCodes);
        }

        /// <summary>
        /// Stands in for the property grid's dialog service: it shows the dialog without waiting,
        /// double-clicks the first and then the second airline of the list and presses Done.
        /// </summary>
        private class ChoosingEditorService : IServiceProvider, IWindowsFormsEditorService
        {
            /// <summary>
            /// Returns itself for every service type, so the editor gets the
            /// IWindowsFormsEditorService it asks for.
            /// </summary>
            public object GetService(Type serviceType) { return this; }
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }

            public DialogResult ShowDialog(Form dialog)
            {
                // Show rather than ShowDialog, so the call returns and the test can work the form.
                dialog.Show();
                ListBox list = (ListBox)dialog.Controls["airlineCodesList"];
                // OnDoubleClick is protected; calling it through reflection raises the list's
                // DoubleClick as a user's double-click would.
                MethodInfo doubleClick = typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance);
                for (int i = 0; i < 2; i++)
                {
                    list.SelectedIndex = i;
                    doubleClick.Invoke(list, new object[] { EventArgs.Empty });
                }
                ((Button)dialog.Controls["closeButton"]).PerformClick();
                return dialog.DialogResult;
            }
        }
    }
}
