// Plain stand-in for the sticky-list-headers component: the adapter interface its list reads.
using Android.Views;
using Android.Widget;

namespace com.refractored.components.stickylistheaders
{
    public interface IStickyListHeadersAdapter : IListAdapter
    {
        View GetHeaderView(int position, View convertView, ViewGroup parent);
        long GetHeaderId(int position);
    }
}

namespace Com.Refractored.Components
{
    /// <summary>The component's list view; here a plain list (headers are not drawn).</summary>
    public class StickyListHeadersListView : ListView
    {
        public StickyListHeadersListView(Android.Content.Context context) : base(context) { }
    }
}
