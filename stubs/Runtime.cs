// Stand-in for the CAD host's runtime library (namespace Autodesk.AutoCAD.Runtime): its exception
// type, unit formats, distance and angle conversions and system variables. Written from the calls
// that src/ makes; not the host's own code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Runtime
{
    public class Exception : System.Exception
    {
        public Exception(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The numbers of the formats are the values of the LUNITS system variable.
    /// </summary>
    public enum DistanceUnitFormat
    {
        Current = 0,
        Scientific = 1,
        Decimal = 2,
        Engineering = 3,
        Architectural = 4,
        Fractional = 5
    }

    public enum AngularUnitFormat
    {
        Degrees = 0
    }

    public static class Converter
    {
        // Feet and inches: 2', 2'6", 2'-6", 6", 6-1/2", 6 1/2", 1/2" or a bare number of inches.
        private static readonly Regex FeetAndInches = new Regex(
            @"^(?<sign>-)?(?:(?<ft>\d+(?:\.\d+)?)')?-?(?:(?:(?<in>\d+(?:\.\d+)?)(?:[- ](?<num>\d+)/(?<den>\d+))?|(?<num>\d+)/(?<den>\d+))""?)?$");

        private static DistanceUnitFormat Resolve(DistanceUnitFormat format)
        {
            if (format == DistanceUnitFormat.Current)
                return (DistanceUnitFormat)HostApplicationServices.WorkingDatabase.Lunits;
            return format;
        }

        private static double ParseNumber(string text)
        {
            double value;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                throw new Exception("Invalid input: " + text);
            return value;
        }

        /// <summary>
        /// Scientific and Decimal read a plain number; the other formats read feet and inches and
        /// return inches.
        /// </summary>
        public static double StringToDistance(string text, DistanceUnitFormat format)
        {
            format = Resolve(format);
            if (format == DistanceUnitFormat.Scientific || format == DistanceUnitFormat.Decimal)
                return ParseNumber(text);

            Match m = FeetAndInches.Match(text.Trim());
            if (!m.Success || !(m.Groups["ft"].Success || m.Groups["in"].Success || m.Groups["num"].Success))
                throw new Exception("Invalid input: " + text);
            double inches = 0.0;
            if (m.Groups["ft"].Success) inches += 12.0 * ParseNumber(m.Groups["ft"].Value);
            if (m.Groups["in"].Success) inches += ParseNumber(m.Groups["in"].Value);
            if (m.Groups["num"].Success) inches += ParseNumber(m.Groups["num"].Value) / ParseNumber(m.Groups["den"].Value);
            return m.Groups["sign"].Success ? -inches : inches;
        }

        /// <summary>
        /// Degrees in, radians out.
        /// </summary>
        public static double StringToAngle(string text, AngularUnitFormat format)
        {
            return ParseNumber(text) * Math.PI / 180.0;
        }

        /// <summary>
        /// A precision of -1 means 4: four decimal places, or sixteenths of an inch for fractions.
        /// </summary>
        public static string DistanceToString(double value, DistanceUnitFormat format, int precision)
        {
            int places = precision < 0 ? 4 : precision;
            format = Resolve(format);
            if (format == DistanceUnitFormat.Scientific)
                return value.ToString("0." + new string('0', places) + "E+00", CultureInfo.InvariantCulture);
            if (format == DistanceUnitFormat.Decimal)
                return value.ToString("F" + places, CultureInfo.InvariantCulture);

            string sign = value < 0 ? "-" : string.Empty;
            double inches = Math.Abs(value);
            if (format == DistanceUnitFormat.Fractional)
                return sign + Fraction(inches, 1 << places) + "\"";
            double feet = Math.Floor(inches / 12.0);
            inches -= feet * 12.0;
            string inchText = format == DistanceUnitFormat.Engineering
                ? inches.ToString("F" + places, CultureInfo.InvariantCulture)
                : Fraction(inches, 1 << places);
            return sign + feet.ToString(CultureInfo.InvariantCulture) + "'-" + inchText + "\"";
        }

        private static string Fraction(double inches, long denominator)
        {
            long units = (long)Math.Round(inches * denominator);
            long whole = units / denominator;
            long numerator = units % denominator;
            if (numerator == 0) return whole.ToString(CultureInfo.InvariantCulture);
            while (numerator % 2 == 0)
            {
                numerator /= 2;
                denominator /= 2;
            }
            string fraction = numerator + "/" + denominator;
            return whole == 0 ? fraction : whole + " " + fraction;
        }
    }

    public class Variable
    {
        public object Value { get; set; }
    }

    public class VariableCollection
    {
        private readonly Dictionary<string, Variable> m_variables = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase)
        {
            { "ISOTBEDITOR", new Variable { Value = (short)0 } },
            { "ORTHOTBEDITOR", new Variable { Value = (short)0 } }
        };

        /// <summary>
        /// Null for a name that the host does not define.
        /// </summary>
        public Variable this[string name]
        {
            get
            {
                Variable variable;
                m_variables.TryGetValue(name, out variable);
                return variable;
            }
        }
    }

    public static class SystemObjects
    {
        public static VariableCollection Variables { get; } = new VariableCollection();
    }
}
