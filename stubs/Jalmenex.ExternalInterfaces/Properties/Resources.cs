// Stand-in for the configurator's plug-in interfaces (Jalmenex.ExternalInterfaces): its shared texts and images, the images blank placeholders.
using System.Drawing;

namespace Jalmenex.ExternalInterfaces.Properties
{
    public static class Resources
    {
        /// <summary>
        /// The header of a comment column.
        /// </summary>
        public static string String10 => "Comment";

        /// <summary>
        /// The name shown where no variable is chosen.
        /// </summary>
        public static string EmptyVariable => "(empty)";

        /// <summary>
        /// Blank as well, but filled with one plain colour, so that an error's place beside a field can
        /// be seen.
        /// </summary>
        public static Icon warning_2099
        {
            get
            {
                var bitmap = Blank();
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.Orange);
                }

                return Icon.FromHandle(bitmap.GetHicon());
            }
        }

        public static Bitmap AddVar_16 => Blank();

        public static Bitmap Delete_16 => Blank();

        public static Bitmap Save_16 => Blank();

        public static Bitmap replace => Blank();

        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }
    }
}
