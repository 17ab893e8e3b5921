using System;
using Android.Graphics;
using Android.Views;

namespace Savvy.Android
{
	/// <summary>
	/// Frosted backdrops: a blurred copy of a bitmap, and a copy cut to the shape of a view.
	/// </summary>
	public static class BitmapExtension
	{
		private const int ThumbnailWidth = 64;

		/// <summary>
		/// A blurred copy (a box blur, run three times when applyStackBlur, which comes close to a
		/// gaussian one); a small copy is blurred first when the bitmap is wider than a thumbnail.
		/// Null when there is nothing to blur.
		/// </summary>
		public static Bitmap Blur(this Bitmap bitmap, bool applyStackBlur = false, float radius = 25f)
		{
			if (bitmap == null || bitmap.Width == 0 || bitmap.Height == 0) {
				return null;
			}
			var source = bitmap.Width > ThumbnailWidth
				? Bitmap.CreateScaledBitmap (bitmap, ThumbnailWidth, Math.Max (1, bitmap.Height * ThumbnailWidth / bitmap.Width), true)
				: Bitmap.CreateBitmap (bitmap, 0, 0, bitmap.Width, bitmap.Height);
			int r = Math.Max (1, (int)(radius * source.Width / bitmap.Width));
			for (int pass = applyStackBlur ? 3 : 1; pass > 0; pass--) {
				BoxBlur (source, r);
			}
			return source;
		}

		private static void BoxBlur(Bitmap bitmap, int radius)
		{
			int w = bitmap.Width, h = bitmap.Height;
			var pixels = new int[w * h];
			bitmap.GetPixels (pixels, 0, w, 0, 0, w, h);
			var result = new int[w * h];
			for (int y = 0; y < h; y++) {
				for (int x = 0; x < w; x++) {
					long a = 0, red = 0, g = 0, b = 0, n = 0;
					for (int yy = Math.Max (0, y - radius); yy <= Math.Min (h - 1, y + radius); yy++) {
						for (int xx = Math.Max (0, x - radius); xx <= Math.Min (w - 1, x + radius); xx++) {
							int p = pixels [yy * w + xx];
							a += (p >> 24) & 0xff; red += (p >> 16) & 0xff; g += (p >> 8) & 0xff; b += p & 0xff; n++;
						}
					}
					result [y * w + x] = (int)((a / n) << 24 | (red / n) << 16 | (g / n) << 8 | (b / n));
				}
			}
			bitmap.SetPixels (result, 0, w, 0, 0, w, h);
		}

		/// <summary>
		/// The middle of the bitmap in the view's proportions.
		/// </summary>
		public static Bitmap Crop(this Bitmap bitmap, View template)
		{
			return bitmap.Crop (template.Width, template.Height);
		}

		/// <summary>
		/// The middle of the bitmap in the proportions of templateWidth by templateHeight; the
		/// whole bitmap when either is not positive.
		/// </summary>
		public static Bitmap Crop(this Bitmap bitmap, int templateWidth, int templateHeight)
		{
			if (templateWidth <= 0 || templateHeight <= 0) {
				return bitmap;
			}
			int width = bitmap.Width, height = bitmap.Width * templateHeight / templateWidth;
			if (height > bitmap.Height) {
				height = bitmap.Height;
				width = bitmap.Height * templateWidth / templateHeight;
			}
			return Bitmap.CreateBitmap (bitmap, (bitmap.Width - width) / 2, (bitmap.Height - height) / 2, Math.Max (1, width), Math.Max (1, height));
		}
	}
}
