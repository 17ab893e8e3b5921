/*
 * Each time a cursor is swapped in, builds a fast-scroll index from it as two parallel lists:
 * section letters in order of first appearance, and the row position where each one first appears.
 * BindView uses the same lists to show a letter only on the row that starts its section, and the
 * ISectionIndexer methods answer from them. The index relies on the cursor being in name order,
 * because a letter that shows up again later does not start a new section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Views;
using Android.Widget;

namespace Savvy.Android.views.contacts
{
    /// <summary>
    /// The contact list in sections by the first letter of the name ("#" for anything else), with
    /// the section indexer for fast scrolling; a section's first row shows its letter.
    /// </summary>
    public class ContactListIndexedAdapter : ContactListAdapter, ISectionIndexer
    {
        private List<string> _sections = new List<string>();
        private List<int> _positions = new List<int>();

        public ContactListIndexedAdapter(Context context)
            : base(context)
        {
        }

        public override ICursor SwapCursor(ICursor newCursor)
        {
            var old = base.SwapCursor(newCursor);
            _sections.Clear();
            _positions.Clear();
            // For example, names "anna", "Bob", "3M", "Ben" give sections A at 0, B at 1 and # at
            // 2; "Ben" adds nothing because B already exists.
            for (int i = 0; i < Count; i++)
            {
                // This loop leaves the cursor on its last row. BindView reads cursor.Position from
                // the row being bound, so the scan does not affect binding.
                Cursor.MoveToPosition(i);
                var name = Cursor.GetString(1);
                // Only the first character counts. An empty or null name and any non-letter, such
                // as a digit, go to "#".
                var first = string.IsNullOrEmpty(name) ? '#' : char.ToUpper(name[0]);
                var section = char.IsLetter(first) ? first.ToString() : "#";
                if (!_sections.Contains(section))
                {
                    _sections.Add(section);
                    _positions.Add(i);
                }
            }
            return old;
        }

        public override void BindView(View view, Context context, ICursor cursor)
        {
            base.BindView(view, context, cursor);
            // A row shows a letter only when its position is one of the recorded section starts.
            int section = _positions.IndexOf(cursor.Position);
            var sectionText = view.FindViewById<TextView>(Resource.Id.txtSection);
            sectionText.Text = section < 0 ? null : _sections[section];
            sectionText.Visibility = section < 0 ? ViewStates.Gone : ViewStates.Visible;
        }

        public Java.Lang.Object[] GetSections()
        {
            return _sections.Select(section => (Java.Lang.Object)section).ToArray();
        }

        public int GetPositionForSection(int sectionIndex)
        {
            // sectionIndex must be below the number of sections, as returned by GetSections.
            return _positions[sectionIndex];
        }

        public int GetSectionForPosition(int position)
        {
            // Gives the last section whose start is at or before position. For example, starts [0,
            // 1, 2] and position 5 give 2. With no sections, FindLastIndex returns -1, which Max
            // turns into 0.
            return Math.Max(0, _positions.FindLastIndex(start => start <= position));
        }
    }
}
