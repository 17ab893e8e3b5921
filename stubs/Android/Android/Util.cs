// Stand-in for Android.Util: the fixed screen's metrics and dimension conversion.
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 3f;
        public float ScaledDensity { get; set; } = 3f;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public int DensityDpi => (int)(Density * 160);
    }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            // Mm returns the value unscaled, unlike Android, which converts millimetres; Pt and In
            // use DensityDpi, not xdpi.
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * metrics.DensityDpi / 72f;
                case ComplexUnitType.In: return value * metrics.DensityDpi;
                default: return value;
            }
        }
    }

    /// <summary>The attributes of one layout element, as the inflater read them.</summary>
    public interface IAttributeSet
    {
        string GetAttributeValue(string ns, string name);
    }
}
