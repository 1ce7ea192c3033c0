// Stand-in for the Nevron UI library: the look enums and the palette, kept as plain data.
using System.Drawing;

namespace Nevron.UI
{
    public enum BlendStyle
    {
        HTML_Classic,
    }
}

namespace Nevron.UI.WinForm.Controls
{
    public enum ColorScheme
    {
        Butter,
    }

    public enum FillStyle
    {
        Solid,
    }

    public enum BackgroundType
    {
        Gradient,
        Transparent,
    }

    public class NPalette
    {
        public ColorScheme BaseScheme { get; set; }

        public Nevron.UI.BlendStyle BlendStyle { get; set; }

        public Color Window { get; set; }
    }

    /// <summary>
    /// What every Nevron control has: its palette.
    /// </summary>
    public interface NControlBase
    {
        NPalette Palette { get; }
    }
}
