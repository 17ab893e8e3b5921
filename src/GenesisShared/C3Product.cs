namespace GenesisShared.Model
{
	/// <summary>
	/// A credit product the store sells, as the service lists it (iap.products).
	/// </summary>
	public class C3Product
	{
		public string ProductId { get; set; }
		public string Title { get; set; }
		public string Price { get; set; }
		public int Credits { get; set; }
	}
}
