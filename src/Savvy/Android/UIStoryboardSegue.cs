/*
 * Carries a segue's identifier string to PrepareForSegue overrides.
 */
namespace Savvy.Android
{
	public class UIStoryboardSegue
	{
		public string Identifier { get; set; }
	}
}
