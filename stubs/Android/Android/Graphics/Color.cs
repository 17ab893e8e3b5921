// Stand-in for Android.Graphics.Color: an ARGB value.
namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b) : this(r, g, b, 255) { }
        public Color(int r, int g, int b, int a) { ToArgb = (a << 24) | (r << 16) | (g << 8) | b; }
        public Color(int argb) { ToArgb = argb; }

        public int ToArgb { get; }
        public byte A => (byte)(ToArgb >> 24);
        public byte R => (byte)(ToArgb >> 16);
        public byte G => (byte)(ToArgb >> 8);
        public byte B => (byte)ToArgb;

        public static Color White => new Color(255, 255, 255);

        public static Color ParseColor(string text)
        {
            var hex = text.TrimStart('#');
            // Android's parseColor rejects three-digit hex and accepts color names; this stub does
            // the reverse.
            if (hex.Length == 3) hex = string.Concat(hex[0], hex[0], hex[1], hex[1], hex[2], hex[2]);
            if (hex.Length == 6) hex = "FF" + hex;
            return new Color(unchecked((int)System.Convert.ToUInt32(hex, 16)));
        }

        public override string ToString() => "#" + ((uint)ToArgb).ToString("X8");
    }
}
