// TEMP skeleton (step 5 replaces it)
using System.Collections.Generic;
namespace Savvy.Android
{
	public class ContactListAdapter : global::Android.Widget.CursorAdapter
	{
		public ContactListAdapter(global::Android.Content.Context context) : base(context, null, false) { }
		public event System.Action OnItemChecked;
		public int GetSelectCount() { throw new System.NotImplementedException(); }
		public List<int> GetSelectContactIDs() { throw new System.NotImplementedException(); }
		public void SetAllCheckBox(bool check) { throw new System.NotImplementedException(); }
		public override global::Android.Views.View NewView(global::Android.Content.Context context, global::Android.Database.ICursor cursor, global::Android.Views.ViewGroup parent) { throw new System.NotImplementedException(); }
		public override void BindView(global::Android.Views.View view, global::Android.Content.Context context, global::Android.Database.ICursor cursor) { throw new System.NotImplementedException(); }
	}
	public class ContactListWithFavoritesAdapter : ContactListAdapter
	{
		public ContactListWithFavoritesAdapter(global::Android.Content.Context context, global::Android.Database.ICursor favorites) : base(context) { }
	}
	public class C3SearchView : global::Android.Widget.SearchView
	{
		public C3SearchView(global::Android.Content.Context context) : base(context) { }
	}
	public class ContactDetailActivity : C3Activity
	{
		public static System.Action<int> OnContactChanged;
		public static void Start(global::Android.App.Activity activity, int contactId) { throw new System.NotImplementedException(); }
	}
	public class ContactDetailEmailAdapter : global::Android.Widget.ArrayAdapter<GenesisAndroid.C3Contact.Email>
	{
		public ContactDetailEmailAdapter(global::Android.Content.Context c, GenesisAndroid.C3Contact.Email[] items) : base(c, 0, items) { }
	}
	public class ContactDetailAddressAdapter : global::Android.Widget.ArrayAdapter<GenesisAndroid.C3Contact.Address>
	{
		public ContactDetailAddressAdapter(global::Android.Content.Context c, GenesisAndroid.C3Contact.Address[] items) : base(c, 0, items) { }
	}
}
namespace Savvy.Android.views.contacts
{
	public class ContactListIndexedAdapter : Savvy.Android.ContactListAdapter
	{
		public ContactListIndexedAdapter(global::Android.Content.Context context) : base(context) { }
	}
}
