using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Calbevex.BELVIZA.Utilities
{
    ///<summary> Image encoding helpers<c>Utils</c> </summary>
    public static class Utils
    {
        /// <summary>
        /// Encode a copy of the image in the given format and resolution.
        /// </summary>
        public static byte[] ToBytes(Image image, ImageFormat format, bool dispose, int dpi)
        {
            using (Bitmap copy = new Bitmap(image))
            using (MemoryStream stream = new MemoryStream())
            {
                copy.SetResolution(dpi, dpi);
                copy.Save(stream, format);
                if (dispose)
                {
                    image.Dispose();
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Decode encoded image bytes into a Bitmap.
        /// </summary>
        public static Bitmap ToBitmap(byte[] bytes)
        {
            return new Bitmap(new MemoryStream(bytes));
        }
    }
}
