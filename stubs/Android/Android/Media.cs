// Stand-in for Android.Media: the audio manager keeps its mode, speaker and focus; the media
// player plays nothing (no sound device here) but reports what it plays and completes a
// one-shot sound after a short time, as a played clip would.
using System;
using Android.Content;
using AndroidHost;

namespace Android.Media
{
    public enum Stream { NotificationDefault = -2147483648, VoiceCall = 0, System = 1, Ring = 2, Music = 3, Alarm = 4, Notification = 5, Dtmf = 8 }
    public enum Mode { Current = -1, Normal = 0, Ringtone = 1, InCall = 2, InCommunication = 3 }
    public enum AudioFocus { Gain = 1, GainTransient = 2, GainTransientMayDuck = 3, Loss = -1, LossTransient = -2, LossTransientCanDuck = -3 }
    public enum AudioFocusRequest { Failed = 0, Granted = 1 }

    public class AudioManager : Java.Lang.Object
    {
        public Mode Mode { get; set; } = Mode.Normal;
        public bool SpeakerphoneOn { get; set; }
        public IOnAudioFocusChangeListener FocusHolder { get; private set; }

        public AudioFocusRequest RequestAudioFocus(IOnAudioFocusChangeListener listener, Stream streamType, AudioFocus durationHint)
        {
            FocusHolder = listener;
            return AudioFocusRequest.Granted;
        }

        public AudioFocusRequest AbandonAudioFocus(IOnAudioFocusChangeListener listener)
        {
            if (FocusHolder == listener) FocusHolder = null;
            return AudioFocusRequest.Granted;
        }

        public interface IOnAudioFocusChangeListener : Android.Runtime.IJavaObject
        {
            void OnAudioFocusChange(AudioFocus focusChange);
        }
    }

    public class MediaPlayer : Java.Lang.Object
    {
        string _source;
        Stream _stream;
        bool _released;
        public bool IsPlaying { get; private set; }
        public bool Looping { get; set; }
        public event EventHandler Prepared;
        public event EventHandler Completion;

        public void SetAudioStreamType(Stream streamType) => _stream = streamType;

        /// <summary>An android.resource://package/id URI names a raw resource of the app.</summary>
        public void SetDataSource(Context context, Android.Net.Uri uri)
        {
            int.TryParse(uri.LastPathSegment, out var id);
            _source = (id == 0 ? null : Phone.Current.Resources.GetResourceEntryName(id)) ?? uri.ToString();
        }

        public void PrepareAsync() => Phone.Current.Post(() => { if (!_released) Prepared?.Invoke(this, EventArgs.Empty); });

        /// <summary>Start, Stop and Release may come from two threads (the UI thread's Prepared handler
        /// and a stop from the voice library's), so each runs whole; a released player stays silent.</summary>
        public void Start()
        {
            lock (this)
            {
                if (_released) return;
                IsPlaying = true;
                Phone.Current.Note("[sound] " + _source + (Looping ? " (looping)" : string.Empty) + " on " + _stream);
            }
            if (!Looping)
                new Android.OS.Handler(Android.OS.Looper.MainLooper).PostDelayed(() => {
                    if (!IsPlaying || _released) return;
                    IsPlaying = false;
                    Completion?.Invoke(this, EventArgs.Empty);
                }, 300);
        }

        public void Stop()
        {
            lock (this)
            {
                if (IsPlaying) Phone.Current.Note("[sound] stop " + _source);
                IsPlaying = false;
            }
        }

        /// <summary>As on a phone, releasing a player that plays stops its sound.</summary>
        public void Release()
        {
            lock (this)
            {
                Stop();
                _released = true;
            }
        }
    }
}
