using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Etg
{
    /// <summary>
    /// Hides bytes in the lowest bit of the raw 32bpp ARGB buffer, one message bit per channel byte
    /// with the lowest bit first, so 8 channel bytes carry one message byte.
    /// </summary>
    class Etg_BMP
    {
        internal static Bitmap Write(byte[] message, Bitmap Image)
        {
            Bitmap BMP = (Bitmap)Image.Clone();
            BitmapData srcData = BMP.LockBits(new Rectangle(Point.Empty, new Size(BMP.Width, BMP.Height)), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            int bytes = Math.Abs(srcData.Stride) * BMP.Height;
            byte[] srcbytes = new byte[bytes];

            int b;
            Marshal.Copy(srcData.Scan0, srcbytes, 0, bytes);

            // Stops at whichever ends first, the buffer or the message. For example, a 10x10 image
            // has 400 bytes, which holds 50 message bytes.
            for (int i = 0; i < srcbytes.Length & i < message.Length * 8; i += 8)
            {
                for (int j = 0; j < 8; j++)
                {
                    
                    b = (byte)((message[i / 8] >> j) & 01);
                    srcbytes[i + j] &= 254;//11111110
                    srcbytes[i + j] ^= (byte)b;
                    // A carrier byte that would become 0 is set to 2 instead. Its low bit stays 0,
                    // and 0 is kept free as the end marker that Read looks for.
                    if (srcbytes[i + j] == 0)
                    {
                        srcbytes[i + j] = 2;
                    }
                }
            }
            // The byte after the last carrier is set to 0 to mark the end of the message.
            srcbytes[message.Length * 8] = 0;  
            Marshal.Copy(srcbytes, 0, srcData.Scan0, bytes);
            BMP.UnlockBits(srcData);
            return BMP;
        }

        internal static string Read(Bitmap Image)
        {
            BitmapData bmpData = Image.LockBits(new Rectangle(Point.Empty, new Size(Image.Width, Image.Height)), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            string message = Read(bmpData, Image.Height);

            Image.UnlockBits(bmpData);
            return message;
        }

        /// <summary>
        /// Collects bits 8 at a time until the byte after a group is 0 or the buffer runs out.
        /// </summary>
        private static string Read(BitmapData bmpData, int Height)
        {
            int bytes = Math.Abs(bmpData.Stride) * Height;
            byte[] srcbytes = new byte[bytes];
            byte[] messageBytes = new byte[bytes / 8];

            Marshal.Copy(bmpData.Scan0, srcbytes, 0, bytes);

            bool flag = false;

            for (int i = 0; i < srcbytes.Length & flag == false; i += 8)
            {
                for (int j = 0; j < 8; j++)
                {

                    byte b = srcbytes[i + j];
                    
                    b = (byte)(b & 01);
                    b <<= j;

                    messageBytes[i / 8] ^= b;
                    
                    if (j == 7)
                    {
                        if (i + 8 >= srcbytes.Length || srcbytes[i + 8] == 0)
                        {
                            flag = true;
                        }
                    }

                }
            }

            // Unwritten trailing bytes stay zero and come out as '\0' characters.
            string message = Encoding.UTF8.GetString(messageBytes);

            return message;
        }
    }
}
