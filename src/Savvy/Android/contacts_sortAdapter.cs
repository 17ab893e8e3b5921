/*
 * List adapter over a replaceable list of C3Contact values. updateListView swaps in a new list and
 * calls NotifyDataSetChanged, so attached list views query Count and rows again.
 */
using Android.Content;
using Android.Net;
using Android.Views;
using Android.Widget;
using GenesisAndroid;
using Java.Lang;
using System;
using System.Collections.Generic;

namespace Savvy.Android
{
    public class contacts_sortAdapter : BaseAdapter
    {
        private List<C3Contact> _list;
        private Context _mContext;


        public contacts_sortAdapter(Context cont, List<C3Contact> data)
        {
            _mContext = cont;
            _list = data;
        }

        public void updateListView(List<C3Contact> list) {
            this._list = list;
            // Without this notification, the list would keep showing rows from the old list.
            NotifyDataSetChanged();
        }

        public override int Count
        {
            get
            {
                // _list must be non-null, since the constructor and updateListView store whatever
                // they are given.
                return _list.Count;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return _list[position].Id;
        }

        public override long GetItemId(int position)
        {
            // Item ids come from C3Contact.GetHashCode, so they are only as distinct and stable as
            // that hash.
            return _list[position].GetHashCode();
        }

        public override global::Android.Views.View GetView(int position, global::Android.Views.View view, ViewGroup arg2)
        {
            return null;
        }

        public int getSectionForPosition(int position)
        {
            return 0;
        }

        public int getPositionForSection(int section)
        {
            return 0;
        }

        private string getAlpha(string str)
        {
            string sortStr = str.Trim().Substring(0, 1).ToUpper();

            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("[A-Z]");

            if (reg.IsMatch(sortStr))
            {
                return sortStr;
            }
            else
            {
                return "#";
            }
        }
    }
}
