/*
 * Data model for a user, holding a display name and avatar URL.
 */
namespace GenesisShared
{
	public class SavvyUser : BaseModel
	{
		public SavvyUser ()
		{
		}
		public string Name { get; set; }
		public string AvatarUrl { get; set; }
	}
}
