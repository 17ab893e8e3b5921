/*
 * Segue identifier constants, one per screen class, usable as segue ids when navigating between
 * screens.
 */
namespace Savvy.Android
{
	class OnboardingCallerIDVC 
	{
		public const string SEGUE = "OnboardingCallerID";
	}

	class MicrophoneInfoVC 
	{
		public const string SEGUE = "MicrophoneInfo";
	}

	class CallRatingVC 
	{
		public const string SEGUE = "CallRating";
	}

	class ContactEditVC 
	{
		public const string SEGUE = "ContactEdit";
	}

	class EndCallPurchaseVC 
	{
		public const string SEGUE = "EndCallPurchase";
	}
}
