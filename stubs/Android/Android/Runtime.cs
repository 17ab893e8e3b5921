// Stand-in for Android.Runtime, the Xamarin bridge to Java: only the names the app uses.
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public static class ResourceIdManager
    {
        /// <summary>Resource ids are fixed in the app's Resource class here, so there is nothing to update.</summary>
        public static void UpdateIdValues() { }
    }
}
