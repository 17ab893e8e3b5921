using System.IO;
using SQLite;

namespace GenesisAndroid.Database
{
	/// <summary>
	/// The app's SQLite database file, in the app's private storage on the phone.
	/// </summary>
	public static class C3Database
	{
		public static SQLiteAsyncConnection Open(string fileName)
		{
			return new SQLiteAsyncConnection (Path.Combine (Android.App.Application.Context.FilesDir.AbsolutePath, fileName));
		}
	}
}
