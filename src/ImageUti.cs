/*
 * Converts a System.Drawing image into a WPF BitmapSource. It encodes the image as PNG into a
 * memory stream and decodes that stream back.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;

namespace LibraryRevit
{
    public class ImageUti
    {
        /// <summary>
        /// Fue encontrado na pagina https://stackoverflow.com/questions/94456/load-a-wpf-bitmapimage-from-a-system-drawing-bitmap
        /// Esto permite convertir desde Systems.Drawing.Image a WPF Image
        /// </summary>

        public static BitmapSource GetImageSource(Image img)
        {
            BitmapImage bmp = new BitmapImage();
            using (MemoryStream memory = new MemoryStream())
            {
                img.Save(memory, ImageFormat.Png);

                // Rewind after Save so that decoding starts at the PNG header and not at the end
                // of the written data.
                memory.Position = 0;
                bmp.BeginInit();
                // OnLoad makes EndInit read the whole stream, so the bitmap stays usable after the
                // using block disposes the stream.
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.UriSource = null;
                bmp.StreamSource = memory;
                bmp.EndInit();
            }


            return bmp;
        }
    }
}
