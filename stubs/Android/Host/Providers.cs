// Part of the host: the system's content providers (the contacts provider and media store).
namespace AndroidHost
{
    public sealed partial class Phone
    {
        public Android.Content.ContentResolver ContentResolver { get; } = new Android.Content.ContentResolver();
    }
}
