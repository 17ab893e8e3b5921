/*
 * A process-wide singleton that holds the Android app's shared state: the context, a default
 * backdrop image, the contact address book with its Savvy-user matching, the local database table
 * for contacts, and the connection to the bound call service. The single instance is built on
 * first use of the class, and its constructor sets the backdrop, installs an empty address book
 * and starts the call service on a separate thread. The address book is filled later by
 * LoadAddressBookAsync, and CheckIsSavvyUserByContactID reads from it. The call service is
 * reachable only while its binder is bound, and the disconnect and destroy callbacks dispose the
 * connection and clear it.
 */
using System;

using MonoTouch.UIKit;
using NLog.Config;
using Savvy.Android;
using Android.Content;
using SQLite;


namespace GenesisShared
{
	public class StateHub : BaseStateHub
	{
		#region Singleton Instance
		
		/// <summary>
		/// Static fields initialize in textual order, so this runs before _context below is
		/// assigned; during the constructor _context is still null and C3Context supplies the
		/// value.
		/// </summary>
		private static readonly StateHub _instance = new StateHub ();
		
		public static StateHub Instance { get { return _instance; } }
		
		#endregion
		
		#region Constructor
		
		private StateHub ()  
		{
			// Reads C3Context, so it relies on the getter's fallback to the application context.
			DefaultBackdrop = new UIImage(global::Android.Graphics.BitmapFactory.DecodeResource(C3Context.Resources, Savvy.Android.Resource.Drawable.calls_background_1));
			ShouldCheckAddressBook = false;
			CreateEmptyAddressBook ();
			StartCallService();
			logger.Info ("Initialization ended");
		}
		#endregion
		
		#region Properties
		
		private static Context _context = global::Android.App.Application.Context;
		
		/// <summary>
		/// Falls back to the application context whenever the field is null, so a null set is
		/// replaced on the next read.
		/// </summary>
		public Context C3Context { 
			get {
				if (_context == null)
					_context = global::Android.App.Application.Context;
				return _context; 
			} 
			set {
				_context = value;
			}
		}

		public UIImage DefaultBackdrop { get; set;}


		#region AddressBook

		public C3AddressBook AddressBook { get; private set; }
		
		public bool ShouldCheckAddressBook { get; set; }
		
		public async System.Threading.Tasks.Task FindSavvyUsersAsync(Action successCallback = null)
		{
			if (EventHub.Instance.XmppConnected()) {
				await StateHub.Instance.AddressBook.FindSavvyUsersAsync (successCallback);
			}
		}		
		
		/// <summary>
		/// Returns true only when a contact with this id exists and its IsSavvyUser flag is set to
		/// true; an unknown id or an unset flag gives false.
		/// </summary>
		public bool CheckIsSavvyUserByContactID(long contactID)
		{
			// For allowing NO address book access on Android.
			if(this.AddressBook.AllContacts.Count == 0)
			{
				return false;
			}
			
            // This is a linear search; for example, id 42 with no matching contact yields null and
            // then false.
            var contact = this.AddressBook.AllContacts.Find(op => op.Id.Equals(contactID));

			if (contact != null && contact.IsSavvyUser != null)
			{
				return contact.IsSavvyUser.Value;
			}
			
			return false;
		}
		
		/// <summary>
		/// If matchSavvyUser is false, contacts load but the Savvy-user matching step is skipped.
		/// </summary>
		public async System.Threading.Tasks.Task LoadAddressBookAsync(bool matchSavvyUser = true)
		{
			// Loads only once: the constructor already sets an empty book, which is filled here
			// while it holds no contacts.
			if (this.AddressBook == null || this.AddressBook.AllContacts.Count == 0)
			{
				// Keeps the existing book and only builds a new one when the property is null.
				this.AddressBook = this.AddressBook ?? new C3AddressBook ();
				await this.AddressBook.LoadContactsAsync ();
				if (matchSavvyUser)
				{
					await this.AddressBook.FindSavvyUsersAsync ();
				}
			}
		}
	
