using Android.App;
using Android.OS;
using Java.Lang;

namespace Savvy.Android
{
    /// <summary>
    /// The fragment is created on first selection, then only detached and reattached, so one
    /// instance lives for the whole tab.
    /// </summary>
    public class TabListener<T> : Object, ActionBar.ITabListener where T : Fragment
    {
        private readonly Activity m_activity;
        private readonly string m_tag;
        private readonly T m_fragmentType;

        /** The fragment instance for this activity. */
        private Fragment m_fragment;

        public TabListener(Activity activity, string tag)
        {
            m_activity = activity;
            m_tag = tag;
        }

        public void OnTabSelected(ActionBar.Tab tab, FragmentTransaction ft)
        {
            if (m_fragment == null)
            {
                // Fragment.Instantiate needs the Java class name, built here as the lower-cased
                // namespace plus the type name.
                m_fragment = Fragment.Instantiate(m_activity, typeof(T).Namespace.ToLower() + "." + typeof(T).Name);
                // Added to the platform content view under m_tag.
                ft.Add(global::Android.Resource.Id.Content, m_fragment, m_tag);
            }
            else
            {
                ft.Attach(m_fragment);
            }
        }

        public void OnTabUnselected(ActionBar.Tab tab, FragmentTransaction ft)
        {
            if (m_fragment != null)
            {
                ft.Detach(m_fragment);
            }
        }

        public void OnTabReselected(ActionBar.Tab tab, FragmentTransaction ft){}
    }
}
