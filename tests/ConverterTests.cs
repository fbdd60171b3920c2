/*
 * Checks the unit-aware Converter: distance parsing in drawing units, ConvertAndValidate's rules
 * per parameter type and how it rewrites a parameter's value in place, angles taken relative to
 * the drawing's base angle and direction, number reading that ignores the culture, display
 * formatting and the fallback of ConvertValueBack. Each test sets the host values it needs, and
 * HostState restores them afterwards.
 */
using System;
using System.Globalization;
using System.Threading;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.AcPp3dObjectsUtils;
using Autodesk.ProcessPower.PartsRepository;
using Xunit;

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd.Tests
{
    public class ConverterTests : HostState
    {
        /// <summary>
        /// Builds a parameter named P, displayed as Param, with no tooltip; the tests vary only the
        /// type, the value and the data string.
        /// </summary>
        private static ParameterInfo Param(string type, string value, string data = "")
        {
            return new ParameterInfo("P", "Param", type, data, value, "", "");
        }

        [Fact]
        public void StringToDistanceReadsTheDrawingUnitsIntoTheProjectUnit()
        {
            ProjectUnits.CurrentLinearUnit = (int)Units.uMetric;
            Db.Lunits = 2;
            // With a metric project unit a bare 250 stays 250, and 2'6" is 30 inches, so 30 × 25.4
            // = 762 millimetres.
            Assert.Equal(250.0, Converter.StringToDistance("250"), 6);
            Assert.Equal(762.0, Converter.StringToDistance("2'6\""), 6);
            Assert.Equal(0.0, Converter.StringToDistance(""));
            // Under Lunits 4 a bare number counts as inches, so 10 × 25.4 = 254.
            Db.Lunits = 4;
            Assert.Equal(254.0, Converter.StringToDistance("10"), 6);
        }

        /// <summary>
        /// A null result means the input was accepted and an empty string means it was rejected;
        /// rejected text stays in Value as typed. Length must be positive, LengthAllowZero also
        /// takes 0, LinearOffset takes negatives, and magnitudes above 1000000 are clamped to
        /// ±1000000 but still accepted. An AUTO|NONE data list matches keywords in any case and
        /// stores the list's spelling.
        /// </summary>
        [Theory]
        [InlineData("Length", "", "12.5", true, "12.5")]
        [InlineData("Length", "", "0", false, "0")]
        [InlineData("Length", "", "-3", false, "-3")]
        [InlineData("Length", "", "abc", false, "abc")]
        [InlineData("LengthAllowZero", "", "0", true, "0")]
        [InlineData("LinearOffset", "", "-3", true, "-3")]
        [InlineData("Length", "", "2500000", true, "1000000")]
        [InlineData("LinearOffset", "", "-2500000", true, "-1000000")]
        [InlineData("Length", "AUTO|NONE", "auto", true, "AUTO")]
        [InlineData("AnglePi", "", "181", false, "181")]
        [InlineData("Bool", "", "1", true, "1")]
        [InlineData("Bool", "", "yes", false, "yes")]
        [InlineData("IntAllowZero", "", "-1", false, "-1")]
        [InlineData("ComboBoxIntAllowZero", "", "7", true, "7")]
        [InlineData("Text", "", "any text", true, "any text")]
        public void ConvertAndValidateNormalizesValidValuesAndKeepsInvalidText(string type, string data, string input, bool valid, string value)
        {
            ProjectUnits.CurrentLinearUnit = (int)Units.uMetric;
            Db.Lunits = 2;
            ParameterInfo pi = Param(type, input, data);
            Assert.Equal(valid ? null : string.Empty, Converter.ConvertAndValidate(pi));
            Assert.Equal(value, pi.Value);
        }

        [Fact]
        public void ConvertAndValidateMakesAnglesRelativeToAngbaseWithAngdir()
        {
            // With Angbase at π/2 (90 degrees), an Angle of 135 is stored as 45, which is 135
            // minus 90; after Angdir is set, with the same base, an AnglePi of 135 is stored as
            // 225.
            Db.Angbase = Math.PI / 2;
            ParameterInfo pi = Param("Angle", "135");
            Assert.Null(Converter.ConvertAndValidate(pi));
            Assert.Equal(45.0, double.Parse(pi.Value, CultureInfo.InvariantCulture), 6);
            Db.Angdir = true;
            pi = Param("AnglePi", "135");
            Assert.Null(Converter.ConvertAndValidate(pi));
            Assert.Equal(225.0, double.Parse(pi.Value, CultureInfo.InvariantCulture), 6);
        }

        [Fact]
        public void ConvertAndValidateReadsNumbersWithAPointWhateverTheCulture()
        {
            // de-DE writes decimals with a comma, yet 1.5 must still be read as one and a half and
            // stored with a point.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            ParameterInfo pi = Param("Numeric", "1.5");
            Assert.Null(Converter.ConvertAndValidate(pi));
            Assert.Equal("1.5", pi.Value);
        }

        [Fact]
        public void ConvertAndValidateOfAPropertyCopiesTheValueBack()
        {
            // The type is passed as its own argument, and the clamped 1000000 is written back into
            // the property.
            PropertyInfo prop = new PropertyInfo { Name = "Len", Value = "2500000" };
            Assert.Null(Converter.ConvertAndValidate(prop, "Length"));
            Assert.Equal("1000000", prop.Value);
        }

        [Fact]
        public void FormatValueShowsLengthsInTheCurrentFormatAndOtherTextAsTyped()
        {
            Db.Lunits = 2;
            Assert.Equal("12.5", Converter.FormatValue(Param("Length", "12.5")));
            Assert.Equal("-4", Converter.FormatValue(Param("Length", "-4")));
            Assert.Equal("NONE", Converter.FormatValue(Param("Length", "none", "AUTO|NONE")));
            // With an English project unit a Length of 30 means 30 inches, shown in Engineering
            // format as 2'-6.0000"; keywords are upper-cased in both formats.
            ProjectUnits.CurrentLinearUnit = (int)Units.uEnglish;
            Assert.Equal("2'-6.0000\"", Converter.FormatValue(Param("Length", "30"), DistanceUnitFormat.Engineering));
            Assert.Equal("NONE", Converter.FormatValue(Param("Length", "none", "AUTO|NONE"), DistanceUnitFormat.Engineering));
        }

        [Fact]
        public void ConvertValueBackGivesTheValidNewValueElseTheOwnValue()
        {
            Db.Lunits = 4;
            ParameterInfo pi = Param("Length", "100");
            // A valid new value comes back normalised, so 4.50 becomes 4.5; an invalid -4 gives
            // the parameter's own 100, and neither call changes the parameter.
            Assert.Equal("4.5", Converter.ConvertValueBack(pi, "4.50", Units.uMetric));
            Assert.Equal("100", Converter.ConvertValueBack(pi, "-4", Units.uMetric));
            Assert.Equal("100", pi.Value);
        }
    }
}
