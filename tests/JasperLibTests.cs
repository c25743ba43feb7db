/*
 * Tests that encode a two-colour bitmap to J2K within a byte budget and decode it back unchanged
 * in size and colour, and that encoder and decoder failures surface as Exception messages carrying
 * the native status.
 */
using System;
using System.Drawing;
using Xunit;

namespace Calbevex.BELVIZA.Jasper.Tests
{
    public class JasperLibTests
    {
        [Fact]
        public void RoundTripKeepsSizeAndColours()
        {
            Bitmap image = new Bitmap(64, 32);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.Clear(Color.Red);
                graphics.FillRectangle(Brushes.Blue, 32, 0, 32, 32);
            }
            byte[] j2k = JasperLib.ToJ2K(image, 4000);
            Assert.True(j2k.Length <= 4000);
            // The first two bytes must form the JPEG 2000 start-of-codestream marker 0xFF4F.
            Assert.Equal(0xFF4F, j2k[0] << 8 | j2k[1]);
            Bitmap bitmap = JasperLib.ToBitmap(j2k);
            Assert.Equal(image.Size, bitmap.Size);
            Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(8, 16).ToArgb());
            // Pixel x 56 lies in the blue right half, which covers x 32 to 63.
            Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(56, 16).ToArgb());
        }

        [Fact]
        public void ErrorsCarryTheNativeStatus()
        {
            // A 10-byte budget makes compression fail with status 2.
            Assert.Equal("J2K compression failed, status 2", Assert.Throws<Exception>(() => JasperLib.ToJ2K(new Bitmap(64, 32), 10)).Message);
            Assert.Equal("J2K decompression failed, status 1", Assert.Throws<Exception>(() => JasperLib.ToBitmap(new byte[3])).Message);
        }
    }
}
