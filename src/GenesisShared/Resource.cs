namespace GenesisShared
{
    /// <summary>
    /// String ids that shared code reads by name (GetString(GenesisShared.Resource.Id_...)). Each one
    /// is a string resource of the app (Resources/values/strings.xml).
    /// </summary>
    public static class Resource
    {
        /// <summary>Shown in place of the balance while the first call is free.</summary>
        public const int Id_balance = global::Savvy.Android.Resource.String.YourFirstCallIsFree;
        public const int Id_credit = global::Savvy.Android.Resource.String.credit;
        public const int Id_help = global::Savvy.Android.Resource.String.help;
        public const int Id_InviteFriendsToSavvyBeforeMarch15 = global::Savvy.Android.Resource.String.InviteFriendsToSavvyBeforeMarch15;
        /// <summary>Formatted with version name, build number and commit hash.</summary>
        public const int Id_version = global::Savvy.Android.Resource.String.version;

        /// <summary>
        /// GenesisAndroid.C3AudioManager imports GenesisShared and reads Resource.Raw.*, which
        /// resolves to this class; these are the app's raw sounds.
        /// </summary>
        public static class Raw
        {
            public const int fail_tone = global::Savvy.Android.Resource.Raw.fail_tone;
            public const int high = global::Savvy.Android.Resource.Raw.high;
            public const int low = global::Savvy.Android.Resource.Raw.low;
            public const int ringback = global::Savvy.Android.Resource.Raw.ringback;
            public const int ringback_a2a = global::Savvy.Android.Resource.Raw.ringback_a2a;
            public const int ringtone = global::Savvy.Android.Resource.Raw.ringtone;
        }
    }
}
