/*
 * Builds bent 12 mm and 20 mm bars through Model, sets their shape, sides and angles as text
 * parameters, and checks what Rebars.CalculateLengthRebar returns and writes back. The
 * two-argument call stores the sum of sides in Length, the bend-deducted length in LengthFH, and a
 * mark. The three-argument call returns one of those two lengths, rounded to two decimals, as its
 * flag picks. Where no shape, sides or target parameter can be found, the result is zero and the
 * bar keeps no mark.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.IO;
using Xunit;

namespace LibraryRevit.Tests
{
    /// <summary>
    /// The length rules and fabrication code, reached through Rebars.CalculateLengthRebar.
    /// </summary>
    public class LengthTests
    {
        /// <summary>
        /// Reads the mark as text; it stays null when the calculation writes none.
        /// </summary>
        static string Mark(Element bar) => bar.get_Parameter(SharedParametersGuid.Mark).AsString();

        /// <summary>
        /// Turns the stored internal feet back into metres and rounds to six places, so conversion
        /// noise can't break an exact match with 1.50 or 1.48.
        /// </summary>
        static double Stored(Element bar, Guid guid) => Math.Round(Model.Metres(bar.get_Parameter(guid).AsDouble()), 6);

        [Fact]
        public void StoresDevelopedLengthSumOfSidesAndCode()
        {
            Model model = new Model();
            // Sides A = 1.00 m and B = 0.50 m, with one bend between them.
            Rebar bar = model.Bent(model.Bar12, "21", new[] { 1.00, 0.50 });

            Rebars.CalculateLengthRebar(model.Doc, bar);

            // The expected mark joins the diameter in mm, the shape code and the bend-deducted
            // length in centimetres: 12, 21 and 148.
            Assert.Equal("12-21-148", Mark(bar));
            Assert.Equal(1.50, Stored(bar, SharedParametersGuid.Length));
            // 1.50 less one 90° deduction of 0.0249 for a 12 mm bar is 1.4751, stored as 1.48.
            Assert.Equal(1.48, Stored(bar, SharedParametersGuid.LengthFH));
        }

        [Fact]
        public void ReturnsRoundedLengthsAndWritesCodeFromDevelopedLength()
        {
            Model model = new Model();
            Rebar bar = model.Bent(model.Bar12, "21", new[] { 1.00, 0.50 });

            // Asking for the sum of sides still writes the mark, and its number comes from 1.48,
            // not from 1.50.
            Assert.Equal(1.50, Rebars.CalculateLengthRebar(model.Doc, bar, false));
            Assert.Equal("12-21-148", Mark(bar));
            Assert.Equal(1.48, Rebars.CalculateLengthRebar(model.Doc, bar, true));
        }

        [Fact]
        public void SideRDCountsAndZeroOrUnreadableSidesMakeNoBend()
        {
            Model model = new Model();
            Rebar bar = model.Bent(model.Bar12, "21", new[] { 0.50, 0 });
            // RD counts as a side, so the sum is again 1.00 + 0.50 = 1.50.
            bar.get_Parameter(SharedParametersGuid.DimRD).Set("1.00");
            // The comma-written B is taken as no side, so only the bend after RD is deducted: 1.50
            // − 0.0249 gives 1.48.
            bar.get_Parameter(SharedParametersGuid.DimB).Set("1,5");

            Assert.Equal(1.48, Rebars.CalculateLengthRebar(model.Doc, bar, true));
            Assert.Equal(1.50, Rebars.CalculateLengthRebar(model.Doc, bar, false));
        }

        [Fact]
        public void BarsAbove16mmBendOnALargerRadius()
        {
            Model model = new Model();

            // 20 mm is above 16 mm, so the bend uses the larger radius worked through below.
            Rebar bar = model.Bent(model.Bar20, "21", new[] { 1.0, 1.0 });

            // 2 - 2·0.09 + (π/2)·0.08 = 1.9457; a radius of 2·d would give 1.9585.
            Assert.Equal(1.95, Rebars.CalculateLengthRebar(model.Doc, bar, true));
            Assert.Equal("20-21-195", Mark(bar));
        }

        [Fact]
        public void BendsTakeTheAnglesInTurnAndTheFourthIs90()
        {
            Model model = new Model();

            // Three bends of 45° deduct 0.0063 each and the fourth, of 90°, 0.0249: 4.9563.
            Rebar bar = model.Bent(model.Bar12, "44", new[] { 1.0, 1.0, 1.0, 1.0, 1.0 }, 45, 45, 45);

            Assert.Equal(4.96, Rebars.CalculateLengthRebar(model.Doc, bar, true));
            // The sum of sides ignores bends and angles: five 1 m sides give 5.00.
            Assert.Equal(5.00, Rebars.CalculateLengthRebar(model.Doc, bar, false));
        }

        [Fact]
        public void NoShapeOrNoSidesWriteNoCode()
        {
            Model model = new Model();
            Rebar noShape = model.Bent(model.Bar12, "", new[] { 1.0 });
            Rebar noSides = model.Bent(model.Bar12, "21", new double[0]);

            // An empty shape still returns the single 1.00 m side, but no mark is written.
            Assert.Equal(1.00, Rebars.CalculateLengthRebar(model.Doc, noShape, true));
            // A shape with no sides has nothing to add up, so the result is zero.
            Assert.Equal(0.00, Rebars.CalculateLengthRebar(model.Doc, noSides, true));
            Assert.Null(Mark(noShape));
            Assert.Null(Mark(noSides));
        }

        [Fact]
        public void ContainersShapesNullAndBarsWithoutLengthGiveZeroAndWriteNothing()
        {
            Model model = new Model();
            RebarContainer container = new RebarContainer(model.Doc, model.Host);
            container.get_Parameter(SharedParametersGuid.Shape).Set("21");
            container.get_Parameter(SharedParametersGuid.DimA).Set("1.0");
            // Bars in this model lack the Length parameter, so the sum has nowhere to go.
            Model noLength = new Model(SharedParametersGuid.Length);
            Rebar bar = noLength.Bent(noLength.Bar12, "21", new[] { 1.0 });

            Assert.Equal(0, Rebars.CalculateLengthRebar(model.Doc, container, true));
            Assert.Equal(0, Rebars.CalculateLengthRebar(model.Doc, model.Shape, true));
            Assert.Equal(0, Rebars.CalculateLengthRebar(model.Doc, null, false));
            Assert.Equal(0, Rebars.CalculateLengthRebar(noLength.Doc, bar, true));
            Assert.Null(Mark(container));
            Assert.Null(Mark(bar));
        }

        [Fact]
        public void BarWithoutLengthFHAsksForCheckParametersAndIsLeftAsItWas()
        {
            // Bars in this model carry every shared parameter except LengthFH.
            Model model = new Model(SharedParametersGuid.LengthFH);
            Rebar bar = model.Bent(model.Bar12, "21", new[] { 1.00, 0.50 });
            // The stubbed TaskDialog.Show writes to the console, so output is captured here to
            // read the message.
            TextWriter console = Console.Out;
            StringWriter shown = new StringWriter();
            Console.SetOut(shown);
            try
            {
                Rebars.CalculateLengthRebar(model.Doc, bar);
            }
            finally
            {
                // Restored in finally, so later tests write to the real console even if the call
                // throws.
                Console.SetOut(console);
            }

            Assert.Contains("'Check Parameters'", shown.ToString());
            Assert.Null(Mark(bar));
            // Length is bound but stays unset: the missing LengthFH stops the whole write, not
            // only its own half.
            Assert.False(bar.get_Parameter(SharedParametersGuid.Length).HasValue);
        }
    }
}
