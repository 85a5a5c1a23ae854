/*
 * Splits a multi-page TIFF into separate in-memory images, one per page.
 */
using System.Drawing;
using System.Drawing.Imaging;

public static class ImageConverter
{
    /// <summary>One image per page of the TIFF file.</summary>
    public static Image[] ConvertToJpeg(string tifPath)
    {
        using (Image tif = Image.FromFile(tifPath))
        {
            int pages = tif.GetFrameCount(FrameDimension.Page);
            Image[] images = new Image[pages];
            for (int i = 0; i < pages; i++)
            {
                tif.SelectActiveFrame(FrameDimension.Page, i);
                // new Bitmap copies the current frame, so each image stays usable after tif is
                // disposed.
                images[i] = new Bitmap(tif);
            }
            return images;
        }
    }
}
