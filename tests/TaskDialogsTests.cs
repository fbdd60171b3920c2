/*
 * Drives the modal task dialogs without a user. Answer starts a WinForms timer and calls the
 * dialog method; when the timer finds the modal form it records the form's texts and clicks a
 * button. The theory checks each dialog's title, that no % placeholder is left, the filled-in text
 * and the value returned for the first button, and two facts check specific buttons and their
 * results.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd.Tests
{
    public class TaskDialogsTests : HostState
    {
        /// <summary>
        /// Calls show while a timer waits for the dialog, reads its title and texts and clicks the
        /// button with the given text, or the first one. Null when no dialog appeared.
        /// </summary>
        private static List<string> Answer(Action show, string buttonText = null)
        {
            List<string> texts = null;
            // A WinForms timer ticks through the calling thread's message loop, which the modal
            // dialog keeps running while show blocks, so the tick handler runs while the dialog is
            // open.
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                    // No modal form yet, so keep polling every 50 ms.
                    if (dialog == null) return;
                    // The timer is stopped first so that later ticks cannot act on a dialog again.
                    timer.Stop();
                    List<Control> controls = new List<Control>();
                    // Breadth-first walk over nested controls: the bound is re-read as the list
                    // grows, pass 0 adds the dialog's direct children, and pass i adds the
                    // children of controls[i - 1], so every nested control is added once. A form
                    // without controls stops after pass 0.
                    for (int i = 0; i < controls.Count + 1; i++)
                        controls.AddRange((i == 0 ? dialog : controls[i - 1]).Controls.Cast<Control>());
                    texts = new[] { dialog.Text }.Concat(controls.Select(c => c.Text)).ToList();
                    // The title comes first, then every control's text. First needs a button with
                    // the given text, and a null text takes the first button found.
                    controls.OfType<Button>().First(b => buttonText == null || b.Text == buttonText).PerformClick();
                };
                timer.Start();
                show();
            }
            return texts;
        }

        /// <summary>
        /// Maps each theory case to one dialog call. Void methods are wrapped to return null, which
        /// Convert.ToString turns into the empty expected result, and enum results are compared by
        /// name, such as First, Yes or OK.
        /// </summary>
        private static readonly Dictionary<string, Func<object>> Shows = new Dictionary<string, Func<object>>
        {
            { "OptionalPropertyMismatch", () => TaskDialogs.ShowOptionalPropertyMismatchDialog(Names("Size"), Names("2\""), Names("3\"")) },
            { "PlantConnectJointError", () => TaskDialogs.ShowPlantConnectJointErrorDialog("Ends differ") },
            { "CannotDetermineAutoroute", () => TaskDialogs.ShowCannotDetermineAutorouteAlertDialog(null) },
            { "PipeSpecificationNotLoaded", () => { TaskDialogs.ShowPipeSpecificationNotLoadedAlertDialog(null, "CS150"); return null; } },
            { "SpecRequiresMigration", () => { TaskDialogs.ShowSpecRequiresMigrationDialog(null, "CS300"); return null; } },
            { "PlantXrefLocation", () => TaskDialogs.ShowPlantXrefLocationWarningDialog() },
            { "PlantXrefMoved", () => TaskDialogs.ShowPlantXrefMovedWarningDialog() },
            { "SlopeAnglesExceeded", () => TaskDialogs.ShowSlopeAnglesExceededAlertDialog(null) },
            { "LineLocked", () => TaskDialogs.ShowLineLockedAlertDialog(null) },
            { "DestinationLineLocked", () => TaskDialogs.ShowDestinationLineLockedAlertDialog(null) },
            { "ImperialMetricConnection", () => { TaskDialogs.ShowImperialMetricConnectionHasBeenMadeDlg(); return null; } },
            { "CongruentNozzle", () => TaskDialogs.ShowCongruentNozzleWarningDialog("N1, N2") },
            { "EquipmentRemoveShape", () => TaskDialogs.ShowEquipmentRemoveShapeWarningDialog(null) },
        };

        private static StringCollection Names(params string[] names)
        {
            StringCollection collection = new StringCollection();
            collection.AddRange(names);
            return collection;
        }

        [Theory]
        [InlineData("OptionalPropertyMismatch", "Optional Property Mismatch", "The Size of the parts do not match.", "True")]
        [InlineData("PlantConnectJointError", "Plant Joint Connect Error", "Ends differ", "True")]
        [InlineData("CannotDetermineAutoroute", "Cannot Determine Autoroute", null, "First")]
        [InlineData("PipeSpecificationNotLoaded", "Pipe Specification Not Loaded", "CS150 could not be loaded.", "")]
        [InlineData("SpecRequiresMigration", "Specification Not Migrated", "Migrate CS300 before you use it.", "")]
        [InlineData("PlantXrefLocation", "Xref Location", null, "True")]
        [InlineData("PlantXrefMoved", "Xref Moved", null, "True")]
        [InlineData("SlopeAnglesExceeded", "Slope Angles Exceeded", null, "Yes")]
        [InlineData("LineLocked", "Line Locked", null, "OK")]
        [InlineData("DestinationLineLocked", "Destination Line Locked", null, "OK")]
        [InlineData("ImperialMetricConnection", "Imperial Metric Connection", null, "")]
        [InlineData("CongruentNozzle", "Congruent Nozzles", "Nozzles: N1, N2", "True")]
        [InlineData("EquipmentRemoveShape", "Remove Equipment Shape", null, "Yes")]
        public void EachDialogShowsItsOwnDefinitionAndAnswersTheFirstButton(string dialog, string title, string filledText, string result)
        {
            object returned = null;
            List<string> texts = Answer(() => returned = Shows[dialog]());
            Assert.NotNull(texts);
            Assert.Equal(title, texts[0]);
            // Any % left over would mean a placeholder in the dialog text was not filled.
            Assert.DoesNotContain(texts, t => t.Contains("%"));
            if (filledText != null) Assert.Contains(filledText, texts);
            Assert.Equal(result, Convert.ToString(returned));
        }

        [Fact]
        public void OptionalPropertyMismatchConnectsOnlyOnItsFirstButtonAndJoinsTheNames()
        {
            // Three names are joined with commas and AND before the last one; only the Connect
            // button makes the call return true.
            Func<bool> show = () => TaskDialogs.ShowOptionalPropertyMismatchDialog(Names("A", "B", "C"), Names("1", "2", "3"), Names("4", "5", "6"));
            bool connect = false;
            List<string> texts = Answer(() => connect = show(), "Do not connect");
            Assert.False(connect);
            Assert.Contains("The A, B AND C of the parts do not match.", texts);
            Assert.Contains(texts, t => t.StartsWith("Some element requirements of this specification are not met."));
            Answer(() => connect = show(), "Connect");
            Assert.True(connect);
        }

        [Fact]
        public void ADialogWithAnOwnerReturnsTheIdOfTheButtonClicked()
        {
            // The owner is shown modeless, so Answer's search for a modal form still finds the
            // dialog. The result starts as First, so the assertion proves that the clicked
            // button's id was returned.
            using (Form owner = new Form())
            {
                owner.Show();
                TaskDialogs.TaskDialogResult result = TaskDialogs.TaskDialogResult.First;
                Answer(() => result = TaskDialogs.ShowEquipmentRemoveShapeWarningDialog(owner), "No");
                Assert.Equal(TaskDialogs.TaskDialogResult.No, result);
            }
        }
    }
}
