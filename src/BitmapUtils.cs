/*
 * Turns an encoded image byte array into either a GDI+ Bitmap or a WPF BitmapImage, each read
 * through a MemoryStream over the bytes. Argument exceptions are passed up to the caller, while
 * any other exception is printed to the console and the method returns null.
 */
using System.Drawing;
using System.Windows.Media.Imaging;
using System;
using System.IO;

namespace CommonUtils
{
    public static class BitmapUtils
    {
        public static Bitmap BytesToBitmap(byte[] bytes, string imageKey)
        {
            // ms starts as null so that the finally block can tell whether the stream was ever
            // created, for example when a null array makes the MemoryStream constructor throw.
            MemoryStream ms = null;
            try
            {
                ms = new MemoryStream(bytes);
                // A GDI+ bitmap built from a stream needs that stream for its whole lifetime.
                // Copying into a second Bitmap lets the finally block close the stream, and the
                // first is disposed.
                using (Bitmap source = new Bitmap(ms)) return new Bitmap(source);
            }
            catch (ArgumentNullException argumentNullException)
            {
                throw argumentNullException;
            }
            catch (ArgumentException argumentException)
            {
                throw argumentException;
            }
            catch (Exception ex)
            {
                // Any exception that is not an argument exception is printed with its stack trace
                // to standard output and swallowed, so callers must check for a null result.
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
                return null;
            }
            finally
            {
                if (ms != null)
                    ms.Close();
            }
        }

        public static BitmapImage BytesToBitmapImage(byte[] bytes, string imageKey)
        {
            try
            {
                BitmapImage bitmap = new BitmapImage();
                // StreamSource must be set between BeginInit and EndInit, and EndInit is where the
                // image is loaded, so decoding errors surface there and reach the catch blocks
                // below.
                bitmap.BeginInit();
                bitmap.StreamSource = new MemoryStream(bytes);
                bitmap.EndInit();
                return bitmap;
            }
            catch (ArgumentNullException nullex)
            {
                throw nullex;
            }
            catch (ArgumentException argex)
            {
                throw argex;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
                return null;
            }
        }

    }
}
