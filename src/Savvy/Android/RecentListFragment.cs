// TEMP skeleton (step 4 replaces it)
namespace Savvy.Android
{
	public class RecentListFragment : global::Android.App.Fragment
	{
		public RecentListFragment(bool firstRun) { }
		public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle savedInstanceState)
		{
			return new global::Android.Widget.TextView(Activity) { Text = "recents" };
		}
	}
}
