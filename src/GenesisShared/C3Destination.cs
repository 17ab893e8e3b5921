namespace GenesisShared
{
	/// <summary>
	/// One priced destination of a country (e.g. its mobile numbers), rate in ten-thousandths of a
	/// currency unit per minute.
	/// </summary>
	public class C3Destination : BaseModel
	{
		public string Name { get; set; }
		public int Amount { get; set; }
	}
}
