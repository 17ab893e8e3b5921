namespace GenesisShared
{
	/// <summary>
	/// How the user holds a phone number the service knows for them.
	/// </summary>
	public enum PhoneNumberOwnership
	{
		Unverified,
		Verified
	}

	/// <summary>
	/// How an invitation is to be sent; NoPref lets the invite screen offer every way.
	/// </summary>
	public enum InviteMethod
	{
		NoPref,
		SMS,
		Email
	}

	public interface IC3AddressBook<T>
	{
		System.Collections.Generic.List<T> AllContacts { get; }

		T GetContactById(long contactId);

		System.Threading.Tasks.Task LoadContactsAsync();

		System.Threading.Tasks.Task FindSavvyUsersAsync(System.Action successCallback = null);
	}
}

namespace GenesisShared.Util
{
	/// <summary>
	/// The reasons the service gives for refusing a request (the "Reason" of an error reply).
	/// </summary>
	public enum ErrorReason
	{
		DUPLICATE,
		TOO_MANY_NUMBERS,
		TOO_MANY_CALLS,
		INCORRECT_PIN,
		NUMBER_NOT_FOUND,
		TOO_MANY_FAILURES
	}
}

namespace GenesisApp
{
	/// <summary>
	/// The main screen's tabs, by position.
	/// </summary>
	public static class MainActivity
	{
		public enum Tabs
		{
			TAB_RECENT = 0,
			TAB_CONTACT = 1,
			TAB_ACCOUNT = 2
		}
	}

	/// <summary>
	/// How the contact picker's chosen contacts are invited: the picker's search filter for them.
	/// </summary>
	public enum InviteType
	{
		Email = (int)Savvy.Android.ContactListFilters.SearchFilter.WithEmail,
		SMS = (int)Savvy.Android.ContactListFilters.SearchFilter.WithPhone
	}
}
