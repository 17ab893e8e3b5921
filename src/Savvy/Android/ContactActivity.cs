namespace Savvy.Android
{
	/// <summary>
	/// Where an invitation is shared from; the refer-friends entry shares with friends, as the
	/// contacts tab does, so the invite screen shows its social rows for it.
	/// </summary>
	public static class ContactActivity
	{
		public enum ShareLocation
		{
			ReferFriends = (int)GenesisApp.MainActivity.Tabs.TAB_CONTACT
		}
	}
}
