/*
 * Builds the header of a contact's detail page: the name, an avatar, and a background taken from
 * the contact's avatar image. When an avatar URL is set, its bitmap is loaded through the content
 * resolver, blurred, cropped, and set as the header background. If any of these steps yields no
 * drawable, a plain theme colour is used instead. The "is a Savvy user" badge starts hidden and is
 * shown only when the contact is known to be one.
 */
using System;
using GenesisAndroid;
using Android.Net;
using Android.Content;
using Android.Provider;
using Android.Widget;

namespace Savvy.Android
{
    class ContactDetailHeaderFragment : global::Android.App.Fragment
    {
        private C3Contact _contact;

        public ContactDetailHeaderFragment()
        {
        }
        public ContactDetailHeaderFragment(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        /// <summary>
        /// This is the constructor that supplies the contact. OnCreateView reads _contact directly,
        /// so the fragment must be created this way before it is shown.
        /// </summary>
        public ContactDetailHeaderFragment(C3Contact contact)
            : base()
        {
            _contact = contact;
        }

        public override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.ContactDetailHeaderFragment, container, false);

            view.FindViewById<TextView>(Resource.Id.contactDetail_name).Text = _contact.GetName();

            // The badge is hidden first and shown again below only when IsSavvyUser is true. A
            // null or false value leaves it hidden.
            view.HideSubView(Resource.Id.contactIsOrIsntSavvyUser);
            var avatarView = view.FindViewById<AvatarView>(Resource.Id.avatar_view);
            avatarView.SetData(_contact.GetInitial(), _contact.AvatarUrl);
            var backgroundImageHolder = view.FindViewById<LinearLayout>(Resource.Id.contact_detail_header_background_image_holder);
            global::Android.Graphics.Drawables.BitmapDrawable drawableFromAvatarUrl = null;
            if (!string.IsNullOrEmpty(_contact.AvatarUrl))
            {
                var uri = global::Android.Net.Uri.Parse(_contact.AvatarUrl);
                // The avatar URL is read as a content URI and the bitmap is loaded right away,
                // inside OnCreateView.
                var bitmapFromAvatarUrl = global::Android.Provider.MediaStore.Images.Media.GetBitmap(this.Activity.ContentResolver, uri);
                if (bitmapFromAvatarUrl != null)
                {
                    drawableFromAvatarUrl = new global::Android.Graphics.Drawables.BitmapDrawable(bitmapFromAvatarUrl);
                }
            }
            // Each stage checks for null separately, so a missing bitmap or a null result from
            // Blur or Crop drops through to the colour fallback below.
            if (drawableFromAvatarUrl != null)
            {
                drawableFromAvatarUrl = drawableFromAvatarUrl.Blur(true, 5f);
            }
            if (drawableFromAvatarUrl != null)
            {
                // A template width of 0 is not positive, so Crop keeps the whole blurred image.
                drawableFromAvatarUrl = drawableFromAvatarUrl.Crop(0, 180);
            }
            if (drawableFromAvatarUrl != null)
            {
                // These gravity flags make the drawable stretch to fill the holder both ways
                // rather than tile or sit at its natural size.
                drawableFromAvatarUrl.Gravity = global::Android.Views.GravityFlags.FillHorizontal | global::Android.Views.GravityFlags.FillVertical | global::Android.Views.GravityFlags.CenterHorizontal | global::Android.Views.GravityFlags.Center;
                backgroundImageHolder.SetBackgroundDrawable(drawableFromAvatarUrl);
            }
            else
            {
                // This fallback is used when there is no avatar URL, when no bitmap could be
                // loaded, or when the blur or crop gave nothing.
                backgroundImageHolder.SetBackgroundColor(this.Resources.GetColor(Resource.Color.contact_detail_header_background));
            }

            // IsSavvyUser is a nullable bool, so comparing with true treats null the same as
            // false.
            if (_contact.IsSavvyUser == true)
            {
                view.ShowSubView(Resource.Id.contactIsOrIsntSavvyUser, true);
            }

            return view;
        }
    }
}
