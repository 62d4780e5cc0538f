// Stand-in for apocryph.BitmapManip (an image helper): only the crop this project calls, made with
// Bitmap.Clone.
using System.Drawing;

namespace apocryph.BitmapManip
{
    /// <summary>
    /// Bitmap operations.
    /// </summary>
    public static class BitmapManipulator
    {
        /// <summary>
        /// A new bitmap holding the given rectangle of inputBmp, in the same pixel format.
        /// </summary>
        public static Bitmap CropBitmap(Bitmap inputBmp, Rectangle cropRectangle)
        {
            return inputBmp.Clone(cropRectangle, inputBmp.PixelFormat);
        }
    }
}
