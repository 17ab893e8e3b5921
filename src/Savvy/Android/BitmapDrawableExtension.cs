/*
 * Extension methods that blur or crop a BitmapDrawable by running the matching Bitmap extension on
 * its Bitmap and wrapping the result in a new BitmapDrawable.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace Savvy.Android
{
    public static class BitmapDrawableExtension
    {
        public static BitmapDrawable Blur(this BitmapDrawable drawable, bool applyStackBlur = false, float scale = 25f)
        {
            var image = drawable.Bitmap.Blur(applyStackBlur, scale);
            // A null blurred bitmap gives a null drawable rather than an empty one, while Crop
            // wraps its result without this check.
            return (image != null) ? new BitmapDrawable(image) : null;
        }

        public static BitmapDrawable Crop(this BitmapDrawable drawable, View template)
        {
            var image = drawable.Bitmap.Crop(template);
            return new BitmapDrawable(image);
        }

        public static BitmapDrawable Crop(this BitmapDrawable drawable, int templateWidth, int templateHeight)
        {
            var image = drawable.Bitmap.Crop(templateWidth, templateHeight);
            return new BitmapDrawable(image);
        }
    }
}
