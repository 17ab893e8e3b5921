// Stand-in for Android.Content.ContentResolver.
namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
    }
}
