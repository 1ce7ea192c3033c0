/*
 * Forwards each text change of the combo box's inner edit control as the combo box's own
 * TextChanged event.
 */
namespace MasterModbus.Presentation.Details
{
    public sealed class BindableTextNComboBox : Nevron.UI.WinForm.Controls.NComboBox
    {
        protected override System.Windows.Forms.TextBox CreateEditControl()
        {
            var editor = base.CreateEditControl();
            // Kept in a local so the Disposed handler can remove this exact delegate instance from
            // the editor.
            System.EventHandler textChangedHandler = (sender, e) => OnTextChanged(System.EventArgs.Empty);
            editor.Disposed += (sender, e) => editor.TextChanged -= textChangedHandler;
            editor.TextChanged += textChangedHandler;
            return editor;
        }
    }
}
