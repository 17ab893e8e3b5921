// Stand-in for Android.Views enumerations the app uses.
using System;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, FillHorizontal = 7, CenterVertical = 16,
        Top = 48, Bottom = 80, FillVertical = 112, Center = 17, Fill = 119
    }

    public enum KeyEventActions { Down = 0, Up = 1, Multiple = 2 }

    /// <summary>
    /// Only a few of Android's key codes are defined here, and their values match Android's.
    /// </summary>
    public enum Keycode { Unknown = 0, Back = 4, Num0 = 7, Num1 = 8, Del = 67, Enter = 66, Space = 62 }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

    public enum WindowFeatures { NoTitle = 1, Progress = 2, IndeterminateProgress = 5, ActionBar = 8, ActionBarOverlay = 9, ActionModeOverlay = 10 }

    public enum LayerType { None = 0, Software = 1, Hardware = 2 }

    [Flags]
    public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4, CollapseActionView = 8 }
}
