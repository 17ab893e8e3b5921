// TEMP skeleton (step 6 replaces it)
namespace Savvy.Android
{
	public class ReferralCodeActivity : C3Activity
	{
		public static void Start(global::Android.Content.Context context) { throw new System.NotImplementedException(); }
	}
}
