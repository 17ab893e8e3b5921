/*
 * Keeps the user's name, balance, phone numbers and caller ID choice, and mirrors changes to the
 * server. The Name, UseSystemCallerID and UserCallerID setters call MagellanAPI with empty
 * callbacks when they change a value. InitWithDictionary, ReloadNumbers and the balance methods
 * change only local fields. Balance changes raise a property-changed notification.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace GenesisShared
{
    public class C3User : BaseModel
    {
        private MagellanAPI _api;
        private string _name;
        private int _balance;
        private bool _freeCallAvailable;
        private List<C3PhoneNumber> _numbers;
        private bool _useSystemCallerID;
        private string _userCallerID;

        public C3User ()
        {
            _name = string.Empty;
            _balance = 0;
            _numbers = new List<C3PhoneNumber>();
            _useSystemCallerID = true;
            _userCallerID = string.Empty;

            _api = new MagellanAPI ();
        }

        public string Name {
            get { return _name; }
            set {
                value = value.Trim ();
                if (_name != value) {
                    _name = value;
                    _api.UpdateName (value, (response) => {

                    }, null, null);
                }
            }
        }

        public int Balance { get { return _balance; } }
        public bool FreeCallAvailable { get { return _freeCallAvailable; } }
        public List<C3PhoneNumber> Numbers { get { return _numbers; } private set { _numbers = value; } }

        public bool UseSystemCallerID 
        { 
            get { return _useSystemCallerID; } 
            set
            {
                // Switching either way clears the custom caller ID locally and sends SetCallerID
                // with an empty number.
                if (_useSystemCallerID != value) {
                    _useSystemCallerID = value;
                    _userCallerID = string.Empty;
                    _api.SetCallerID (value, string.Empty, (response) => {

                    });
                }
            }
        }

        public string UserCallerID 
        { 
            get { return _userCallerID; } 
            set
            {
                // A request is sent while the system caller ID is in use even if the number is
                // unchanged, and assigning any value turns the system caller ID off.
                if (_useSystemCallerID || _userCallerID != value) {
                    _useSystemCallerID = false;
                    _userCallerID = value;
                    _api.SetCallerID (false, value, (response) => {

                    });
                }
            }
        }

        public void DeletePhoneNumber(C3PhoneNumber phone,SuccessCallback success = null, ErrorCallback fail = null, TimeoutCallback timeout = null)
        {
            // Deleting the number now used as caller ID first switches back to the system caller
            // ID, so the setting is not left on the removed number.
            if (!this.UseSystemCallerID && phone.PhoneNumber == _userCallerID) {
                this.UseSystemCallerID = true;
            }

            _api.DeletePhoneNumber (phone.PhoneNumber, success, fail, timeout);
        }

        /// <summary>
        /// Fills the fields directly, so no server calls are made. FreeCallAvailable depends only
        /// on the key being present, so a stored false still reads as true. A missing Name,
        /// Balance, UseSystemCallerID, UserCallerID or Numbers key makes the indexer throw.
        /// </summary>
        public void InitWithDictionary (Dictionary<string,object> apiResponse) 
        {
            _name = apiResponse ["Name"].ToString ();
            _balance = int.Parse (apiResponse ["Balance"].ToString ());
            _useSystemCallerID = bool.Parse (apiResponse ["UseSystemCallerID"].ToString ());
            _userCallerID = apiResponse ["UserCallerID"].ToString ();
            _freeCallAvailable = apiResponse.ContainsKey ("FreeCallAvailable");

            ReloadNumbers (apiResponse ["Numbers"] as JArray);
            
        }

        public void CheckCallerIDNumberCount()
        {
            // With no numbers left there is nothing to use as caller ID, so it reverts to the
            // system one.
            if (_numbers.Count == 0) {
                this.UseSystemCallerID = true;
            }
        }

        public void UseLastNumberToCallerID()
        {
            if (_numbers.Count <= 0) {
                return;
            }

            // Picks the last number in the list. The UserCallerID setter already turns off the
            // system caller ID, so the next line changes nothing and sends no second request.
            this.UserCallerID = _numbers [_numbers.Count - 1].PhoneNumber;
            this.UseSystemCallerID = false;
        }

        public override string ToString ()
        {
            return string.Format("[C3User: Name={0}, Balance={1}, Numbers={2}, UseSystemCallerID={3}, UserCallerID={4}],UserNumbers={5}",
                Name, Balance, Numbers.ToString (), UseSystemCallerID, UserCallerID,Numbers.Count);
        }

        public void ReloadNumbers(JArray numbersArray)
        {
            _numbers = numbersArray.ToObject<List<C3PhoneNumber>> ();
        }

        /// <summary>
        /// Subtracts locally with no lower limit and no server call.
        /// </summary>
        public void DeductCredits(int deduction)
        {
            _balance -= deduction;
            NotifyPropertyChanged ("Balance");
        }

        public void UpdateBalance(int newBalance)
        {
            _balance = newBalance;
            NotifyPropertyChanged ("Balance");
        }
    }
}
