/*
 * Helpers that write or read AutoCAD system variables by name for the Iso and Ortho commands.
 * SetBooleanSystemVar reports success as a bool, and CommandCanBeExecuted maps the command origin
 * to its editor variable and requires it to be positive.
 */
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd
{
	/// <summary>
	/// IsoOrthoUtils provides helper methods for Iso and Ortho commands
	/// </summary>
	public class IsoOrthoUtils
    {
        public static bool SetBooleanSystemVar(string varName, short state)
        {
            // Any exception from the lookup or the assignment is swallowed and reported as false.
            try
            {
                Variable theVar = SystemObjects.Variables[varName];
                if (theVar == null)
                    return false;

                theVar.Value = state;
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Returns true if Iso or Ortho commands are allowed. 
        /// </summary>
        public static bool CommandCanBeExecuted(string sCmdOrigin)
        {
            // CompareTo is case-sensitive, so "iso" or "ORTHO" is rejected as an unknown origin.
            bool isIsoView = (sCmdOrigin.CompareTo("Iso") == 0);
            bool isOrthoCmd = (sCmdOrigin.CompareTo("Ortho") == 0);
            if (!isIsoView && !isOrthoCmd)
                return false;

            Variable theVar = SystemObjects.Variables[isIsoView ? "ISOTBEDITOR" : "ORTHOTBEDITOR"];
            // Zero or a negative value blocks the command, as does a missing variable.
            if (theVar == null || (short)theVar.Value <= 0)
                return false;

            return true;
        }
    }

}
