// Stand-in for the Unity engine: Texture2D, keeping the picture's bytes and size
// (System.Drawing decodes and encodes PNG); no rendering.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private byte[] data;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Takes the picture's size from the file; false, and nothing changed, when it is no picture.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                using (var image = Image.FromStream(new MemoryStream(data)))
                {
                    width = image.Width;
                    height = image.Height;
                }
                this.data = data;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public byte[] EncodeToPNG()
        {
            using (var output = new MemoryStream())
            {
                using (Bitmap bitmap = data == null ? new Bitmap(Math.Max(width, 1), Math.Max(height, 1)) : new Bitmap(new MemoryStream(data)))
                {
                    bitmap.Save(output, ImageFormat.Png);
                }
                return output.ToArray();
            }
        }
    }
}
