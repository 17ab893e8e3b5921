// Stand-in for Android.Graphics: bitmaps keep their pixels; drawing on a canvas is a renderer's
// work and is not done here (a plain stand-in that lets the app's code run).
using System;
using System.IO;

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        public enum Config { Alpha8, Rgb565, Argb4444, Argb8888 }

        readonly int[] _pixels;
        public Bitmap(int width, int height) { Width = width; Height = height; _pixels = new int[width * height]; }
        public int Width { get; }
        public int Height { get; }

        /// <summary>
        /// The config is ignored: every bitmap here holds 32-bit ARGB ints.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height)
        {
            var result = new Bitmap(width, height);
            for (int row = 0; row < height; row++)
                Array.Copy(source._pixels, (y + row) * source.Width + x, result._pixels, row * width, width);
            return result;
        }
        public static Bitmap CreateScaledBitmap(Bitmap source, int width, int height, bool filter)
        {
            // The filter flag is ignored and a size below 1 becomes 1, where Android throws;
            // pixels are sampled nearest-neighbour, so scaling 4 wide to 2 reads source columns 0
            // and 2.
            var result = new Bitmap(Math.Max(1, width), Math.Max(1, height));
            for (int row = 0; row < result.Height; row++)
                for (int col = 0; col < result.Width; col++)
                    result._pixels[row * result.Width + col] = source._pixels[(row * source.Height / result.Height) * source.Width + col * source.Width / result.Width];
            return result;
        }

        public void GetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            for (int row = 0; row < height; row++)
                Array.Copy(_pixels, (y + row) * Width + x, pixels, offset + row * stride, width);
        }
        public void SetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            for (int row = 0; row < height; row++)
                Array.Copy(pixels, offset + row * stride, _pixels, (y + row) * Width + x, width);
        }
    }

    public static class BitmapFactory
    {
        /// <summary>Reads a PNG's size; its pixels are left blank (the app's images are blank placeholders).</summary>
        public static Bitmap DecodeStream(Stream stream)
        {
            var header = new byte[24];
            // Only PNG headers are recognised: JPEG, GIF or WebP streams, which Android decodes,
            // give null here.
            if (stream == null || stream.Read(header, 0, 24) < 24 || header[1] != 'P' || header[2] != 'N' || header[3] != 'G') return null;
            int width = (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19];
            int height = (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23];
            return new Bitmap(width, height);
        }

        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
        {
            var path = res.Table?.DrawablePath(id);
            if (path == null) return null;
            using (var stream = File.OpenRead(path)) return DecodeStream(stream);
        }
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas() { }
        public Canvas(Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
        public int Width => Bitmap?.Width ?? 0;
        public int Height => Bitmap?.Height ?? 0;
        public bool IsOpaque => false;
        /// <summary>
        /// A fixed 1 comes back however many saves came before, unlike Android, which returns the
        /// save count before the call.
        /// </summary>
        public int SaveLayerAlpha(float left, float top, float right, float bottom, int alpha, SaveFlags flags) => 1;
        public void DrawRect(RectF rect, Paint paint) { }
        public void DrawText(string text, float x, float y, Paint paint) { }
        public void DrawPath(Path path, Paint paint) { }
    }

    [Flags]
    public enum SaveFlags { Matrix = 1, Clip = 2, HasAlphaLayer = 4, All = 31 }

    [Flags]
    public enum PaintFlags { AntiAlias = 1, FilterBitmap = 2 }

    public class Paint : Java.Lang.Object
    {
        public enum Align { Left, Center, Right }
        public Paint() { }
        public Paint(PaintFlags flags) { Flags = flags; }
        public PaintFlags Flags { get; set; }
        public Color Color { get; set; }
        public float TextSize { get; set; }
        public Align TextAlign { get; set; }
        public Xfermode Xfermode { get; private set; }
        public Xfermode SetXfermode(Xfermode mode) => Xfermode = mode;
    }

    public class RectF : Java.Lang.Object
    {
        public RectF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public float Left { get; }
        public float Top { get; }
        public float Right { get; }
        public float Bottom { get; }
    }

    public class Path : Java.Lang.Object
    {
        public enum Direction { Cw, Ccw }
        public enum FillType { Winding, EvenOdd, InverseWinding, InverseEvenOdd }
        public FillType Fill { get; private set; }
        public void AddRoundRect(RectF rect, float rx, float ry, Direction dir) { }
        public void SetFillType(FillType type) => Fill = type;
    }

    public class Xfermode : Java.Lang.Object { }

    public class PorterDuffXfermode : Xfermode
    {
        public PorterDuffXfermode(PorterDuff.Mode mode) { Mode = mode; }
        public PorterDuff.Mode Mode { get; }
    }

    public static class PorterDuff
    {
        public enum Mode { Clear, Src, Dst, SrcOver, DstOver, SrcIn, DstIn, SrcOut, DstOut }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public int Alpha { get; private set; } = 255;
        public virtual void SetAlpha(int alpha) => Alpha = alpha;
        /// <summary>The resource the drawable came from, shown on the host's screen.</summary>
        public string ResourceName { get; set; }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
        public BitmapDrawable(Stream stream) { Bitmap = BitmapFactory.DecodeStream(stream); }
        public BitmapDrawable(Android.Content.Res.Resources res, string filepath)
        {
            ResourceName = filepath;
            // Android's constructor decodes filepath as a file path; this stub looks for filepath
            // plus .png under the app's Resources folder and leaves Bitmap null if that file is
            // absent.
            var path = System.IO.Path.Combine(AndroidHost.Phone.Current.AppDir, "Resources", filepath + ".png");
            if (File.Exists(path)) using (var stream = File.OpenRead(path)) Bitmap = BitmapFactory.DecodeStream(stream);
        }
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap) { Bitmap = bitmap; }

        public Bitmap Bitmap { get; }
        public Android.Views.GravityFlags Gravity { get; set; }
        public bool MipMap { get; private set; }
        public void SetMipMap(bool mipMap) => MipMap = mipMap;
    }
}
