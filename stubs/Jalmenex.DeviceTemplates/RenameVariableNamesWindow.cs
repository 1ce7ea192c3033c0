// Stand-in for the configurator's device template library (Jalmenex.DeviceTemplates): its rename dialog, as a small WinForms form.
using System.Windows.Forms;

namespace Jalmenex.DeviceTemplates.InfrastructureLayer.Details.Views
{
    /// <summary>
    /// Edits the Prefix and Postfix of its DataContext. ShowDialog returns true on OK. When a test
    /// has set Answer, ShowDialog gives it the DataContext and returns its result instead.
    /// </summary>
    public class RenameVariableNamesWindow
    {
        public static Func<object, bool?>? Answer { get; set; }

        public object DataContext { get; set; }

        public bool? ShowDialog()
        {
            if (Answer != null)
            {
                return Answer(DataContext);
            }

            using var form = new Form
            {
                Text = "Rename variables",
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterParent,
                MinimizeBox = false,
                MaximizeBox = false,
                ShowInTaskbar = false,
                ClientSize = new System.Drawing.Size(300, 110),
            };
            AddRow(form, "Prefix", 12);
            AddRow(form, "Postfix", 42);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new System.Drawing.Rectangle(132, 76, 75, 23) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new System.Drawing.Rectangle(213, 76, 75, 23) };
            form.Controls.AddRange(new Control[] { ok, cancel });
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            return form.ShowDialog() == DialogResult.OK;
        }

        /// <summary>
        /// A label and a text box bound to the DataContext's property of that name.
        /// </summary>
        private void AddRow(Form form, string propertyName, int top)
        {
            var textBox = new TextBox { Bounds = new System.Drawing.Rectangle(80, top, 208, 20) };
            textBox.DataBindings.Add("Text", DataContext, propertyName, false, DataSourceUpdateMode.OnPropertyChanged);
            form.Controls.Add(new Label { Text = propertyName, Bounds = new System.Drawing.Rectangle(12, top + 3, 64, 20) });
            form.Controls.Add(textBox);
        }
    }
}
