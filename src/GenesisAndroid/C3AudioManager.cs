/*
 * Plays the app's call tones and sets the device's audio mode and focus around them, through one
 * lazily created instance. Each play request first stops and releases the current MediaPlayer,
 * then opens an audio session for the requested stream, and then prepares a new player whose
 * Prepared handler starts it. A session is the mode and focus request tracked by _sessionStarted
 * and _currentStream. It is kept while requests stay on the same stream and ended before switching
 * to another. One-shot sounds stop themselves on completion, may end the session, and then run an
 * optional completion action.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.Media;
using Android.Net;
using Android.Runtime;
using Android.Telephony;
using NLog;

using GenesisShared;

namespace GenesisAndroid
{
	public class C3AudioManager : Java.Lang.Object, AudioManager.IOnAudioFocusChangeListener
    {
		private static Logger logger = LogManager.GetLogger("C3AudioManager");

		/// <summary>
		/// Created on the first read of Instance; _lock guards creation only, not the player or
		/// session fields.
		/// </summary>
		private static C3AudioManager _instance;
		private static readonly object _lock = new object();

        private Context _context;
        private AudioManager _audioManager;

		/// <summary>
		/// The one live player: StopPlay releases it and sets it to null, and PlayAsync sets it
		/// again.
		/// </summary>
		private MediaPlayer _player;
		/// <summary>
		/// Whether StartSession has set the mode and requested focus, and for which stream;
		/// EndSession clears the flag but leaves _currentStream as it was.
		/// </summary>
		private bool _sessionStarted;
		private Stream _currentStream;
		private bool _isA2A;

		private C3AudioManager()
		{
			_context = Android.App.Application.Context;
			_audioManager = (AudioManager)_context.GetSystemService (Context.AudioService);
		}

		public static C3AudioManager Instance
		{
			get
			{ 
				// Double-checked creation: the outer test skips the lock once the instance exists,
				// and the inner test stops two racing first callers from creating two instances.
				if (null == _instance)
				{
					lock (_lock)
					{
						if (_instance == null)
						{
							_instance = new C3AudioManager ();
						}
					}
				}
				return _instance;
			}
		}

		public void StartRingbackTone(bool isA2A)
		{
            _isA2A = isA2A;

            logger.Debug("StartRingbackTone: isA2A={0}", isA2A);
			// Ringback loops on the voice-call stream, which StartSession maps to in-call mode
			// with full focus.
			PlayLoop (isA2A ? Resource.Raw.ringback_a2a : Resource.Raw.ringback, Stream.VoiceCall);
		}

		public void StartRingtone(bool isA2A)
		{
            _isA2A = isA2A;

            logger.Debug("StartRingtone: isA2A={0}", isA2A);
            // The ringtone loops on the ring stream, so the session uses ringtone mode and
            // transient focus that lets other audio duck.
            PlayLoop(isA2A ? Resource.Raw.ringback_a2a : Resource.Raw.ringtone, Stream.Ring);
        }

		public void PlayHighAlertSound()
		{
            logger.Debug("PlayHighAlertSound");
            Play(Resource.Raw.high, Stream.VoiceCall);
        }

		public void PlayLowAlertSound()
		{
            logger.Debug("PlayLowAlertSound");
            Play(Resource.Raw.low, Stream.VoiceCall);
		}

		public void PlayCallEndedSound(Action onComplete = null)
		{
            logger.Debug ("PlayCallEndedSound");
            // Unlike the error sound, this one ends the session when it finishes, and onComplete
            // runs after that stop.
            Play(Resource.Raw.fail_tone, Stream.VoiceCall, false, true, onComplete);
		}

		public void PlayCallErrorSound()
		{
			logger.Debug ("PlayCallErrorSound");
			Play (Resource.Raw.fail_tone, Stream.VoiceCall);
		}

		public void PlayDTMFSound(Char keyCode)
		{
			// Builds names such as "dtmf_5", "dtmf_star" or "dtmf_pound", the app's own raw sounds.
			var rawResource = $"dtmf_{(keyCode == '*' ? "star" : (keyCode == '#' ? "pound" : keyCode.ToString()))}";
			logger.Debug ("PlayDTMFSound: keyCode={0}, sound={1}", keyCode, rawResource);
			// GetIdentifier returns 0 when no raw resource has that name; with default arguments
			// the tone plays once on the voice-call stream.
			Play(_context.Resources.GetIdentifier(rawResource, "raw", _context.PackageName));
		}

		public void PlayLoop(int resource, Stream stream = Stream.VoiceCall)
		{
			logger.Debug ("PlayLoop: resource={0}, stream={1}", resource, stream);
			// Looping players get no completion handler, so they play until StopPlay or another
			// Play replaces them.
			Play (resource, stream, true);
		}

		public void Play(int resource, Stream stream = Stream.VoiceCall, bool looping = false, bool endSession = false, Action onComplete = null)
		{
			// Playback is prepared on the calling thread, so a stop that follows at once finds the
			// player and stops it; requests from two threads may still race over _player.
			PlayAsync(resource, stream, looping, endSession, onComplete);
        }

		public void StartCall()
		{
			logger.Debug ("StartCall");
			// Releases any ringtone or ringback but keeps the session, so StartSession can then
			// switch it to the voice-call stream; a session already on that stream is left as it
			// is.
			StopPlay (false);
			StartSession (Stream.VoiceCall);
		}

		public void StopPlay(bool endSession = true)
		{
            logger.Debug ("StopPlay");
            // MediaPlayer throws when Stop or Release is called in a state that doesn't allow it;
            // the error is only logged, and the session is still ended when asked.
            try
            {
                if (_player != null)
                {
                    if (_player.IsPlaying)
                    {
                        logger.Debug("StopPlay: stopping...");
                        _player.Stop();
                    }
					else
					{
						logger.Debug ("StopPlay: stopped already.");
					}

                    // Release runs whether or not the player was playing, so a player still
                    // preparing is freed too; setting the field to null makes the next play create
                    // a new player.
                    _player.Release();
                    _player = null;
                }
				else
				{
					logger.Debug ("StopPlay: _player is null");
				}
            }
            catch (Exception ex)
            {
                logger.Debug("StopPlay: exception: ", ex);
            }

			if (endSession)
			{
				EndSession ();
			}

			logger.Debug ("StopPlay: method end");
        }

		public bool EnableSpeaker(bool enabled)
		{
			logger.Debug ("EnableSpeaker: {0}", enabled);

			// The value read back from AudioManager is returned, so the caller sees the state the
			// system actually holds.
			_audioManager.SpeakerphoneOn = enabled;

			logger.Debug ("Speakerphone is {0}", _audioManager.SpeakerphoneOn ? "on" : "off");
			return _audioManager.SpeakerphoneOn;
		}

		/// <summary>
		/// This is the listener that StartSession passes to RequestAudioFocus; a change in focus
		/// leaves playback as it is.
		/// </summary>
		public void OnAudioFocusChange(AudioFocus focusChange)
		{
		}

		async Task PlayAsync(int resource, Stream stream = Stream.VoiceCall, bool looping = false, bool endSession = false, Action onComplete = null)
		{
			logger.Debug ("PlayAsync: resource={0}, stream={1}, looping={2}, endSession={3}", resource, stream, looping, endSession);

			StopPlay(false); // don't stop the session

			// The session is opened before a player exists, so mode and focus are set before any
			// sound starts.
			StartSession(stream);

			if (_player == null)
			{
				logger.Debug ("PlayAsync: creating _player");
				_player = new MediaPlayer();
			}

			if (!_player.IsPlaying)
			{
				logger.Debug ("PlayAsync: preparing");

				_player.SetAudioStreamType(stream);
				_player.SetDataSource(_context, Android.Net.Uri.Parse("android.resource://" + _context.PackageName + "/" + resource));

				// Start runs only after asynchronous preparation completes; PrepareAsync below
				// triggers it. It starts the prepared player itself, since a stop on another thread
				// may have cleared _player by then.
				_player.Prepared += (sender, e) => 
				{
					logger.Debug ("PlayAsync: starting...");
					((MediaPlayer)sender).Start();
					logger.Debug ("PlayAsync: started");
				};

				// Looping is set before PrepareAsync; a looping player never completes, which is
				// why the stop handler is attached only for one-shot sounds.
				_player.Looping = looping;

				if (!looping) 
				{
					// On completion the player is stopped and released, endSession decides whether
					// mode and focus return to normal, and onComplete runs after that.
					_player.Completion += (sender, e) =>
					{
						logger.Debug ("PlayAsync: stopping...");
						StopPlay(endSession);
						if (onComplete != null)
							onComplete();
						logger.Debug ("PlayAsync: stopped");
					};
				}

				_player.PrepareAsync();
			}

			logger.Debug ("PlayAsync: method end");
		}

		private void StartSession(Stream stream)
		{
			logger.Debug("StartSession: _sessionStarted={0}", _sessionStarted);
			if (_sessionStarted)
			{
				if (stream == _currentStream)
				{
					logger.Debug ("StartSession: stream={0} == _currentStream={1}, session has been started and focusing on the same stream - return", stream, _currentStream);
					return;
				}
					
				logger.Debug ("StartSession: stream={0} != _currentStream={1}, session has been started and focusing on the different stream - end it", stream, _currentStream);
				// Example: a ringtone session on Ring followed by StartCall on VoiceCall ends the
				// ring session (mode Normal, focus abandoned), then sets InCall mode and requests
				// full focus.
				EndSession ();
			}

			_sessionStarted = true;
			_currentStream = stream;
			
			Mode mode;
			AudioFocus focus;
			// Notification and DTMF sounds keep the current mode and request ducking transient
			// focus; streams not listed fall back to normal mode with full focus.
			switch (stream)
			{
			case Stream.NotificationDefault:
			case Stream.Notification:
			case Stream.Dtmf:
				mode = Mode.Current;
				focus = AudioFocus.GainTransientMayDuck;
				break;
			case Stream.VoiceCall:
				mode = Mode.InCall;
				focus = AudioFocus.Gain;
				break;
			case Stream.Ring:
				mode = Mode.Ringtone;
				focus = AudioFocus.GainTransientMayDuck;
				break;
			default:
				mode = Mode.Normal;
				focus = AudioFocus.Gain;
				break;
			}

			_audioManager.Mode = mode;
			// Whether focus was granted is only logged; the session counts as started either way.
			var granted = _audioManager.RequestAudioFocus (this, stream, focus) == AudioFocusRequest.Granted;
			logger.Debug("StartSesssion: stream={0}, focus={1}, mode={2}, granted={3}", stream, focus, mode, granted);
		}

		private void EndSession()
		{
			// With no open session it returns at once, so repeated StopPlay calls leave the mode
			// and focus alone.
			if (!_sessionStarted)
				return;

			_sessionStarted = false;

			_audioManager.Mode = Mode.Normal;
			_audioManager.AbandonAudioFocus(this);

			logger.Debug ("EndSession: _audioManager.Mode={0}", _audioManager.Mode);
		}
	}
}
