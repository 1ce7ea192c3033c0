// Stand-in for the configurator's plug-in interfaces (Jalmenex.ExternalInterfaces): its shared texts and images, the images blank.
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

        public static Icon warning_2099 => Icon.FromHandle(Blank().GetHicon());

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
