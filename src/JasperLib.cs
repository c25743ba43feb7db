/*
 * Converts a Bitmap to J2K bytes and back through native functions in JasperLib.dll. Each
 * direction passes managed bytes in and gets back a natively allocated buffer and its length
 * through out parameters. It copies that buffer into a managed array, then releases it with
 * JasperFree. A nonzero native status becomes an exception carrying that status.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Calbevex.BELVIZA.Utilities;

namespace Calbevex.BELVIZA.Jasper
{
    ///<summary> Class to convert Bitmap image to J2K image<c>JasperLib</c> </summary>
    public class JasperLib
    {
        /// <summary>
        /// The buffer returned through j2k belongs to the native library and is released only by
        /// JasperFree.
        /// </summary>
        [DllImport("JasperLib.dll")]
        public static extern int JasperBitmaptoJ2K(byte[] bmp, int bmplen, out IntPtr j2k, out int j2klen, int maxj2klen);

        [DllImport("JasperLib.dll")]
        public static extern int JasperJ2KtoBitmap(byte[] j2k, int j2klen, out IntPtr bmp, out int bmplen);

        /// <summary>
        /// Releases a buffer returned by either conversion function; the pointer must not be read
        /// afterwards.
        /// </summary>
        [DllImport("JasperLib.dll")]
        public static extern void JasperFree(IntPtr handle);

        /// <summary>
        /// Convert bitmap to J2K image.
        /// </summary>
        public static byte[] ToJ2K(Bitmap bitmap, int maxFileSize)
        {
            // converts the image to bitmap.
            byte[] bitmapdata = Utils.ToBytes(bitmap, ImageFormat.Bmp,false,96);
            IntPtr imageDataPtr = IntPtr.Zero;
            int imageLength = 0;
            // maxFileSize is passed through unchanged as the native maxj2klen limit on output
            // length.
            int retStatus = JasperBitmaptoJ2K(bitmapdata, bitmapdata.Length, out imageDataPtr, out imageLength, maxFileSize);
            if (retStatus != 0)
            {
                throw new Exception(String.Format(Strings.J2KCompressionError, retStatus));
            }
            byte[] bytes = new byte[imageLength];
            // The copy must come before JasperFree, since the native buffer is no longer valid
            // once freed.
            Marshal.Copy(imageDataPtr, bytes, 0, imageLength);
            JasperFree(imageDataPtr);
            return bytes;
        }

        /// <summary>
        /// Convert J2K image to Bitmap.
        /// </summary>
        public static Bitmap ToBitmap(byte[] j2kBytes)
        {
            IntPtr bmpPointer = IntPtr.Zero;
            int bmpLength = 0;
            int retStatus = JasperJ2KtoBitmap(j2kBytes, j2kBytes.Length, out bmpPointer, out bmpLength);
            if (retStatus != 0)
            {
                throw new Exception(String.Format(Strings.J2KDecompressionError, retStatus));
            }
            byte[] bytes = new byte[bmpLength];
            Marshal.Copy(bmpPointer, bytes, 0, bmpLength);
            JasperFree(bmpPointer);
            // The decoded BMP bytes are turned back into a Bitmap by the shared utility.
            return Utils.ToBitmap(bytes);
        }
    }
}
