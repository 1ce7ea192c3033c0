// Stand-in for the Nevron UI library: controls that act as the plain Windows Forms control they derive from.
using System.Drawing;
using System.Windows.Forms;

namespace Nevron.UI.WinForm.Controls
{
    public class NTextBox : TextBox, NControlBase
    {
        public NPalette Palette { get; } = new NPalette();
    }

    public class NButton : Button, NControlBase
    {
        public NPalette Palette { get; } = new NPalette();
    }

    public class NButtonProperties
    {
        public int BorderOffset { get; set; }
    }

    public class NCheckBox : CheckBox, NControlBase
    {
        public NPalette Palette { get; } = new NPalette();

        public NButtonProperties ButtonProperties { get; } = new NButtonProperties();
    }

    public class NFillInfo
    {
        public Color Color { get; set; }

        public FillStyle FillStyle { get; set; }
    }

    public class NUIPanel : Panel, NControlBase
    {
        public NPalette Palette { get; } = new NPalette();

        public NFillInfo FillInfo { get; } = new NFillInfo();

        /// <summary>
        /// The size below which the panel scrolls.
        /// </summary>
        public Size MinScrollSize
        {
            get => AutoScrollMinSize;
            set => AutoScrollMinSize = value;
        }
    }

    public class NSplitter : Splitter
    {
    }

    public class NDataGridView : DataGridView
    {
        /// <summary>
        /// Settable, and null is allowed: the designer assigns one read from its resources.
        /// </summary>
        public NPalette Palette { get; set; } = new NPalette();

        public bool EnableCellCustomDraw { get; set; }
    }

    /// <summary>
    /// A horizontal separator line.
    /// </summary>
    public class NLineControl : Control
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int y = ClientSize.Height / 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, y, ClientSize.Width, y);
        }
    }

    /// <summary>
    /// A list item shown by its text. The other arguments are the image index, check state,
    /// indent and image size, which a plain ComboBox item does not draw.
    /// </summary>
    public class NListBoxItem
    {
        public NListBoxItem(object text, int imageIndex, bool isChecked, int indent, Size imageSize)
        {
            Text = text?.ToString();
        }

        public string Text { get; }

        public override string ToString()
        {
            return Text;
        }
    }
}
