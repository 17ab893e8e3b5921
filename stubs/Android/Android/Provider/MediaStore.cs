// Stand-in for Android.Provider.MediaStore: reading an image through the content resolver.
using Android.Content;
using Android.Graphics;
using Uri = Android.Net.Uri;

namespace Android.Provider
{
    public sealed class MediaStore
    {
        public sealed class Images
        {
            public sealed class Media
            {
                /// <summary>Decodes the image at the URI; throws FileNotFoundException when there is none.</summary>
                public static Bitmap GetBitmap(ContentResolver cr, Uri url)
                {
                    using (var stream = cr.OpenInputStream(url))
                        return BitmapFactory.DecodeStream(stream);
                }
            }
        }
    }
}
