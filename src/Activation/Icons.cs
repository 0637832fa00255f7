using System.Drawing;

namespace Activation
{
    /// <summary>
    /// The program's images. The art itself is not part of the sources, so each name gives a
    /// blank (transparent) 16x16 placeholder image.
    /// </summary>
    internal static class Icons
    {
        private static Image Placeholder()
        {
            return new Bitmap(16, 16);
        }

        public static Image compress2 { get { return Placeholder(); } }
        public static Image copy { get { return Placeholder(); } }
        public static Image delete { get { return Placeholder(); } }
        public static Image exit { get { return Placeholder(); } }
        public static Image flash { get { return Placeholder(); } }
        public static Image folder { get { return Placeholder(); } }
        public static Image information { get { return Placeholder(); } }
        public static Image media_pause { get { return Placeholder(); } }
        public static Image pause { get { return Placeholder(); } }
        public static Image play { get { return Placeholder(); } }
        public static Image stop { get { return Placeholder(); } }
        public static Image volume_black_24 { get { return Placeholder(); } }
        public static Image volume_black_24_mute { get { return Placeholder(); } }
    }
}
