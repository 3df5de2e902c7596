/*
 * Checks that BitmapUtils.BytesToBitmap turns PNG bytes back into a bitmap of the encoded size,
 * and throws for bytes that hold no image.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace CommonUtils.Tests
{
    public class BitmapUtilsTests
    {
        [Fact]
        public void BytesToBitmap_DecodesPng_AndRejectsBytesThatAreNoImage()
        {
            byte[] png;
            using (var source = new Bitmap(3, 2))
            using (var ms = new MemoryStream())
            {
                source.Save(ms, ImageFormat.Png);
                png = ms.ToArray();
            }
            using (Bitmap bitmap = BitmapUtils.BytesToBitmap(png, "key"))
            {
                Assert.Equal(new Size(3, 2), bitmap.Size);
            }

            // Three arbitrary bytes carry no image header; ThrowsAny also accepts any subclass of
            // ArgumentException.
            Assert.ThrowsAny<ArgumentException>(() => BitmapUtils.BytesToBitmap(new byte[] { 1, 2, 3 }, "key"));
        }
    }
}
