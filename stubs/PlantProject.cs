// Stand-ins for the open plant project and its string table (Autodesk.ProcessPower.PlantInstance,
// Autodesk.ProcessPower.ProjectManager, Autodesk.ProcessPower.Common). The host fills the table;
// here AddLocalizedString does.
using System;
using System.Collections.Generic;
using Autodesk.ProcessPower.ProjectManager;

namespace Autodesk.ProcessPower.Common
{
    public class AppStringTableReader
    {
        public enum StringTableType
        {
            PptableStrings
        }

        private readonly Dictionary<Tuple<StringTableType, string, string>, string> m_strings = new Dictionary<Tuple<StringTableType, string, string>, string>();

        /// <summary>
        /// propName null adds the text of the table name itself.
        /// </summary>
        public void AddLocalizedString(StringTableType type, string tableName, string propName, string text)
        {
            m_strings[Tuple.Create(type, tableName, propName)] = text;
        }

        public bool FindLocalizedString(StringTableType type, string name, out string text)
        {
            return FindLocalizedString(type, name, null, out text);
        }

        /// <summary>
        /// The text is null when the table holds none.
        /// </summary>
        public bool FindLocalizedString(StringTableType type, string tableName, string propName, out string text)
        {
            return m_strings.TryGetValue(Tuple.Create(type, tableName, propName), out text);
        }
    }
}

namespace Autodesk.ProcessPower.ProjectManager
{
    public class PlantProject
    {
        private readonly Common.AppStringTableReader m_stringTable = new Common.AppStringTableReader();

        public Common.AppStringTableReader GetStringTableReader()
        {
            return m_stringTable;
        }
    }

    public class Project
    {
        public PlantProject OwnerPlantProject { get; set; }
    }
}

namespace Autodesk.ProcessPower.PlantInstance
{
    public static class PlantApplication
    {
        private static readonly PlantProject s_plantProject = new PlantProject();
        private static readonly Dictionary<string, Project> s_parts = new Dictionary<string, Project>();

        /// <summary>
        /// The same Project each time for a part of the open plant project.
        /// </summary>
        public static Project ProjectPart(string partName)
        {
            Project part;
            if (!s_parts.TryGetValue(partName, out part))
            {
                part = new Project { OwnerPlantProject = s_plantProject };
                s_parts[partName] = part;
            }
            return part;
        }
    }
}
