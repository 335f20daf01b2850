/*
 * Backs IImageCollectionExtended with a WinForms ImageList, so a tree or list can refer to images
 * by an index it gets from a key.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    public class ImageCollectionExtended : IImageCollectionExtended
    {
        public ImageCollectionExtended([NotNull] ImageList imageList)
        {
            this.imageList = imageList;
        }

        public int GetImageIndex(string key, Image image)
        {
            // The image is stored only when its key is new; a later call with the same key and
            // another image keeps the first one.
            if(!imageList.Images.ContainsKey(key))
                imageList.Images.Add(key, image);
            return imageList.Images.IndexOfKey(key);
        }

        private readonly ImageList imageList;
    }
}
