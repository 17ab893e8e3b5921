using System.Linq;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using GenesisShared;

namespace Savvy.Android
{
	/// <summary>
	/// The Recents tab: the merged call history, newest first, read again whenever the tab shows
	/// and when a call ends. Its Edit item starts the edit mode, where the checked rows (with the
	/// calls merged into them) can be deleted.
	/// </summary>
	public class RecentListFragment : Fragment
	{
		private bool _firstRun;
		private ListView _listView;
		private C3CallRecord[] _records = new C3CallRecord[0];
		private RecentEditActionMode _editMode;

		public RecentListFragment (bool firstRun)
		{
			_firstRun = firstRun;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate (Resource.Layout.recent_list_fragment, container, false);
			var emptyView = view.FindViewById<TextView> (Resource.Id.recent_list_empty);
			emptyView.SetText (_firstRun ? Resource.String.MakeYourFirstFreeCall : Resource.String.NoRecentCall);
			_listView = view.FindViewById<ListView> (Resource.Id.listView);
			_listView.EmptyView = emptyView;
			_listView.ItemClick += (sender, e) => {
				if (_editMode == null) {
					RecentDetailActivity.Start (Activity, _records [e.Position]);
				}
			};
			EventHub.Instance.CallEnded += OnCallEnded;
			return view;
		}

		public override void OnActivityCreated (Bundle savedInstanceState)
		{
			base.OnActivityCreated (savedInstanceState);
			SetHasOptionsMenu (true);
		}

		public override void OnResume ()
		{
			base.OnResume ();
			RefreshAsync ();
		}

		public override void OnDestroyView ()
		{
			EventHub.Instance.CallEnded -= OnCallEnded;
			// The edit mode belongs to this list, so it does not outlive the tab.
			if (_editMode != null) {
				_editMode._mode.Finish ();
			}
			base.OnDestroyView ();
		}

		/// <summary>
		/// The list adds its Edit item to the main screen's menu.
		/// </summary>
		public override void OnCreateOptionsMenu (IMenu menu, MenuInflater inflater)
		{
			inflater.Inflate (Resource.Menu.recent_actionbar_menu, menu);
		}

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			if (item.ItemId != Resource.Id.action_edit) {
				return false;
			}
			foreach (var record in _records) {
				record.IsFlagged = false;
			}
			_editMode = new RecentEditActionMode ();
			_editMode.OnPressDeleteBtn = DeleteFlaggedAsync;
			_editMode.OnDestroy = () => {
				_editMode = null;
				ShowRecords ();
			};
			Activity.StartActionMode (_editMode);
			ShowRecords ();
			return true;
		}

		/// <summary>
		/// From the voice library's thread.
		/// </summary>
		private void OnCallEnded (C3CallState call)
		{
			var activity = Activity;
			if (activity != null) {
				activity.RunOnUiThread (RefreshAsync);
			}
		}

		private async void RefreshAsync ()
		{
			var records = await C3CallRecord.GetEnrichedListAsync ();
			if (Activity == null) {
				return;
			}
			_records = records.ToArray ();
			ShowRecords ();
		}

		private void ShowRecords ()
		{
			var adapter = new RecentListAdapter (Activity, _records, _editMode != null);
			adapter.ItemSelected = () => _editMode.SetTitleStr (_records.Count (r => r.IsFlagged));
			_listView.Adapter = adapter;
		}

		/// <summary>
		/// The checked rows are taken before the edit mode ends; each delete removes the merged
		/// calls of its row too.
		/// </summary>
		private async void DeleteFlaggedAsync ()
		{
			foreach (var record in _records.Where (r => r.IsFlagged).ToList ()) {
				await record.DeleteAsync ();
			}
			RefreshAsync ();
		}
	}
}
