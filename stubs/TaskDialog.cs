// Stand-in for the host's task dialog library (Autodesk.Windows.TaskDialog): reads a dialog
// definition by key from an embedded XAML resource of a loaded assembly and shows it as a plain
// modal Windows Forms dialog. Written from the calls that src/ makes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Autodesk.Windows
{
    public class TaskDialog
    {
        private const int IdOk = 1;
        private const int IdCancel = 2;
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        private string m_windowTitle;
        private string m_mainInstruction;
        private string m_contentText;
        private readonly List<KeyValuePair<int, string>> m_buttons = new List<KeyValuePair<int, string>>();

        public bool EnableVerificationHandler { get; set; }

        public Icon WindowIcon { get; set; }

        /// <summary>
        /// The uri is "assembly full name;component/resource name"; the dialog is the element of
        /// that resource whose x:Key is key, its %Name% texts filled from variables.
        /// </summary>
        public static TaskDialog CreateFromFile(Uri uri, string key, IDictionary<string, string> variables)
        {
            string[] parts = uri.OriginalString.Split(new string[] { ";component/" }, 2, StringSplitOptions.None);
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.FullName == parts[0]);
            XElement definition;
            using (Stream stream = assembly.GetManifestResourceStream(parts[1]))
            {
                definition = XDocument.Load(stream).Descendants().First(e => (string)e.Attribute(Xaml + "Key") == key);
            }

            TaskDialog dialog = new TaskDialog();
            dialog.m_windowTitle = Fill((string)definition.Attribute("WindowTitle"), variables);
            dialog.m_mainInstruction = Fill((string)definition.Attribute("MainInstruction"), variables);
            dialog.m_contentText = Fill((string)definition.Attribute("ContentText"), variables);
            foreach (XElement button in definition.Descendants().Where(e => e.Name.LocalName == "TaskDialogButton"))
            {
                dialog.m_buttons.Add(new KeyValuePair<int, string>((int)button.Attribute("Id"), (string)button.Attribute("Text")));
            }
            if (dialog.m_buttons.Count == 0)
                dialog.m_buttons.Add(new KeyValuePair<int, string>(IdOk, "OK"));
            return dialog;
        }

        private static string Fill(string text, IDictionary<string, string> variables)
        {
            text = text ?? string.Empty;
            if (variables != null)
            {
                foreach (KeyValuePair<string, string> variable in variables)
                    text = text.Replace("%" + variable.Key + "%", variable.Value);
            }
            return text;
        }

        public int Show(Control owner)
        {
            return Show(owner.Handle);
        }

        /// <summary>
        /// This stub shows no verification check box and always reports it unchecked, whereas a
        /// Windows task dialog returns the state of its check box through this flag.
        /// </summary>
        public int Show(IntPtr owner, out bool verificationChecked, out int result)
        {
            verificationChecked = false;
            result = Show(owner);
            return result;
        }

        /// <summary>
        /// Returns the id of the button clicked, or Cancel when the dialog is closed from its title
        /// bar.
        /// </summary>
        public int Show(IntPtr owner)
        {
            int result = IdCancel;
            using (Form form = new Form())
            {
                form.Text = m_windowTitle;
                form.Icon = WindowIcon;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.CenterParent;
                form.AutoSize = true;
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                FlowLayoutPanel panel = new FlowLayoutPanel();
                panel.FlowDirection = FlowDirection.TopDown;
                panel.AutoSize = true;
                panel.Padding = new Padding(10);
                Label instruction = new Label();
                instruction.Text = m_mainInstruction;
                instruction.Font = new Font(form.Font, FontStyle.Bold);
                Label content = new Label();
                content.Text = m_contentText;
                FlowLayoutPanel buttons = new FlowLayoutPanel();
                buttons.AutoSize = true;
                foreach (KeyValuePair<int, string> definition in m_buttons)
                {
                    Button button = new Button();
                    button.Text = definition.Value;
                    button.AutoSize = true;
                    int id = definition.Key;
                    button.Click += delegate { result = id; form.Close(); };
                    buttons.Controls.Add(button);
                }
                foreach (Label label in new Label[] { instruction, content })
                {
                    label.AutoSize = true;
                    label.MaximumSize = new Size(400, 0);
                    label.Margin = new Padding(0, 0, 0, 10);
                }
                panel.Controls.AddRange(new Control[] { instruction, content, buttons });
                form.Controls.Add(panel);

                Control ownerControl = Control.FromHandle(owner);
                form.ShowDialog(ownerControl != null ? ownerControl.FindForm() : null);
            }
            return result;
        }
    }
}
