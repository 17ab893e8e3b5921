/*
 * Runs the call screen. On load it takes the number, contact and rate from the active call in the
 * shared StateHub call service, or from properties the opener set. It then formats the number,
 * looks up a matching contact, and either starts a new outbound call or refreshes the info for the
 * existing one. While the screen is shown it subscribes to the call service's events, and each
 * handler marshals its UI work through InvokeOnMainThread. Button clicks wired in SetupView go to
 * action methods that call the service. On cleanup the listeners are removed and the screen segues
 * to the end-call screen, or closes if that fails.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Media;
using Android.Util;
using MonoTouch.Foundation;
using MonoTouch.UIKit;
using NLog;
using PhoneNumbers;
using GenesisShared;
using GenesisAndroid;

namespace Savvy.Android
{
  public class InCallVC : UIViewController
  {
    private static Logger logger = LogManager.GetLogger("InCallVC");

    public const string SEGUE = "InCall";

    MagellanAPI _api;
    /// <summary>
    /// _callService and _call are looked up through StateHub on every access, so they follow
    /// whatever call the service holds at that moment.
    /// </summary>
    CallService _callService {
      get { return StateHub.Instance.CallService; }
    }
    C3CallState _call {
      get { return _callService.GetCall(null); }
    }
    bool _inCall {
      get { return _call != null && _call.IsAnswered; }
    }
    /// <summary>
    /// True when there is no call yet, so a screen opened to dial shows the in-call controls before
    /// the call exists; false only for an incoming call.
    /// </summary>
    bool _outbound {
      get { return _call == null || _call.Outbound; }
    }
    PhoneNumberUtil _phoneNumberUtil;
    string _displayNumber;
    string _dialNumber;
    CancellationTokenSource _tokenSource;

    void Init()
    {
      _api = new MagellanAPI();
      _phoneNumberUtil = PhoneNumberUtil.GetInstance();
      _tokenSource = new CancellationTokenSource();
      _displayNumber = string.Empty;
    }

    public InCallVC ()  {
      Init();
    }
    public InCallVC(IntPtr handle) : base (handle) {
      Init();
    }
    public InCallVC (IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) {
      Init();
    }

    ~InCallVC() {
    }

    public C3Contact Contact { get; set; }
    public string Number { get; set; }
    public PhoneNumber ParsedNumber { get; set; }
    public string PhoneType { get; set; }
    public int? Rate { get; set; }

    bool _isA2A;
    public bool isA2A {
      get{ return _isA2A; }
      set{ _isA2A = value; }
    }

    string _Blob;
    public string Blob {
      get{ return _Blob; }
      set{ _Blob = value; }
    }

    /// <summary>
    /// Set when EndCall reports failure; DialCall checks it, so a continue action that runs later
    /// from the balance alert does not place a call.
    /// </summary>
    bool _aborted;
    /// <summary>
    /// Limits the pre-dial balance alert to one showing per controller; see ShowBalanceCheckVC.
    /// </summary>
    bool _predialBalanceAlertShown;

    public async override void ViewDidLoad()
    {
      base.ViewDidLoad();

      // Taking the active call's details first lets a restored screen describe the call in
      // progress, overwriting whatever the opener set.
      if (_call != null) {
        ParsedNumber = _call.ParsedNumber;
        Number = _call.PhoneNumber;
        Contact = _call.Contact;
        Rate = _call.Rate;
        isA2A = _call.IsA2A;
        Blob = _call.Blob;

      }

      if (!String.IsNullOrEmpty(Number)) {
        // Parsing yields both a display string and a dial string; an unparseable number closes the
        // screen before any listener is attached or any call is placed.
        if (ParsedNumber == null) {
          try{
            ParsedNumber = PhoneNumberUtilExtension.ParseAndPolyFormat(_phoneNumberUtil, Number, out _displayNumber, out _dialNumber);
          }
          catch (Exception ex) {
            InCallVC.logger.Error(String.Format("ViewDidLoad: invalid number: {0}, will close", Number ?? "(NULL)"));
            Close();
            return;
          }
        }
        else {
          _phoneNumberUtil.PolyFormat(ParsedNumber, out _displayNumber, out _dialNumber);
        }
      }

      // Removing before adding keeps handlers from being subscribed twice if the view loads again;
      // removing an unsubscribed handler from a C# event has no effect.
      RemoveCallStateListeners();
      AddCallStateListeners();

      // if out app is restored and in call
      if (Contact == null && ParsedNumber != null) {
        // A zero part becomes an empty string rather than "0" before the address-book match; e.g.
        // country code 44 and national number 2071234567 are passed as "44" and "2071234567".
        var nationalNumber = ParsedNumber.NationalNumber != 0 ?
          ParsedNumber.NationalNumber.ToString() : String.Empty;
        var countryCode = ParsedNumber.CountryCode != 0 ?
          ParsedNumber.CountryCode.ToString() : String.Empty;

        C3Contact contact;
        string phoneType;
        if (StateHub.Instance.AddressBook.MatchContact(countryCode, nationalNumber, out contact, out phoneType)) {
          Contact = contact;
          PhoneType = phoneType;
        }
      }

      UpdateContactInfo();

      // Only an unanswered incoming call gets the answer/decline pair; outbound or answered calls
      // get hang-up, rate and talk time.
      ShowInCallMode(_outbound || _inCall);

      // No existing call plus a number means this screen was opened to dial.
      if (_call == null && !String.IsNullOrEmpty(Number)) {
        await MakeCall();
      }
      else {
        await UpdateInCallInfo();
      }

      // The speaker button is usable for outbound or answered calls; mute and keypad become usable
      // only once the call is answered.
      ShowSourceButton(_call == null || _call.Outbound || _callService.IsCallAnswered(),
        _callService.IsSpeakerOn());
      ShowMuteButton(_callService.IsCallAnswered(), _callService.IsMuteOn());
      ShowKeypadButton(_callService.IsCallAnswered());
    }

    public async override void ViewDidAppear(bool animated)
    {
      base.ViewDidAppear(animated);

      // The short delay lets the layout finish measuring first, so the Width values read below are
      // real. Example: a 1080 px grid, a 200 px hang-up button and 20 dp = 60 px at density 3 give
      // the calling rate and talk time layouts (1080 - 200 - 120) / 2 = 380 px each.
      await Task.Delay(100);
      // The view can be gone after the delay if the screen closed in the meantime.
      if (View == null)
        return;
      var outputMetrics = Resources.DisplayMetrics;
      var margin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 20, outputMetrics);
      var hangupButton = View.FindViewById<ImageButton>(2131624116);
      var grid = (GridLayout)hangupButton.Parent;
      var sideWidth = (grid.Width - hangupButton.Width - margin * 2) / 2;

      var callingRateLayout = View.FindViewById<LinearLayout>(2131624096);
      var callingRateLayoutParams = callingRateLayout.LayoutParameters;
      callingRateLayoutParams.Width = sideWidth;
      callingRateLayout.LayoutParameters = callingRateLayoutParams;
      var callingRateTitle = (TextView)callingRateLayout.GetChildAt(0);
      // The first child of each side layout is its title, filled from string resources.
      callingRateTitle.Text = GetString(2131296343);

      var talkTimeLayout = View.FindViewById<LinearLayout>(2131624098);
      var talkTimeLayoutParams = talkTimeLayout.LayoutParameters;
      talkTimeLayoutParams.Width = sideWidth;
      talkTimeLayout.LayoutParameters = talkTimeLayoutParams;
      var talkTimeTitle = (TextView)talkTimeLayout.GetChildAt(0);
      talkTimeTitle.Text = GetString(2131296344);
    }

    //////////////////// events handler ////////////////////////
    [Action("ToggleMute:")]
    void ToggleMute(NSObject sender)
    {
      // ToggleMute returns the new mute state, which decides the button image and label.
      ShowMuteButton(_callService.IsCallAnswered(), _callService.ToggleMute());
    }

    [Action("SelectAudioSource:forEvent:")]
    void SelectAudioSource (NSObject sender, UIEvent @event)
    {
      ShowSourceButton(_call == null || _call.Outbound || _callService.IsCallAnswered(), _callService.ToggleSpeaker());
    }

    [Action("OpenKeypad:")]
    void OpenKeypad(NSObject sender)
    {
      // The keypad screen receives the current call and this controller.
      PerformSegueWithData("Keypad", new Dictionary<string, object>(){
          {"Call", _call},
          {"OpenerVC", this},
        });
    }

    [Action("Answer:forEvent:")]
    void Answer (NSObject sender, UIEvent @event)
    {
      _callService.AnswerCall();
    }

    [Action("Decline:forEvent:")]
    void Decline (NSObject sender, UIEvent @event)
    {
      _callService.DeclineCall();
    }

    [Action("Hangup:forEvent:")]
    async void Hangup (NSObject sender, UIEvent @event)
    {
      // EndCall reports success; on failure the call counts as aborted and the screen closes
      // itself.
      _aborted = !await _callService.EndCall();
      if (_aborted)
        Close();
    }

    /// <summary>
    /// Every handler added here needs a matching removal in RemoveCallStateListeners, which Close
    /// and CallCleanedUp use to stop events reaching a screen that is leaving.
    /// </summary>
    void AddCallStateListeners()
    {
      _callService.OutgoingCallContacting += OutgoingCallContacting;
      _callService.OutgoingCallRinging += OutgoingCallRinging;
      _callService.CallAnswered += CallAnswered;
      _callService.CallMissed += CallMissed;
      _callService.CallEnded += CallEnded;
      _callService.CallCleanedUp += CallCleanedUp;
      _callService.CallTimerElapsed += CallTimerElapsed;
      _callService.CallInterrupted += HandleAudioInterruption;
      _callService.CallShouldResume += HandleAudioShouldResume;
    }

    void RemoveCallStateListeners()
    {
      _callService.OutgoingCallContacting -= OutgoingCallContacting;
      _callService.OutgoingCallRinging -= OutgoingCallRinging;
      _callService.CallAnswered -= CallAnswered;
      _callService.CallMissed -= CallMissed;
      _callService.CallEnded -= CallEnded;
      _callService.CallCleanedUp -= CallCleanedUp;
      _callService.CallTimerElapsed -= CallTimerElapsed;
      _callService.CallInterrupted -= HandleAudioInterruption;
      _callService.CallShouldResume -= HandleAudioShouldResume;
    }

    //////////////////////////////// Call Events ////////////////////////////////////
    void OutgoingCallContacting(C3CallState call)
    {
      InCallVC.logger.Debug(String.Format("OutgoingCallContacting: call={0}, prev_state={1}, state={2}", call.NativeCallId, call.PreviousNativeState, call.NativeState));

      InvokeOnMainThread(async () => {
        if (call.ParsedNumber == null) {
          // Fills in the call's missing parsed number from the one this screen computed, before
          // the info refresh reads it.
          call.ParsedNumber = ParsedNumber;
        }
        await UpdateInCallInfo();
      });
    }

    void OutgoingCallRinging(C3CallState call)
    {
      InCallVC.logger.Debug(String.Format("OutgoingCallRinging: call={0}, prev_state={1}, state={2}", call.NativeCallId, call.PreviousNativeState, call.NativeState));

      InvokeOnMainThread(() => {
        UpdateCallStatus(call);
      });
    }

    async void CallAnswered(C3CallState call)
    {
      InCallVC.logger.Debug(String.Format("OutgoingCallAnswered: call={0}, prev_state={1}, state={2}", call.NativeCallId, call.PreviousNativeState, call.NativeState));

      InvokeOnMainThread(HandleCallAnsweredMainThread);
    }

    async void HandleCallAnsweredMainThread()
    {
      // The hardware volume keys now adjust the voice-call stream; CallCleanedUp switches them
      // back to the ring stream.
      Activity.VolumeControlStream = Stream.VoiceCall;
      // muteOn is omitted here, so the mute image and label keep their current state.
      ShowMuteButton(true);
      ShowKeypadButton(true);
      ShowInCallMode(true);

      await UpdateInCallInfo();
    }

    void CallMissed(C3CallState call)
    {
      InCallVC.logger.Debug(String.Format("CallMissed: call={0}, prev_state={1}, state={2}", call.NativeCallId, call.PreviousNativeState, call.NativeState));

      InvokeOnMainThread(() => {
        UpdateCallStatus(call);
      });
    }

    void CallEnded(C3CallState call)
    {
      InCallVC.logger.Debug(String.Format("CallEnded: call={0}, prev_state={1}, state={2}", call.NativeCallId, call.PreviousNativeState, call.NativeState));

      InvokeOnMainThread(() => {
        UpdateCallStatus(call);

        // Mute and keypad are disabled as soon as the call ends, ahead of cleanup.
        ShowMuteButton(false);
        ShowKeypadButton(false);
      });
    }

    void CallCleanedUp(C3CallState call)
    {
      InCallVC.logger.Debug(String.Format("CallCleanup: call={0}, prev_state={1}, state={2}", call.NativeCallId, call.PreviousNativeState, call.NativeState));

      InvokeOnMainThread(() => {
        Activity.VolumeControlStream = Stream.Ring;
        UpdateCallStatus(call);
        // Listeners are removed first, so no further call events update this screen while it
        // leaves.
        RemoveCallStateListeners();

        // Any presented overlay is dismissed without animation, so the end-call segue can be
        // performed from this controller.
        var overlayVC = this.PresentedViewController;
        if (overlayVC != null) {
          overlayVC.DismissViewController(animated: false, completionHandler: null);
        }

        try {
          PerformSegueWithData("EndCall", new Dictionary<string, object>(){
              {"Call", call},
              {"NeedCallRating", IsSelectedForRating()},
            });
        }
        catch (Exception ex) {
          InCallVC.logger.Error(String.Format("Error happens: InCallVC.HandleEndCallInfoMainThread - this.PerformSegueWithData: {0}", ex));
          Close();
        }
      });
    }

    void CallTimerElapsed(C3CallState call)
    {
      InvokeOnMainThread(async () => {
        // Each tick shows the elapsed duration as the status and re-reads the speaker and mute
        // state from the service.
        UpdateCallStatus(call, call.Duration.ToCompactString());
        ShowSourceButton(_call == null || _call.Outbound || _callService.IsCallAnswered(), _callService.IsSpeakerOn());
        ShowMuteButton(_callService.IsCallAnswered(), _callService.IsMuteOn());

        // The balance and talk time are fetched only on ticks where Seconds is zero, not on every
        // tick.
        if (call.Duration.Seconds == 0) {
          await UpdateBalanceAndTalkTime(call);
        }
      });
    }

    void HandleAudioInterruption()
    {
      InCallVC.logger.Debug("HandleAudioInterruption");
      // An audio interruption ends the call through the same path as the hang-up button, including
      // the close on failure.
      Hangup(null, null);
    }

    void HandleAudioShouldResume()
    {
      InCallVC.logger.Debug("HandleAudioShouldResume");
    }

    //////////////////////////////// methods ////////////////////////////////////

    public void Close()
    {
      // Unsubscribing before dismissing keeps call events from touching the dismissed views.
      RemoveCallStateListeners();

      DismissViewController(animated: true, completionHandler: null);
    }

    void ShowInCallMode(Boolean show)
    {
      // The hang-up, rate and talk-time group and the answer/decline pair are never shown
      // together.
      if (show) {
        CallingRate.Visibility = ViewStates.Visible;
        HangupButton.View.Visibility = ViewStates.Visible;
        TalkTime.Visibility = ViewStates.Visible;

        AnswerButton.View.Visibility = ViewStates.Gone;
        DeclineButton.View.Visibility = ViewStates.Gone;
      }
      else {
        CallingRate.Visibility = ViewStates.Gone;
        HangupButton.View.Visibility = ViewStates.Gone;
        TalkTime.Visibility = ViewStates.Gone;

        AnswerButton.View.Visibility = ViewStates.Visible;
        DeclineButton.View.Visibility = ViewStates.Visible;
      }
    }

    void ShowSourceButton(Boolean enabled, Boolean speakerOn)
    {
      SourcesButton.Enabled = enabled;

      if (speakerOn) {
        SourcesButton.SetImageWithFile("calls-speaker-selected");
      }
      else {
        SourcesButton.SetImageWithFile("calls-speaker");
      }
    }

    /// <summary>
    /// A null muteOn changes only the enabled state and leaves the image and label as they are.
    /// </summary>
    void ShowMuteButton(bool enabled, bool? muteOn = null)
    {
      MuteButton.Enabled = enabled;
      if (muteOn != null) {
        if (muteOn.Value) {
          MuteButton.SetImageWithFile("calls-mute-selected");
          MuteButtonLabel.Text = StringExtension.T("unmute", "Unmute");
        }
        else {
          MuteButton.SetImageWithFile("calls-mute");
          MuteButtonLabel.Text = StringExtension.T("mute", "mute");
        }
      }
    }

    void ShowKeypadButton(bool enabled)
    {
      KeypadButton.Enabled = enabled;
    }

    void UpdateCallStatus(C3CallState call = null, string status = null)
    {

      call = _callService.GetCall(call);

      // An explicit status wins; otherwise the resolved call's State is shown, or "Contacting"
      // when no call resolves.
      CallStatusLabel.Text = String.IsNullOrEmpty(status) ? (call == null ? StringExtension.T("Contacting", "contacting") : call.State) : status;
    }

    async Task UpdateBalanceAndTalkTime(C3CallState call)
    {
      InCallVC.logger.Debug(String.Format("UpdateBalanceAndTalkTime: free={0}", _callService.FreeCallAvailable));
      // When a free call is available there is no balance to track, so nothing is fetched.
      if (!_callService.FreeCallAvailable) {
        var talkTime = await _callService.TalkTime(call);
        InCallVC.logger.Debug(String.Format("UpdateBalanceAndTalkTime: talk_time={0}", talkTime));
        await UpdateTalkTime(call, talkTime);
        // The warning fires only with 1 or 2 minutes left: talkTime 2 shows it, while 0 or 3 does
        // not. Unlike the pre-dial alert it auto-dismisses, and any current overlay is dismissed
        // first so the alert can be presented.
        if (talkTime <= 2 && talkTime > 0) {
          if (this.PresentedViewController != null) {
            this.PresentedViewController.DismissViewController(animated: false, completionHandler: null);
          }
          PerformSegueWithData("BalanceCheck", new Dictionary<string, object>(){
            {"AutoDismiss", true},
            {"Contact", Contact},
            {"RemainingMinutes", talkTime}
          });
        }
      }
    }

    void UpdateCallingRate(C3CallState call = null)
    {
      call = _callService.GetCall(call);

      // "Free" is shown for app-to-app or incoming calls, or when a free call is available;
      // otherwise the call's own rate is formatted, and with no call the label is left alone.
      if ((call != null && (call.IsA2A || !call.Outbound))) {
        CallingRateLabel.Text = StringExtension.T("Free", "Free");
      }
      else if (_callService.FreeCallAvailable) {
        CallingRateLabel.Text = StringExtension.T("Free", "Free");
      }
      else if (call != null) {
        CallingRateLabel.Text = C3Rate.FormatCallingRate(call.Rate.Value, true);
      }
    }

    async Task UpdateTalkTime(C3CallState call = null, int? talkTime = null)
    {
      call = _callService.GetCall(call);

      // These checks run in the same order as UpdateCallingRate: "Unlimited" for A2A or incoming
      // calls, blank for a free call, and no change when no call resolves.
      if (call != null && (call.IsA2A || !call.Outbound)) {
        TalkTimeLabel.Text = StringExtension.T("Unlimited", "Unlimited");
        return;
      }

      if (_callService.FreeCallAvailable) {
        TalkTimeLabel.Text = String.Empty;
        return;
      }

      if (call == null) {
        return;
      }

      // When the caller passes a value, as UpdateBalanceAndTalkTime does, the service is not
      // queried a second time.
      if (talkTime == null) {
        talkTime = await _callService.TalkTime(call);
      }

      // A negative talk time is shown as zero.
      if (talkTime != null && talkTime < 0) {
        talkTime = 0;
      }
      TalkTimeLabel.Text = C3CallRecord.FormatTalkTime(talkTime.Value);
    }

    async Task UpdateInCallInfo()
    {
      // Refreshes status, rate and talk time together; talk time may query the service, so the
      // call is awaited.
      UpdateCallStatus();
      UpdateCallingRate();
      await UpdateTalkTime();
    }

    async Task MakeCall()
    {
      // CanMakeCall returns a status code. 0 dials at once, and 4 shows the balance alert and
      // dials on continue. 1 to 3 report an error and close, 5 shows the balance alert and closes
      // on continue, and any other code does nothing.
      var hasPackageLeft = await _callService.CanMakeCall(_dialNumber, Rate, isA2A, Blob);
      switch (hasPackageLeft) {
        case 0:
          {
            DialCall();
            break;
          }
        case 4:
          {
            await ShowBalanceCheckVC(DialCall);
            break;
          }
        case 1: //internet connection issue
          {
            ReportError(StringExtension.T("failed to connect to Internet.", "FailedConnectInternet"), Close);
            break;
          }
        case 2: //failed retrieving calling rate
          {
            ReportError(StringExtension.T("failed to retrieve calling rate.", "FailedRetrieveCallingRate"), Close);
            break;
          }
        case 3: //failed retrieving account info
          {
            ReportError(StringExtension.T("failed to retrieve account information.", "FailedRetrieveAccountInfo"), Close);
            break;
          }
        case 5: //no airtime available
          {
            await ShowBalanceCheckVC(Close);
            break;
          }
        default:
          break;
      }
    }

    async Task ShowBalanceCheckVC(Action continueAction)
    {
      // Negative remaining minutes are clamped to 0 before they are shown.
      var remainingMinutes = await _callService.TalkTime(_dialNumber, Rate, isA2A, Blob);
      if (remainingMinutes < 0) {
        remainingMinutes = 0;
      }
      // The first time, the alert is shown and continueAction is handed to it as OnContinue; on
      // any later call the action runs directly, with no alert.
      if (!_predialBalanceAlertShown) {
        PerformSegueWithData("BalanceCheck", new Dictionary<string, object>(){
            {"AutoDismiss", false},
            {"Contact", Contact},
            {"RemainingMinutes", remainingMinutes},
            {"OnContinue", continueAction}
          });
        _predialBalanceAlertShown = true;
      }
      else {
        //this is the continueAction that was passed in by making the call. Basically we need to go back
        //to making the call here.
        continueAction();
      }
    }

    void DialCall()
    {
      // Skips dialing after a failed hang-up, e.g. when the balance alert's continue action runs
      // afterwards.
      if (_aborted) {
        return;
      }
      _callService.MakeCall(_dialNumber, _displayNumber, Contact, isA2A, Blob);
    }

    bool IsSelectedForRating()
    {
      // With no current call the screen never asks for a rating.
      var call = _callService.GetCall();
      if (call == null) {
        return false;
      }

      // Calls with an even RecordId are chosen: 42 gives true and 43 gives false.
      return call.RecordId % 2 == 0;
    }

    void UpdateContactInfo()
    {
      if (Contact != null) {
        AvatarView.SetData(Contact);
        // The badge shows when the contact is flagged as a user (null counts as not) or the call
        // is A2A.
        SavvyImgView.Hidden = !(Contact.IsSavvyUser.HasValue && Contact.IsSavvyUser.Value) && !isA2A;
        NameNumberLabel.Text = Contact.GetName();
        AddFrostedBackdrop(Contact.GetAvatarOriginal());
      }
      else {
        // Without a contact the default avatar is dimmed to half opacity. The name label falls
        // back to the formatted number before a call exists, or to the call's Title once it does.
        AvatarView.UseDefaultAvatar();
        AvatarView.Alpha = 0.5f;
        SavvyImgView.Hidden = !isA2A;
        NameNumberLabel.Text = (_call == null ? _displayNumber : _call.Title);

        AddFrostedBackdrop(null);
      }
    }

    //Outlet declarations moved inside the main class declaration
    #region Outlet_declarations

    [Outlet]
    UIButton AnswerButton { get; set; }

    [Outlet]
    AvatarView AvatarView { get; set; }

    [Outlet]
    NSLayoutConstraint BottomBarHeight { get; set; }

    [Outlet]
    LinearLayout CallingRate { get; set; }

    [Outlet]
    UILabel CallingRateLabel { get; set; }

    [Outlet]
    UILabel CallStatusLabel { get; set; }

    [Outlet]
    GridLayout Controls { get; set; }

    [Outlet]
    UIButton DeclineButton { get; set; }

    [Outlet]
    UIButton HangupButton { get; set; }

    [Outlet]
    NSLayoutConstraint HangupButtonHeight { get; set; }

    [Outlet]
    NSLayoutConstraint HangupButtonWidth { get; set; }

    [Outlet]
    UIButton KeypadButton { get; set; }

    [Outlet]
    UIButton MuteButton { get; set; }

    [Outlet]
    UILabel MuteButtonLabel { get; set; }

    [Outlet]
    NSLayoutConstraint MuteButtonTopSpace { get; set; }

    [Outlet]
    UILabel NameNumberLabel { get; set; }

    [Outlet]
    UIImageView SavvyImgView { get; set; }

    [Outlet]
    UIButton SourcesButton { get; set; }

    [Outlet]
    LinearLayout TalkTime { get; set; }

    [Outlet]
    UILabel TalkTimeLabel { get; set; }

    #endregion

    /// <summary>
    /// Returns the layout resource that this screen's views are built from.
    /// </summary>
    public override int GetLayoutIdentifier ()
    {
      return 2130903092;
    }

    public override void SetupView (ViewGroup rootView)
    {
      base.SetupView (rootView);
      // Android Click events are routed to the action methods, which do not read their sender or
      // event arguments, so null is passed.
      this.AnswerButton.Click += delegate (object sender, EventArgs e) {
        Answer (null, null);
      };
      this.DeclineButton.Click += delegate (object sender, EventArgs e) {
        Decline (null, null);
      };
      this.HangupButton.Click += delegate (object sender, EventArgs e) {
        Hangup (null, null);
      };
      this.SourcesButton.Click += delegate (object sender, EventArgs e) {
        SelectAudioSource (null, null);
      };
      this.MuteButton.Click += delegate (object sender, EventArgs e) {
        ToggleMute (null);
      };
      this.KeypadButton.Click += delegate (object sender, EventArgs e) {
        OpenKeypad (null);
      };
    }
  }
}
