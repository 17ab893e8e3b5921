// TEMP skeleton (step 4 replaces it)
namespace Savvy.Android
{
	public class RecentDetailHeaderFragment : global::Android.App.Fragment
	{
		public RecentDetailHeaderFragment(GenesisShared.C3CallRecord record) { }
		public event System.Action OnSaveOver;
	}
}
