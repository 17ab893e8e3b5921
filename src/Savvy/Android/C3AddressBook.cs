/*
 * Keeps the device's contacts in memory and works out which of them use Savvy. The constructor
 * registers a provider observer; each change of contacts sets the shared ShouldCheckAddressBook
 * flag and calls ExternalChange. ExternalChange reloads at once when no call is present, or waits
 * for the next CallEnded event. A reload clears the flag and rereads AllContacts from the
 * provider. It then sends the phone hashes of contacts not yet flagged as Savvy users to the
 * server in one request, flags and stores the matches, and raises NativeAddressBookChanged.
 * Phone-number lookups and favorite marking work on their own against the provider and the
 * database.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.Serialization.Formatters.Binary;

using Newtonsoft.Json;
using GenesisAndroid;
using GenesisShared;
using NLog;

namespace Savvy.Android
{
	public class C3AddressBook : IC3AddressBook<C3Contact>
	{
		private static Logger logger = LogManager.GetLogger("C3AddressBook");

        public C3AddressBook ()
		{
			Favorites  = new List<C3Contact>();
			Frequents  = new List<C3Contact>();
			AllContacts = new List<C3Contact>();
			// Passing true for descendants means a change to any single contact URI under this one
			// also reaches the observer.
			global::Android.App.Application.Context.ContentResolver.RegisterContentObserver(global::Android.Provider.ContactsContract.Contacts.ContentUri, true, new ContactsObserver(this));
		}

		/// <summary>
		/// Told by the contacts provider of every change of contacts; asks for the address book to
		/// be checked and hands the change on to ExternalChange, on the UI thread.
		/// </summary>
		private class ContactsObserver : global::Android.Database.ContentObserver
		{
			private C3AddressBook _addressBook;

			public ContactsObserver(C3AddressBook addressBook)
				: base(new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper))
			{
				_addressBook = addressBook;
			}

			public override void OnChange(bool selfChange)
			{
				// The flag is set before ExternalChange so that ReloadAddressBookAsync finds it
				// set; without it the reload would only log and return.
				StateHub.Instance.ShouldCheckAddressBook = true;
				_addressBook.ExternalChange(this, EventArgs.Empty);
			}
		}

		public List<C3Contact> Favorites { get; private set; }

		public List<C3Contact> Frequents { get; private set; }

		public List<C3Contact> AllContacts { get; private set; }

        public List<C3Contact> SavvyUsers
        {
            get
            {
                // Built afresh on each read, so adding to or removing from the returned list
                // leaves AllContacts unchanged.
                return CheckSavvyUsers();
            }
        }

		public Dictionary<string, List<C3Contact>> Indexed { get; private set; }

		public Dictionary<string, C3Contact> ByPhoneNumber { get; private set; }
   
		// ---------------------------------------------------------------------------------------------------------------

		public static bool AddressBookRequiresPermission()
		{
			// Returns false unconditionally, and RequestForAccessAsync likewise reports access as
			// granted without prompting.
			return false;
		}

        public C3Contact GetContactById(long contactId)
        {
            return C3Contact.WithContactId(contactId);
        }

		public static Task<bool> RequestForAccessAsync()
		{
			logger.Info("RequestForAccessAsync");
			return Task.FromResult(true);
		}


		// ---------------------------------------------------------------------------------------------------------------

        private List<C3Contact> CheckSavvyUsers()
        {
            if (AllContacts.Count > 0)
            {
                // The first pass drops contacts whose flag is null, so the second pass can read
                // Value without throwing; flags {true, null, false} give a list of one contact.
                var savvyContacts =  AllContacts.FindAll((op) =>
                {
                    return op.IsSavvyUser.HasValue;
                });
                savvyContacts = savvyContacts.FindAll((oop) =>
                    {
                        return oop.IsSavvyUser.Value;
                    });
                return savvyContacts;
            }
            else
                return new List<C3Contact>();
        }

		public void SetFavoriteByContactId(long contactId, bool favorite)
		{
			// Only the first contact with this id is changed, and only in memory: nothing goes to
			// the database and Favorites is not touched, unlike MarkAsFavoriteAsync.
			var foundContact = AllContacts.Find(op => op.Id == contactId);
			if (foundContact != null) 
			{
				foundContact.IsFavorite = favorite;
			}
		}

		/// <summary>
		/// Reads the named contacts from the provider. The list is replaced only once all are read,
		/// so each contact keeps its Savvy-user flag from the list it replaces.
		/// </summary>
		public async Task LoadContactsAsync()
		{
			var contacts = new List<C3Contact>();
			// Only the _id column is read, with a selection built from a default
			// ContactListFilters; each id is then resolved through C3Contact.WithContactId, and
			// ids it returns null for are skipped. The method contains no await, so it runs to
			// completion on the calling thread.
			var cursor = global::Android.App.Application.Context.ContentResolver.Query(global::Android.Provider.ContactsContract.Contacts.ContentUri,
				new string[] { "_id" }, CursorHelper.FilterSelectWithContactFilter(new ContactListFilters()), null, null);
			try {
				while (cursor.MoveToNext()) {
					var contact = C3Contact.WithContactId(cursor.GetLong(0));
					if (contact != null)
						contacts.Add(contact);
				}
			} finally {
				// The cursor is closed even when WithContactId throws, and in that case
				// AllContacts is left as it was.
				cursor.Close();
			}
			// Clearing and refilling the same list keeps valid any reference that callers already
			// hold to AllContacts.
			AllContacts.Clear();
			AllContacts.AddRange(contacts);
		}

        public async Task FindSavvyUsersAsync(Action successCallback = null)
        {
            try {
                // Any exception from the server lookup or the database writes is swallowed here,
                // and TriggerContactsFinishedMatching is then skipped.
                await this.FindSavvyUsersAsync(AllContacts, successCallback);
                EventHub.Instance.TriggerContactsFinishedMatching ();
            }
            catch (Exception) {
            }
        }

        public async Task MarkAsFavoriteAsync(C3Contact contact)
        {
            // Add does not check for duplicates, so marking the same contact twice lists it twice;
            // the event fires only after the database write completes.
            Favorites.Add(contact);
            contact.IsFavorite = true;
            await StateHub.Instance.Database.UpdateAsync(contact);
            EventHub.Instance.TriggerContactsFavoritesChanged();
        }

        public async Task UnmarkFavoriteAsync(C3Contact contact)
        {
            // Remove takes out only the first occurrence; if the contact is absent, the list is
            // unchanged but the flag is still cleared and saved.
            Favorites.Remove(contact);
            contact.IsFavorite = false;
            await StateHub.Instance.Database.UpdateAsync(contact);
            EventHub.Instance.TriggerContactsFavoritesChanged();
        }
        
        public bool MatchNumberToContactAndPhoneType(string digits, out C3Contact contact, out string phoneType) 
        {
            contact = null;
            phoneType = null;
            bool matched = false;

            //get the contact info using the phone number
            var uri = global::Android.Net.Uri.WithAppendedPath(global::Android.Provider.ContactsContract.PhoneLookup.ContentFilterUri, global::Android.Net.Uri.Encode(digits));

            string[] projection = 
            {
                global::Android.Provider.ContactsContract.PhoneLookup.InterfaceConsts.Id, 
                global::Android.Provider.ContactsContract.PhoneLookup.InterfaceConsts.Type,
                global::Android.Provider.ContactsContract.PhoneLookup.InterfaceConsts.Label
            };

            var cursor = global::Android.App.Application.Context.ContentResolver.Query(uri, projection, null, null, null);

            try 
            {
                if (cursor != null && cursor.Count > 0)
                {
                    // Only the first matching row is read. The method returns true whenever a row
                    // exists, even if GetContactById then yields null.
                    cursor.MoveToNext();
                        
                    int phoneContactType = cursor.GetInt(cursor.GetColumnIndex(global::Android.Provider.ContactsContract.PhoneLookup.InterfaceConsts.Type));
                    var label = cursor.GetString(cursor.GetColumnIndex(global::Android.Provider.ContactsContract.PhoneLookup.InterfaceConsts.Label));
                    // GetTypeLabel turns the numeric type into a localized name such as "Mobile",
                    // or uses the stored label when the type is custom.
                    phoneType = global::Android.Provider.ContactsContract.CommonDataKinds.Phone.GetTypeLabel(global::Android.App.Application.Context.Resources, (global::Android.Provider.PhoneDataKind)phoneContactType, label);

                    long thisContactId = cursor.GetLong(cursor.GetColumnIndex(global::Android.Provider.ContactsContract.PhoneLookup.InterfaceConsts.Id));
                    contact = GetContactById(thisContactId);
                    matched = true;
                }
            }
            finally 
            {
                if (cursor != null)
                    cursor.Close();
            }
            return matched;
        }

        /// <summary>
        /// Tries the national number alone first, then with countryCode placed directly in front;
        /// "1" and "5550100" are tried as "5550100", then "15550100". An empty nationalNumber
        /// returns false without a query, and an empty countryCode skips the second try.
        /// </summary>
        public bool MatchContact(string countryCode, string nationalNumber, out C3Contact contact, out string phoneType) 
        {
            contact = null;
            phoneType = null;
            if (string.IsNullOrEmpty(nationalNumber)) 
            {
                return false;
            }
            else 
            {
                if (MatchNumberToContactAndPhoneType(nationalNumber, out contact, out phoneType)) 
                {
                    return true;
                }
                else if (!string.IsNullOrEmpty(countryCode))
                {
                    // Try with country code, and if we get a hit, return it to our caller knowing we have a match, even
                    // if the contact came up empty.
                    if (MatchNumberToContactAndPhoneType(countryCode + nationalNumber, out contact, out phoneType)) 
                    {
                        return true;
                    }
                }
            }

            return false; // Not a match
        }


        public void ResortAndReindex ()
        {

        }

        public async Task FindSavvyUsersAsync(List<C3Contact> contacts, Action successCallback = null)
        {
            List<string> hashData = new List<string> ();
            List<C3Contact> allOpponents = new List<C3Contact> ();
            List<string> phoneHashStrings = new List<string> ();

            // Contacts already flagged true are skipped; those flagged null or false are kept as
            // candidates, and all their hashes are gathered for one request.
            foreach (C3Contact contact in contacts)
            {
                if (contact.IsSavvyUser != null)
                {
                    if (contact.IsSavvyUser.Value)
                        continue;
                }
                allOpponents.Add (contact);

                var allHashNumbers = ContactHelper.GetPhonesHashDataWithContact(contact);

                // The hashes of all remaining contacts go out in one request; with none to send,
                // no call is made and successCallback never runs.
                phoneHashStrings.AddRange (allHashNumbers);
            }

            if (phoneHashStrings.Count > 0) {
                var api = new MagellanAPI ();

                // The reply is keyed by phone hash; only the keys are used below.
                Dictionary<string,SavvyUser> Opponents = await api.FindSavvyUsersAsync (phoneHashStrings.ToArray (), null);

                var updateTask = new List<Task<int>> ();
                var _dataBase = StateHub.Instance.Database;
                List<string> opponent_number_hashes = new List<string>();
                foreach (string key in Opponents.Keys)
                {
                    opponent_number_hashes.Add(key);
                }

                foreach (C3Contact opp in allOpponents) {
                    
                    // A candidate is flagged and saved only when one of its hashes is among the
                    // returned keys. Unmatched contacts keep their flag, so null stays null. The
                    // writes run concurrently and are awaited together before the callback.
                    if (ContactHelper.CheckContactHashNumber (opp,opponent_number_hashes)) {
                        opp.IsSavvyUser = true;
                        updateTask.Add (_dataBase.UpdateAsync (opp));
                    }
                    
                }

                await Task.WhenAll (updateTask);

                if (successCallback != null)
                    successCallback ();
            }

        }

        public async Task<bool> CheckIsSavvyNumber(string number)
        {
            // One number is hashed and sent; any entry in the reply counts as a Savvy user.
            string[] hashData = { Helper.GenerateHashForNumber (number) };

            var api = new MagellanAPI ();

            Dictionary<string,SavvyUser> Opponents = await api.FindSavvyUsersAsync (hashData, null);
            return Opponents.Count > 0;
        }

        private async Task ReloadAddressBookAsync()
        {
            if (StateHub.Instance.ShouldCheckAddressBook) {
                logger.Debug("Refresh address book: Started");
                // The flag is cleared before the awaits, so a change that arrives during the
                // reload sets it again and its own ExternalChange call reloads once more.
                StateHub.Instance.ShouldCheckAddressBook = false;
                await LoadContactsAsync();
                // FindSavvyUsersAsync swallows its errors, so NativeAddressBookChanged still fires
                // after a failed match.
                await FindSavvyUsersAsync();
                EventHub.Instance.TriggerNativeAddressBookChanged();
            }
            else
                logger.Debug("Refresh address book: Do nothing");

        }

        /// <summary>
        /// Being async void, a failure in the reload is not returned to the caller.
        /// </summary>
        public async void ExternalChange<ExternalChangeEventArgs>(Object sender, ExternalChangeEventArgs e)
        {
            logger.Debug("Refresh address book: ABAddressBook.ExternalChange invoked");
            if (StateHub.Instance.CallHub.GetLatestCall() != null) {
                logger.Debug ("Refresh address book: Contact.ReloadWhenCallEnded installed");
                // Removing before adding keeps a single subscription, however many changes arrive
                // during one call.
                EventHub.Instance.CallEnded -= ReloadWhenCallEnded;
                EventHub.Instance.CallEnded += ReloadWhenCallEnded;
            } else {
                await ReloadAddressBookAsync ();
            }
        }

        private async void ReloadWhenCallEnded(C3CallState call)
        {
            logger.Debug ("Refresh address book: Contact.ReloadWhenCallEnded invoked");
            // Unsubscribing first means each deferral reloads once, on the first CallEnded event.
            EventHub.Instance.CallEnded -= ReloadWhenCallEnded;
            await ReloadAddressBookAsync ();
        }

	}
}
