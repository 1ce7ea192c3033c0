// Stand-in for the Nevron UI library: a combo box whose text is typed into the TextBox that CreateEditControl makes.
using System.Collections;
using System.Windows.Forms;

namespace Nevron.UI.WinForm.Controls
{
    public class NListProperties
    {
        public bool ColumnOnLeft { get; set; } = true;
    }

    /// <summary>
    /// The item list of an NComboBox; it takes any collection.
    /// </summary>
    public sealed class NComboBoxItems
    {
        private readonly ComboBox.ObjectCollection _items;

        internal NComboBoxItems(ComboBox.ObjectCollection items)
        {
            _items = items;
        }

        public void Clear()
        {
            _items.Clear();
        }

        public void AddRange(IEnumerable items)
        {
            _items.AddRange(items.Cast<object>().ToArray());
        }
    }

    /// <summary>
    /// A drop-down-list ComboBox whose edit area is covered by the editor TextBox: the user types
    /// into the editor, Text reads and writes the editor, and choosing an item puts its text into
    /// the editor. Typing raises the editor's TextChanged, not the combo box's own.
    /// </summary>
    public class NComboBox : ComboBox, NControlBase
    {
        private readonly TextBox _editor;

        public NComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Items = new NComboBoxItems(base.Items);
            _editor = CreateEditControl();
            Controls.Add(_editor);
            PlaceEditor();
        }

        public NPalette Palette { get; } = new NPalette();

        public NListProperties ListProperties { get; } = new NListProperties();

        public new NComboBoxItems Items { get; }

        public override string Text
        {
            get => _editor?.Text ?? base.Text;
            set
            {
                base.Text = value;
                if (_editor != null)
                {
                    _editor.Text = value;
                }
            }
        }

        protected virtual TextBox CreateEditControl()
        {
            return new TextBox { BorderStyle = BorderStyle.None };
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (_editor != null)
            {
                _editor.Text = SelectedIndex >= 0 ? GetItemText(SelectedItem) : string.Empty;
            }

            base.OnSelectedIndexChanged(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            PlaceEditor();
        }

        /// <summary>
        /// Over the edit area: the client area less a small border and the drop-down button.
        /// </summary>
        private void PlaceEditor()
        {
            if (_editor == null)
            {
                return;
            }

            var area = ClientRectangle;
            _editor.SetBounds(
                area.Left + 3,
                area.Top + Math.Max(0, (area.Height - _editor.Height) / 2),
                Math.Max(0, area.Width - SystemInformation.VerticalScrollBarWidth - 6),
                _editor.Height);
        }
    }
}
