/*
 * Snapshots the host state that tests change and restores it after each test: the working
 * database's unit and angle settings, the project linear unit, two system variables and the thread
 * culture. Parallel test runs are switched off because all of this is shared.
 */
using System;
using System.Globalization;
using System.Threading;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.AcPp3dObjectsUtils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd.Tests
{
    /// <summary>
    /// Base of the test classes: puts back the host state that a test changed.
    /// </summary>
    public abstract class HostState : IDisposable
    {
        protected static readonly Database Db = HostApplicationServices.WorkingDatabase;
        /// <summary>
        /// The field initialisers run when xUnit creates the instance for a test, so each test gets
        /// a snapshot taken just before it runs; xUnit calls Dispose after the test, which writes
        /// the snapshot back.
        /// </summary>
        private readonly int m_lunits = Db.Lunits, m_linearUnit = ProjectUnits.CurrentLinearUnit;
        private readonly double m_angbase = Db.Angbase;
        private readonly bool m_angdir = Db.Angdir;
        private readonly object m_iso = SystemObjects.Variables["ISOTBEDITOR"].Value, m_ortho = SystemObjects.Variables["ORTHOTBEDITOR"].Value;
        private readonly CultureInfo m_culture = Thread.CurrentThread.CurrentCulture;

        public void Dispose()
        {
            Db.Lunits = m_lunits;
            Db.Angbase = m_angbase;
            Db.Angdir = m_angdir;
            ProjectUnits.CurrentLinearUnit = m_linearUnit;
            SystemObjects.Variables["ISOTBEDITOR"].Value = m_iso;
            SystemObjects.Variables["ORTHOTBEDITOR"].Value = m_ortho;
            Thread.CurrentThread.CurrentCulture = m_culture;
        }
    }
}
