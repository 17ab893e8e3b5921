using Android.Content;
using Android.Widget;

namespace Savvy.Android
{
    /// <summary>
    /// The search field of the app's search menu items (contact list, country list).
    /// </summary>
    public class C3SearchView : SearchView
    {
        public C3SearchView(Context context)
            : base(context)
        {
        }
    }
}
