/*
 * Event argument that carries one chosen C3Country to handlers.
 */
using System;

namespace GenesisShared
{
	public class C3CountryEventArgs : EventArgs
	{
		public C3CountryEventArgs (C3Country country) : base()
		{
			this.Country = country;
		}

		public C3Country Country { get; private set; }
	}
}
