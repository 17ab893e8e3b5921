/*
 * Holds one of the user's phone numbers; it has no public constructor, and instances are built
 * from JSON, as in C3User.ReloadNumbers.
 */
namespace GenesisShared
{
    public class C3PhoneNumber : BaseModel {
        private C3PhoneNumber() : base() {}

        public string CountryCode { get; set; }
        public PhoneNumberOwnership Ownership { get; set; }
        public string PhoneNumber { get; set; }

        public override string ToString ()
        {
            return string.Format ("[C3PhoneNumber: CountryCode={0}, Ownership={1}, PhoneNumber={2}", CountryCode, Ownership.ToString (), PhoneNumber);
        }
    }
}
