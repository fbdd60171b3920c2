// Stand-ins for the plant data types of the host's plant libraries: the property and parameter
// records (Autodesk.ProcessPower.ACPUtils), the project's linear unit
// (Autodesk.ProcessPower.AcPp3dObjectsUtils) and the unit scale (Autodesk.ProcessPower.PartsRepository).
// Only the members that src/ calls.
using Autodesk.ProcessPower.PartsRepository;

namespace Autodesk.ProcessPower.ACPUtils
{
    public class BaseInfo
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Tooltip { get; set; }
        public bool Hidden { get; set; }

        public bool IsHidden()
        {
            return Hidden;
        }
    }

    public class PropertyInfo : BaseInfo
    {
        public string Value { get; set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(DisplayName) ? Name : DisplayName;
        }
    }

    /// <summary>
    /// A parameter whose type string picks its editor and validation; an unknown type is plain text.
    /// </summary>
    public class ParameterInfo : BaseInfo
    {
        private readonly string m_type;
        private readonly string m_unit;

        public ParameterInfo(string name, string displayName, string type, string data, string value, string tooltip, string unit)
        {
            Name = name;
            DisplayName = displayName;
            m_type = type;
            Data = data;
            Value = value;
            Tooltip = tooltip;
            m_unit = unit;
        }

        public ParameterInfo(ParameterInfo other)
            : this(other.Name, other.DisplayName, other.m_type, other.Data, other.Value, other.Tooltip, other.m_unit)
        {
            Hidden = other.Hidden;
            UseMouse = other.UseMouse;
            valueMode = other.valueMode;
            Tag = other.Tag;
        }

        public string Value { get; set; }
        public string Data { get; set; }
        /// <summary>The value can be picked in the drawing.</summary>
        public bool UseMouse { get; set; }
        /// <summary>True when acquired, false when local, null when the parameter has no mode.</summary>
        public bool? valueMode { get; set; }
        /// <summary>The text box may be disabled in acquire mode.</summary>
        public bool Tag { get; set; }

        public bool isTypeLength() { return m_type == "Length"; }
        public bool isTypeLengthAllowZero() { return m_type == "LengthAllowZero"; }
        public bool isTypeLinearOffset() { return m_type == "LinearOffset"; }
        public bool isTypeAngle() { return m_type == "Angle"; }
        public bool isTypeAnglePi() { return m_type == "AnglePi"; }
        public bool isTypeNumeric() { return m_type == "Numeric"; }
        public bool isTypeBool() { return m_type == "Bool"; }
        public bool isTypeIntAllowZero() { return m_type == "IntAllowZero"; }
        public bool isTypeComboBox() { return m_type == "ComboBox"; }
        public bool isTypeComboBoxIntAllowZero() { return m_type == "ComboBoxIntAllowZero"; }
        public bool isTypePickList() { return m_type == "PickList"; }
        public bool isTypeButton() { return m_type == "Button"; }
    }
}

namespace Autodesk.ProcessPower.AcPp3dObjectsUtils
{
    public static class ProjectUnits
    {
        /// <summary>
        /// The project's linear unit as the int value of Units; metric at start.
        /// </summary>
        public static int CurrentLinearUnit { get; set; } = (int)Units.uMetric;
    }
}

namespace Autodesk.ProcessPower.PartsRepository
{
    public enum Units
    {
        uEnglish,   // inches
        uMetric     // millimetres
    }

    public static class NominalDiameter
    {
        public static double GetScale(Units from, Units to)
        {
            if (from == to) return 1.0;
            return from == Units.uEnglish ? 25.4 : 1.0 / 25.4;
        }
    }
}
