// Stand-in for the Java layer that Xamarin.Android exposes (Java.Lang, Java.Util): plain .NET
// objects with the members the app calls.
using System;
using System.Linq;
using System.Reflection;

namespace Java.Lang
{
    /// <summary>Base of every platform object. Boxes a .NET value when made from a string or number.</summary>
    public class Object : IDisposable, global::Android.Runtime.IJavaObject
    {
        readonly object _value;

        public Object() { }
        /// <summary>
        /// Both arguments are ignored here, unlike Xamarin.Android, whose constructor wraps the
        /// given JNI handle.
        /// </summary>
        public Object(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) { }
        protected Object(object value) { _value = value; }

        /// <summary>
        /// Always zero in this stub, unlike Xamarin.Android, where it is the JNI reference to the
        /// Java peer.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;
        public Class Class => new Class(GetType(), this);
        public object Value => _value;

        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }

        public override string ToString() => _value != null ? _value.ToString() : base.ToString();
        public override bool Equals(object obj)
        {
            if (_value == null) return ReferenceEquals(this, obj);
            var other = obj is Object o ? o._value : obj;
            return _value.Equals(other) || (other != null && _value.ToString() == other.ToString());
        }
        public override int GetHashCode() => _value != null ? _value.GetHashCode() : base.GetHashCode();

        public static implicit operator Object(string value) => value == null ? null : new String(value);
        /// <summary>
        /// int, long, bool and double become plain boxed Objects here, whereas Xamarin.Android
        /// makes Java.Lang.Integer, Long, Boolean and Double.
        /// </summary>
        public static implicit operator Object(int value) => new Object(value);
        public static implicit operator Object(long value) => new Object(value);
        public static implicit operator Object(bool value) => new Object(value);
        public static implicit operator Object(double value) => new Object(value);
        public static explicit operator int(Object value) => Convert.ToInt32(value._value);
        public static explicit operator long(Object value) => Convert.ToInt64(value._value);
        public static explicit operator bool(Object value) => Convert.ToBoolean(value._value);
        public static explicit operator string(Object value) => value?.ToString();
    }

    public sealed class String : Object
    {
        public String(string value) : base(value) { }
    }

    /// <summary>A boxed long, convertible as Xamarin.Android's Java.Lang.Long is (Convert.ToInt32 and the like).</summary>
    public sealed class Long : Object, IConvertible
    {
        public Long(long value) : base(value) { }
        long V => (long)Value;
        public TypeCode GetTypeCode() => TypeCode.Int64;
        public bool ToBoolean(IFormatProvider provider) => V != 0;
        public byte ToByte(IFormatProvider provider) => Convert.ToByte(V);
        public char ToChar(IFormatProvider provider) => Convert.ToChar(V);
        public DateTime ToDateTime(IFormatProvider provider) => throw new InvalidCastException();
        public decimal ToDecimal(IFormatProvider provider) => V;
        public double ToDouble(IFormatProvider provider) => V;
        public short ToInt16(IFormatProvider provider) => Convert.ToInt16(V);
        public int ToInt32(IFormatProvider provider) => Convert.ToInt32(V);
        public long ToInt64(IFormatProvider provider) => V;
        public sbyte ToSByte(IFormatProvider provider) => Convert.ToSByte(V);
        public float ToSingle(IFormatProvider provider) => V;
        public string ToString(IFormatProvider provider) => V.ToString(provider);
        public object ToType(Type conversionType, IFormatProvider provider) => Convert.ChangeType(V, conversionType, provider);
        public ushort ToUInt16(IFormatProvider provider) => Convert.ToUInt16(V);
        public uint ToUInt32(IFormatProvider provider) => Convert.ToUInt32(V);
        public ulong ToUInt64(IFormatProvider provider) => Convert.ToUInt64(V);
    }

    public sealed class Boolean : Object
    {
        public Boolean(bool value) : base(value) { }
        public static Class Type => new Class(typeof(bool), null);
    }

    public class Class : Object
    {
        readonly Type _type;
        readonly object _instance;
        public Class(Type type, object instance) { _type = type; _instance = instance; }
        public string SimpleName => _type.Name;
        public string Name => _type.FullName;

        /// <summary>Finds the .NET method that bears the Java method's name (setFoo is SetFoo).</summary>
        public Reflect.Method GetDeclaredMethod(string name, params Class[] parameterTypes)
        {
            // Matches the name ignoring case, checks only the parameter count and also finds
            // inherited public methods, unlike Java, which needs the exact name and parameter
            // types of a method the class itself declares.
            var method = _type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == parameterTypes.Length);
            if (method == null)
                throw new NoSuchMethodException(name);
            return new Reflect.Method(method);
        }
    }

    public class Exception : System.Exception
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class NoSuchMethodException : Exception
    {
        public NoSuchMethodException(string message) : base(message) { }
    }

    public class Thread : Object
    {
        readonly System.Threading.Thread _thread;
        public Thread(Action run) { _thread = new System.Threading.Thread(() => run()) { IsBackground = true }; }
        public void Start() => _thread.Start();
    }
}

namespace Java.Lang.Reflect
{
    public class AccessibleObject : Java.Lang.Object
    {
        public bool Accessible { get; set; }
        public static void SetAccessible(AccessibleObject[] array, bool flag)
        {
            foreach (var item in array) item.Accessible = flag;
        }
    }

    public class Method : AccessibleObject
    {
        readonly MethodInfo _method;
        public Method(MethodInfo method) { _method = method; }
        /// <summary>
        /// Accessible is never checked here, unlike Java, which refuses inaccessible members unless
        /// setAccessible(true) was called.
        /// </summary>
        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args)
        {
            var parameters = _method.GetParameters();
            var values = args.Select((a, i) => a?.Value != null ? Convert.ChangeType(a.Value, parameters[i].ParameterType) : (object)a).ToArray();
            var result = _method.Invoke(receiver, values);
            return result as Java.Lang.Object;
        }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public Locale(string language, string country) { Language = language; Country = country; }
        public string Language { get; }
        public string Country { get; }
        /// <summary>The phone's locale; the host sets it from its settings.</summary>
        public static Locale Default { get; set; } = new Locale("en", "US");
    }
}
