/*
 * Holds three choices for a contact list: which contacts a search matches, whether app users are
 * included, excluded or alone, and what tapping an item does; a new instance matches all contacts
 * and toggles multi-selection.
 */
namespace Savvy.Android
{
     public class ContactListFilters
    {
        public ContactListFilters() {
            SearchFilters = SearchFilter.All;
            ContactFilter=ContactFilters.ALL ;
            ItemSelection=ItemSelections.ToggleMultiSelection;
        }

        public enum SearchFilter
        {
            All,
            WithEmail,
            WithPhone,
            AllFavorites
        }

        public enum ContactFilters 
        { 
            ALL,NoSavvyUsers,OnlySavvyUsers
        }

        public enum ItemSelections
        { 
            OpenContactDetail,
            ReturnSelected,
            ToggleMultiSelection
        }
        public SearchFilter SearchFilters { get; set; } 
        public ContactFilters ContactFilter { get; set; }
        public ItemSelections ItemSelection { get; set; }
    }

}
