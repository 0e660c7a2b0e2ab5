// Replacement for the java.lang and java.io classes of IKVM's Java class library that
// 003_comtellavex calls, with Java's text forms.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace java.lang
{
    /// <summary>Java's root class: toString, equals and hashCode are the .NET ToString, Equals and GetHashCode.</summary>
    public class Object
    {
        public virtual string toString() => GetType().FullName + "@" + base.GetHashCode().ToString("x");

        public virtual bool equals(object obj) => ReferenceEquals(this, obj);

        public virtual int hashCode() => base.GetHashCode();

        public override string ToString() => toString();

        public override bool Equals(object obj) => equals(obj);

        public override int GetHashCode() => hashCode();

        /// <summary>Java's String.valueOf(Object): "null" for null, else the object's Java text.</summary>
        internal static string valueOf(object obj) => obj switch
        {
            null => "null",
            string s => s,
            bool b => b ? "true" : "false",
            _ => obj.ToString()
        };
    }

    /// <summary>The static helpers IKVM gives System.String for java.lang.String's methods.</summary>
    public static class String
    {
        private static readonly Regex Specifier = new("%s");

        /// <summary>Java's String.format for the %s specifier; a null argument prints as "null".</summary>
        public static string format(string format, params object[] args)
        {
            var next = 0;
            // Only %s is replaced, each with the next argument. Other specifiers such as %d, and
            // %% escapes, stay as written, unlike Java's String.format, which formats them. Too
            // few arguments throw IndexOutOfRangeException here, not Java's
            // MissingFormatArgumentException.
            return Specifier.Replace(format, _ => Object.valueOf(args[next++]));
        }

        public static bool instancehelper_equals(string @this, object obj)
        {
            if (@this == null) throw new NullReferenceException();
            return obj is string s && string.Equals(@this, s, StringComparison.Ordinal);
        }
    }

    public class StringBuilder : Object
    {
        private readonly System.Text.StringBuilder buffer = new();

        public virtual StringBuilder append(string str)
        {
            buffer.Append(str ?? "null");
            return this;
        }

        public virtual StringBuilder append(char c)
        {
            buffer.Append(c);
            return this;
        }

        public virtual StringBuilder append(int i)
        {
            buffer.Append(i.ToString(CultureInfo.InvariantCulture));
            return this;
        }

        public virtual StringBuilder append(long l)
        {
            buffer.Append(l.ToString(CultureInfo.InvariantCulture));
            return this;
        }

        public virtual StringBuilder append(object obj)
        {
            buffer.Append(valueOf(obj));
            return this;
        }

        public override string toString() => buffer.ToString();
    }

    /// <summary>
    /// There is no equals or hashCode override, so two Integers with the same value are unequal
    /// here, whereas Java's Integer compares values. valueOf also always allocates instead of
    /// caching small values as Java does.
    /// </summary>
    public sealed class Integer(int value) : Object
    {
        public static Integer valueOf(int i) => new(i);

        public int intValue() => value;

        public override string toString() => value.ToString(CultureInfo.InvariantCulture);
    }

    public sealed class Long(long value) : Object
    {
        public static Long valueOf(long l) => new(l);

        public override string toString() => value.ToString(CultureInfo.InvariantCulture);
    }

    public sealed class Double(double value) : Object
    {
        public static Double valueOf(double d) => new(d);

        /// <summary>Java's Double.toString: "1.0", "0.25", "1.0E-4", "1.2345678E7", "NaN", "Infinity".</summary>
        public override string toString()
        {
            if (double.IsNaN(value)) return "NaN";
            if (double.IsInfinity(value)) return value > 0 ? "Infinity" : "-Infinity";
            if (value == 0) return 1 / value < 0 ? "-0.0" : "0.0";
            var sign = value < 0 ? "-" : "";
            var abs = Math.Abs(value);
            // Shortest round-trip digits and the position of the decimal point among them.
            var r = abs.ToString("R", CultureInfo.InvariantCulture);
            var e = r.IndexOf('E');
            var mantissa = e >= 0 ? r.Substring(0, e) : r;
            var exponent = e >= 0 ? int.Parse(r.Substring(e + 1), CultureInfo.InvariantCulture) : 0;
            var dot = mantissa.IndexOf('.');
            var whole = dot >= 0 ? mantissa.Substring(0, dot) : mantissa;
            var all = whole + (dot >= 0 ? mantissa.Substring(dot + 1) : "");
            var zeros = all.Length - all.TrimStart('0').Length;
            var digits = all.Substring(zeros).TrimEnd('0');
            var point = whole.Length - zeros + exponent;
            if (abs >= 1e-3 && abs < 1e7)
            {
                if (point <= 0) return sign + "0." + new string('0', -point) + digits;
                if (point >= digits.Length) return sign + digits + new string('0', point - digits.Length) + ".0";
                return sign + digits.Substring(0, point) + "." + digits.Substring(point);
            }
            var rest = digits.Length > 1 ? digits.Substring(1) : "0";
            return sign + digits[0] + "." + rest + "E" + (point - 1).ToString(CultureInfo.InvariantCulture);
        }
    }

    public class RuntimeException(string message) : Exception(message);

    public class IllegalArgumentException(string message) : RuntimeException(message);

    public interface AutoCloseable : IDisposable
    {
        void close();
    }
}

namespace java.io
{
    public interface Closeable : java.lang.AutoCloseable
    {
    }
}
