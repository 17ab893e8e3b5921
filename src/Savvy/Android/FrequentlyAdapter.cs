/*
 * List adapter over a list of C3Contact values that reports count, item and item id per position;
 * GetItem yields the contact's Id and GetItemId the contact's hash code.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using System;
using System.Collections.Generic;
using GenesisAndroid;
using Android.Views;
using GenesisShared;

namespace Savvy.Android
{
    public class FrequentlyAdapter : BaseAdapter
    {

        bool _showCheckBox;
        Context _context;
        List<C3Contact> _datas;
        public FrequentlyAdapter(bool showCheckBox, Context c, List<C3Contact> datas)
        {
            if(datas==null){
                new NullReferenceException("Data can not be null");
                return;
            }
            if(datas.Count == 0)
            {
                new Exception("datas is empty !");
                return;
            }
            _showCheckBox = showCheckBox;
            _context = c;
            _datas = datas;
        }

        public override int Count
        {
            get
            {
                // _datas stays null when the constructor gets a null or empty list, because it
                // returns before the assignments; the count is then 0.
                return _datas == null ? 0 : _datas.Count;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return _datas[position].Id;
        }

        public override long GetItemId(int position)
        {
            return _datas[position].GetHashCode();
        }

        public override global::Android.Views.View GetView(int position, global::Android.Views.View convertView, ViewGroup parent)
        {
            return null;
        }
    }
}