		public void CreateEmptyAddressBook()
		{
			this.AddressBook = new C3AddressBook();
		}
		#endregion
		
		
		#endregion
		
		#region Init	
		
		protected override void InitDatabase()
		{
			base.InitDatabase ();
			// The table creation is not awaited, so this method returns before the table exists;
			// the continuation logs even when the task faulted.
			Database.CreateTableAsync<GenesisAndroid.C3Contact> ().ContinueWith (t => {
				logger.Info("InitDatabase: table C3Contact created");
			});
		}

		#endregion

		#region CallService

		private CallServiceConnection _callServiceConnection;

		/// <summary>
		/// Callers must handle null, which is returned until the binder reports bound and again
		/// after teardown.
		/// </summary>
		public CallService CallService 
		{
			get
			{
				if (_callServiceConnection != null &&
				    _callServiceConnection.Binder != null &&
				    _callServiceConnection.Binder.IsBound) 
				{
					return _callServiceConnection.Binder.Service;
				}
				
				return null;
			}
		}

		#region Internals

		private void StartCallService()
		{
			// Starting on a Java thread keeps the constructor from waiting; the connection field
			// is then assigned from that thread.
			var thr = new Java.Lang.Thread (() => { 
				logger.Debug("StartCallService");
				_callServiceConnection = CallService.Start(C3Context, CallServiceConnected, CallServiceDisconnected);
				logger.Debug("StartCallService: connection={0}, binder={1}, binder_bound={2}, service={3}", _callServiceConnection,
				             (_callServiceConnection == null || _callServiceConnection.Binder == null) ? "NULL" : _callServiceConnection.Binder.ToString(),
				             (_callServiceConnection == null || _callServiceConnection.Binder == null) ? "FALSE" : _callServiceConnection.Binder.IsBound.ToString(),
				             (_callServiceConnection == null || _callServiceConnection.Binder == null || _callServiceConnection.Binder.Service == null) ? "NULL" : _callServiceConnection.Binder.Service.ToString());
			} );
			thr.Start ();
		}
		
		private void StopCallService()
		{
			logger.Debug("StopCallService");
			CallService.Stop(C3Context, _callServiceConnection);
		}

		private void CallServiceConnected()
		{
			logger.Debug("StartCallService: connection={0}, binder={1}, binder_bound={2}, service={3}", _callServiceConnection,
			             (_callServiceConnection == null || _callServiceConnection.Binder == null) ? "NULL" : _callServiceConnection.Binder.ToString(),
			             (_callServiceConnection == null || _callServiceConnection.Binder == null) ? "FALSE" : _callServiceConnection.Binder.IsBound.ToString(),
			             (_callServiceConnection == null || _callServiceConnection.Binder == null || _callServiceConnection.Binder.Service == null) ? "NULL" : _callServiceConnection.Binder.Service.ToString());
			// Subscribing here ties teardown to the service's own destruction.
			CallService.Destroyed += CallServiceDestroyed;
		}
		
		private void CallServiceDisconnected()
		{
			logger.Debug("CallServiceDisconnected");
			// A disconnect is handled the same way as a destroyed service.
			CallServiceDestroyed();
		}
		
		private void CallServiceDestroyed()
		{
			logger.Debug("CallServiceDestroyed");
			// The null checks make repeated calls harmless, and the binder is disposed before its
			// connection.
			if (_callServiceConnection != null) {
				if (_callServiceConnection.Binder != null) {
					_callServiceConnection.Binder.Dispose();
					_callServiceConnection.Binder = null;
				}
				_callServiceConnection.Dispose();
				_callServiceConnection = null;
			}
		}

		#endregion
		
		#endregion

		protected override System.IO.StreamReader OpenSettings ()
		{
			// The caller owns the returned reader and must dispose it.
			return new System.IO.StreamReader (C3Context.Assets.Open ("Settings.json"));
		}

		protected override void LoadAppVersion ()
		{
			// Flags value 0 requests the basic package info, which includes the version name.
			AppVersion = _context.PackageManager.GetPackageInfo(_context.PackageName, 0).VersionName;
		}
	}
}
