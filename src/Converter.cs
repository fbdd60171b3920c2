/*
 * Turns text typed for parameters into validated, invariant-culture values and back into display
 * text. StringToDistance parses a distance in AutoCAD's current format and scales it to a target
 * unit. ConvertAndValidate checks a ParameterInfo by its type and, on success, rewrites pi.Value
 * in place. FormatValue and ConvertValueBack call ConvertAndValidate first, so they read the
 * rewritten value. Keywords listed in Data, separated by '|', skip the type checks.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.AcPp3dObjectsUtils;
using Autodesk.ProcessPower.PartsRepository;
using CommonException = Autodesk.AutoCAD.Runtime.Exception;

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd
{
    public class Converter
    {
        private const double MaxParamValue = 1e+06;

        /// <summary>
        /// Caps the magnitude at MaxParamValue and keeps the sign, so 2.5e6 gives 1e6 and -3e6
        /// gives -1e6. NaN fails the comparison and passes through unchanged.
        /// </summary>
        private static double Clamp(double value)
        {
            if (!(Math.Abs(value) > MaxParamValue)) return value;
            return MaxParamValue * Math.Sign(value);
        }

        public static double StringToDistance(string strValue)
        {
            return StringToDistance(strValue, (Units)ProjectUnits.CurrentLinearUnit,true);
        }

        /// <summary>
        /// Multiplies the parsed distance by the scale from the input's unit to targetUnit; null or
        /// empty text gives 0 without parsing.
        /// </summary>
        public static double StringToDistance(string strValue, Units targetUnit, bool bObeyLUnits)
        {
            if (String.IsNullOrEmpty(strValue)) return 0.0;

            Units currentUnit = targetUnit;

            // With LUNITS 3 or 4 the input is taken as English units rather than targetUnit.
            if (bObeyLUnits)
			{
                int lunits = HostApplicationServices.WorkingDatabase.Lunits;
                if (lunits == 3 || lunits == 4) currentUnit = Units.uEnglish;
			}
            double fScale = NominalDiameter.GetScale(currentUnit, targetUnit);

            double fValue = 0.0;
            // Text that the current format rejects is retried in Engineering format and read as
            // English units, so the scale is recomputed; a failed retry propagates to the caller.
            try
            {
                fValue = Autodesk.AutoCAD.Runtime.Converter.StringToDistance(strValue, DistanceUnitFormat.Current);
            }
            catch (CommonException)
            {
                fValue = Autodesk.AutoCAD.Runtime.Converter.StringToDistance(strValue, DistanceUnitFormat.Engineering);
                fScale = NominalDiameter.GetScale(Units.uEnglish, targetUnit);
            }
            fValue = fValue * fScale;
            return fValue;
        }

        /// <summary>
        /// Wraps the property in a ParameterInfo of the given type and copies the value back
        /// whether or not it was accepted.
        /// </summary>
        public static string ConvertAndValidate(PropertyInfo pi, string type)
        {
            ParameterInfo paramInfo = new ParameterInfo(pi.Name, pi.DisplayName, type, String.Empty, pi.Value, String.Empty, String.Empty);
            string ret = ConvertAndValidate(paramInfo);
            pi.Value = paramInfo.Value;
            return ret;
        }

        public static string ConvertAndValidate(ParameterInfo pi)
        {
            return ConvertAndValidate(pi, (Units)ProjectUnits.CurrentLinearUnit, true);
        }

        /// <summary>
        /// converts a string value to a units value according to type</summary>
        /// <param name="targetUnit">units to convert value to</param>
        /// <param name="bObeyLUnits">whether the active drawing's LUNITS system variable is obeyed</param>
        public static string ConvertAndValidate(ParameterInfo pi, Units targetUnit,  bool bObeyLUnits)
        {
            // Returns null when pi.Value was accepted and rewritten, and String.Empty when it was
            // rejected; callers test for null.
            object value = null;
            try
            {
                // The upper-cased input is compared exactly with each Data keyword, so only
                // upper-case keywords can match; a match is accepted with no type check.
                if (!String.IsNullOrEmpty(pi.Data))
                {
                    string upperValue = pi.Value.ToUpper();
                    foreach (string keyword in pi.Data.Split('|'))
                    {
                        if (upperValue == keyword)
                        {
                            value = keyword;
                            break;
                        }
                    }
                }
                if (value == null)
                {
                    // Positive lengths always pass. Zero also passes for the allow-zero type, and
                    // zero or negative passes for linear offsets. Anything else leaves value null
                    // and fails.
                    if (pi.isTypeLength() || pi.isTypeLengthAllowZero() || pi.isTypeLinearOffset())
                    {
                        double fValue = StringToDistance(pi.Value, targetUnit, bObeyLUnits);
                        if (fValue > 0.0 || ((fValue == 0) && pi.isTypeLengthAllowZero()) || (fValue <= 0 && pi.isTypeLinearOffset()))
                            value = Clamp(fValue);
                    }
                    else if (pi.isTypeAngle())
                    {
                        // The parsed angle is used as radians: ANGBASE, negated when ANGDIR is
                        // set, is subtracted and the result is turned into degrees. Parsed π/2
                        // with ANGBASE 0 gives 90; with ANGBASE π/2 and ANGDIR set it gives 180.
                        double fValue = Autodesk.AutoCAD.Runtime.Converter.StringToAngle(pi.Value, AngularUnitFormat.Degrees);
                        double angBase = HostApplicationServices.WorkingDatabase.Angbase;
                        if (HostApplicationServices.WorkingDatabase.Angdir) angBase *= -1.0;
                        value = (fValue - angBase) * 180.0 / Math.PI;
                    }
                    else if (pi.isTypeAnglePi())
                    {
                        double fValue = Autodesk.AutoCAD.Runtime.Converter.StringToAngle(pi.Value, AngularUnitFormat.Degrees);
                        double angBase = HostApplicationServices.WorkingDatabase.Angbase;
                        if (HostApplicationServices.WorkingDatabase.Angdir) angBase *= -1.0;

                        // Angles above π are rejected, and the test runs before the ANGBASE shift.
                        if (fValue > Math.PI)
                        {
                            value = null;
                        }
                        else
                        {
                            value = (fValue - angBase) * 180.0 / Math.PI;
                        }
                    }
                    else if (pi.isTypeNumeric())
                    {
                        // Invariant culture makes '.' the decimal separator whatever the locale;
                        // "1e7" is stored as 1e6.
                        value = Clamp(Convert.ToDouble(pi.Value, CultureInfo.InvariantCulture));
                    }
                    else if (pi.isTypeBool())
                    {
                        // Non-integer text such as "true" throws FormatException and is rejected.
                        value = Convert.ToInt32(pi.Value);
                    }
                    else if (pi.isTypeIntAllowZero())
                    {
                        // Negative text such as "-1" throws OverflowException and is rejected.
                        value = Convert.ToUInt32(pi.Value);
                    }
                    else if (pi.isTypeComboBoxIntAllowZero())
                    {
                        value = Convert.ToUInt32(pi.Value);
                    }
                    else
                    {
                        value = pi.Value;
                    }
                }
            }
            catch (FormatException)
            {
                value = null;
            }
            catch (OverflowException)
            {
                value = null;
            }
            catch (CommonException)
            {
                value = null;
            }
            // Doubles are written back with '.' as the separator; rejected input stays as typed.
            if (value != null)
            {
                pi.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            if (value == null) return String.Empty;
            else return null;

        }

        /// <summary>
        /// formats a value according to its type</summary>
        /// <returns>returns the string has converted value</returns>
        public static string FormatValue(ParameterInfo pi)
        {
            // Data keywords come back as matched. Otherwise ConvertAndValidate runs. Rejected text
            // is returned raw, accepted lengths are reformatted from the stored number in the
            // current distance format, and other accepted values come back in their stored form.
            string value = null;
            if (!String.IsNullOrEmpty(pi.Data))
            {
                string upperValue = pi.Value.ToUpper();
                foreach (string keyword in pi.Data.Split('|'))
                {
                    if (upperValue == keyword)
                    {
                        value = keyword;
                        break;
                    }
                }
            }
            if (value == null)
            {
                if (ConvertAndValidate(pi) != null)
                {
                    value = pi.Value;
                }
                else if (pi.isTypeLength() || pi.isTypeLengthAllowZero() || pi.isTypeLinearOffset())
                {
                    value = Autodesk.AutoCAD.Runtime.Converter.DistanceToString(Convert.ToDouble(pi.Value, CultureInfo.InvariantCulture), DistanceUnitFormat.Current, -1);
                    // Under LUNITS 2, trailing zeros and a bare point are trimmed: "12.5000"
                    // becomes "12.5" and "12.000" becomes "12". The Contains check keeps "100"
                    // intact.
                    if (HostApplicationServices.WorkingDatabase.Lunits == 2)
                    {
                        if (value.Contains(".")) value = value.TrimEnd('0').TrimEnd('.');
                    }
                }
                else
                {
                    value = pi.Value;
                }
            }
            return value;
        }

        /// <summary>
        /// formats a value according to its type</summary>
        /// <returns>returns the string has converted value</returns>
        public static string FormatValue(ParameterInfo pi, DistanceUnitFormat UnitFormat)
        {
            // Follows the same flow as the overload above but formats lengths in UnitFormat. The
            // keyword test runs after ConvertAndValidate, which has already replaced input
            // matching an upper-case keyword with that keyword.
            string value = null;
            // A Data keyword is left as it is, as in the overload without a format.
            if (ConvertAndValidate(pi) != null || (!String.IsNullOrEmpty(pi.Data) && Array.IndexOf(pi.Data.Split('|'), pi.Value) >= 0))
            {
                value = pi.Value;
            }
            else if (pi.isTypeLength() || pi.isTypeLengthAllowZero() || pi.isTypeLinearOffset())
            {
                value = Autodesk.AutoCAD.Runtime.Converter.DistanceToString(Convert.ToDouble(pi.Value, CultureInfo.InvariantCulture), UnitFormat, -1);
                if (HostApplicationServices.WorkingDatabase.Lunits == 2)
                {
                    if (value.Contains(".")) value = value.TrimEnd('0').TrimEnd('.');
                }
            }
            else
            {
                value = pi.Value;
            }

            return value;
        }

        /// <summary>
        /// Converts newValue from fromUnit, ignoring LUNITS, on a new ParameterInfo built from pi.
        /// Returns the converted text, or pi's current Value when newValue is rejected.
        /// </summary>
        public static string ConvertValueBack(ParameterInfo pi, string newValue, Units fromUnit)
        {
            ParameterInfo valueInfo = new ParameterInfo(pi);
            valueInfo.Value = newValue;
            string ret = string.Empty; 
            if (ConvertAndValidate(valueInfo, fromUnit, false) != null) 
            {
               ret = pi.Value;
            }
            else
            {
               ret = valueInfo.Value;
            }
            return ret;
        }
    }
}
