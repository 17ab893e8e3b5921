using GenesisAndroid;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Provider;
using Android.Widget;
using Android.Util;
using Android.Views;
using System;
using Uri = Android.Net.Uri;

namespace Savvy.Android
{
    /// <summary>
    /// ImageView drawn as a rounded shape, showing a contact photo or white initials on grey when
    /// no photo is found.
    /// </summary>
    public class AvatarView : ImageView
    {
        public AvatarView(Context context, float radius = -1.0f) : base(context) 
        {
            _radius = radius;
			Initialize();
		}
		
		public AvatarView(Context context, IAttributeSet attrs) : base(context, attrs) 
        {
			Initialize();
		}
		
		public AvatarView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) 
        {
			Initialize();
		}
		
        public void SetData(string initials, string thumbUri = null)
        {
            // An empty string is treated as no photo, so initials are used.
            thumbUri = !string.IsNullOrEmpty(thumbUri) ? thumbUri : null;

            if (thumbUri != null && SetImageURI(Uri.Parse(thumbUri)))
            {
                // Initials are cleared when a photo loads, because OnDraw draws initials instead
                // of the image whenever they are set.
                _initials = null;
            }
            else
            {
                _initials = initials;
            }

            Invalidate();
        }

        public void SetData(C3Contact contact)
        {
            if (contact == null)
                UseDefaultAvatar();
            else
            {
                if (!string.IsNullOrEmpty(contact.AvatarUrl) && SetImageURI(Uri.Parse(contact.AvatarUrl)))
                {
                    _initials = null;
                }
                else
                {
                    _initials = contact.GetInitial();
                }

                Invalidate();
            }
        }

        public void UseDefaultAvatar()
        {
            _initials = null;
            // A radius of exactly zero selects a different default image than any other radius.
            SetImageResource(_radius != 0 ? Resource.Drawable.default_avatar_img : Resource.Drawable.unknown_profile);
            Invalidate();
        }

        /// <summary>
        /// Renders the view to a Bitmap, so we can composite it onto a canvas
        /// 
        /// Basically, Android is pain in the ass. There is no API for composing views
        /// so we need to manually measure, layout, draw and provide the entry point to the
        /// drawing cache.
        /// </summary>
        /// <returns>The bitmap.</returns>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        /// <param name="radius">Max radius / corner radius.  If the default negative value is used then it will split the difference on width/height.  Otherwise, it will use the provided value</param>
        public Bitmap Render(int width, int height, float radius = -1.0f)
        {
            // The render radius is used only when none was set before; GenerateMaskPath derives one
            // from the size for each mask without keeping it.
            if (_radius < 0.0f && radius >= 0.0f)
                _radius = radius; 

            var bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            var canvas = new Canvas(bitmap);

            // Laying out at the target size triggers OnSizeChanged, which builds the mask before
            // drawing.
            Layout(0,0,width,height);
            Draw(canvas);

            return bitmap;
        }

        private void Initialize()
        {
            // Must set render mode so the view draws offscreen
            SetLayerType(LayerType.Hardware, null);

            // Clear mode erases the pixels under the mask path, leaving only the rounded area
            // visible.
            _maskPaint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.Clear));
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            if (w != oldw || h != oldh)
            {
                GenerateMaskPath(w, h);
            }
        }

        protected override void OnDraw(Canvas canvas)
        {
            /*
             * See http://stackoverflow.com/questions/10974029/imageview-clip-mask-perfomance-problem
             */

            if (canvas.IsOpaque)
                canvas.SaveLayerAlpha(0, 0, canvas.Width, canvas.Height, 255, SaveFlags.HasAlphaLayer);

            if (_initials == null)
            {
                base.OnDraw(canvas);
            }
            else
            {
                canvas.DrawRect( new RectF(0,0,canvas.Width, canvas.Height), new Paint { Color = new Color(216,216,216)});
                // Initials are 55% of the height and shifted down by a fifth of it to centre the
                // glyphs; for a 100 px view the text is 55 px with the baseline at 72.
                var fontSize = 0.55f * canvas.Height;
                canvas.DrawText(_initials, canvas.Width / 2f, (canvas.Height / 2f) + (fontSize / 2.5f), new Paint { TextSize = fontSize, TextAlign = Paint.Align.Center, Color = Color.White });
            }

            if (_maskPath != null)
            {
                canvas.DrawPath(_maskPath, _maskPaint);
            }
        }

        private void GenerateMaskPath(int w, int h)
        {
            // A negative radius becomes half the shorter side, which turns the rounded rectangle
            // into a circle or pill; 80×60 gives 30.
            var radius = _radius < 0 ? Math.Min (w, h) / 2.0f : _radius;
            
            _maskPath = new Path();
            _maskPath.AddRoundRect(new RectF(0, 0, w, h), radius, radius, Path.Direction.Cw);
            // Inverse fill makes the path cover everything outside the rounded rectangle, so the
            // clear paint erases the corners.
            _maskPath.SetFillType(Path.FillType.InverseWinding);
        }

        private bool SetImageURI(Uri uri)
        {
            // HACK: Spin through the icon URI's to see what providers have it in their contacts table.  Ugh.

            try
            {
                var workingUri = uri;

                // A URI ending in "photo" is reduced to its contact URI, because the contact photo
                // stream is opened from the contact URI.
                if (workingUri.LastPathSegment == "photo")
                    workingUri = Uri.Parse(workingUri.Scheme + ":" + workingUri.SchemeSpecificPart.Replace("/photo", string.Empty));

                var stream = ContactsContract.Contacts.OpenContactPhotoInputStream(Context.ContentResolver, workingUri);

                if (stream != null)
                {
                    stream.Dispose();
                    base.SetImageURI(uri);
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // Just show the image
                base.SetImageURI(uri);
                // Any failure while probing still shows the URI and counts as loaded, so initials
                // are not drawn.
                return true;
            }
        }

        private float _radius = -1.0f;
        private Path _maskPath;
        private Paint _maskPaint = new Paint(PaintFlags.AntiAlias);
        private string _initials;
    }
}
