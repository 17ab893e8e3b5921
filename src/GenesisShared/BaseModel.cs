using System.ComponentModel;

namespace GenesisShared
{
	/// <summary>
	/// Base of the app's models: raises PropertyChanged when a model says one of its values changed.
	/// </summary>
	public class BaseModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void NotifyPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null) {
				handler (this, new PropertyChangedEventArgs (propertyName));
			}
		}
	}
}
