using System;
using Android.Widget;
using Android.Views;
using Android.App;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.OS;

namespace Savvy.Android
{
    /// <summary>
    /// Action-mode callback for the recent-calls edit screen; it shows the selected count as the
    /// title and raises OnPressDeleteBtn when the Delete item is tapped.
    /// </summary>
    public class RecentEditActionMode : Java.Lang.Object, ActionMode.ICallback
    {
        public Action OnDestroy;
        public Action OnPressDeleteBtn;
        public ActionMode _mode;

        public RecentEditActionMode()
        {

        }

        public bool OnCreateActionMode (ActionMode mode, IMenu menu)
        {
            mode.MenuInflater.Inflate(Resource.Menu.edit_menu_actions, menu);
            // The mode is kept so SetTitleStr can update the title later; calling SetTitleStr
            // before OnCreateActionMode leaves _mode null.
            _mode = mode;
            SetTitleStr(0);
            return true;
        }

        public void SetTitleStr(int selectCount = 0)
        {
            _mode.Title = string.Format (Application.Context.GetString (Resource.String.selectCountText), selectCount);
        }

        public bool OnPrepareActionMode (ActionMode mode, IMenu menu)
        {
            // Returning false tells Android the menu was not changed, so it is not redrawn.
            return false;
        }

        public void SetActionBarWithActivity (Activity activity)
        {
            activity.ActionBar.SetDisplayHomeAsUpEnabled(true);
            activity.ActionBar.SetIcon (Resource.Drawable.appbar_icon);
            activity.ActionBar.SetDisplayShowHomeEnabled (true);
            activity.ActionBar.SetLogo (Resource.Drawable.appbar_icon);
        }
            
        public bool OnActionItemClicked (ActionMode mode, IMenuItem item)
        {
            if (item.ItemId == Resource.Id.Delete) {
                if (OnPressDeleteBtn != null) {
                    OnPressDeleteBtn ();
                }
                // The mode is finished after the delete handler runs, so OnDestroy fires after
                // OnPressDeleteBtn.
                mode.Finish ();
            }
            return true;
        }

        public void OnDestroyActionMode (ActionMode mode)
        {
            if(OnDestroy!=null)
            OnDestroy ();
        }
    }
}
