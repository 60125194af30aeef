/*
 * A number with a double mantissa in [1, 10) and a long power of ten, so that gas and survivor
 * amounts can grow past the range of a double. Doubles, longs and ints convert to it implicitly,
 * and it is written to JSON and save files as text such as "1.5e300".
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace VellaDor.Big
{
    /// <summary>
    /// Holds mantissa × 10^exponent; after Normalize a nonzero finite mantissa has absolute value
    /// in [1, 10): 12345 becomes 1.2345 with exponent 4.
    /// </summary>
    [JsonConverter(typeof(BigDoubleJsonConverter))]
    public struct BigDouble : IComparable<BigDouble>, IEquatable<BigDouble>
    {
        /// <summary>
        /// Public fields; assigning them directly bypasses Normalize, so the [1, 10) range is no
        /// longer kept.
        /// </summary>
        public double mantissa;
        public long exponent;

        public BigDouble(double value)
        {
            mantissa = value;
            exponent = 0;
            Normalize();
        }

        public BigDouble(double mantissa, long exponent)
        {
            this.mantissa = mantissa;
            this.exponent = exponent;
            Normalize();
        }

        private void Normalize()
        {
            // Zero is stored as mantissa 0 and exponent 0; NaN and infinity are left as they are,
            // exponent unchanged.
            if (mantissa == 0 || double.IsNaN(mantissa) || double.IsInfinity(mantissa))
            {
                if (mantissa == 0)
                {
                    // Also turns -0 into 0, so a zero has no sign.
                    mantissa = 0;
                    exponent = 0;
                }
                return;
            }
            // shift is floor(log10|m|): for 0.05, log10 is about -1.30, shift is -2, giving
            // mantissa 5 and exponent -2.
            int shift = (int)Math.Floor(Math.Log10(Math.Abs(mantissa)));
            mantissa /= Math.Pow(10, shift);
            exponent += shift;
            // Catches a mantissa that floating-point rounding leaves at 10 or just above after the
            // division.
            if (Math.Abs(mantissa) >= 10)
            {
                mantissa /= 10;
                exponent++;
            }
        }

        public double ToDouble()
        {
            // Exponents above 308 give infinity with the mantissa's sign; very negative exponents
            // fall to 0 through Math.Pow.
            return exponent > 308 ? (mantissa > 0 ? double.PositiveInfinity : double.NegativeInfinity) : mantissa * Math.Pow(10, exponent);
        }

        public static implicit operator BigDouble(double value)
        {
            return new BigDouble(value);
        }

        public static explicit operator double(BigDouble value)
        {
            return value.ToDouble();
        }

        public static BigDouble operator -(BigDouble a)
        {
            return new BigDouble(-a.mantissa, a.exponent);
        }

        public static BigDouble operator +(BigDouble a, BigDouble b)
        {
            if (a.mantissa == 0) return b;
            if (b.mantissa == 0) return a;
            // Swapped so a has the larger exponent and b is scaled down to it.
            if (a.exponent < b.exponent)
            {
                BigDouble t = a; a = b; b = t;
            }
            long diff = a.exponent - b.exponent;
            // Beyond 17 powers of ten b is lost in a double's precision, so 1e20 + 1 returns 1e20.
            if (diff > 17)
            {
                return a;
            }
            // 9e3 + 2e2: diff 1, 9 + 0.2 = 9.2, exponent 3; 9e3 + 2e3 gives 11, normalized to
            // 1.1e4.
            return new BigDouble(a.mantissa + b.mantissa / Math.Pow(10, diff), a.exponent);
        }

        public static BigDouble operator -(BigDouble a, BigDouble b)
        {
            return a + (-b);
        }

        public static BigDouble operator *(BigDouble a, BigDouble b)
        {
            // Mantissas multiply and exponents add; a product such as 5 × 4 = 20 is normalized to
            // 2 with the exponent raised by one.
            return new BigDouble(a.mantissa * b.mantissa, a.exponent + b.exponent);
        }

        public static BigDouble operator /(BigDouble a, BigDouble b)
        {
            return new BigDouble(a.mantissa / b.mantissa, a.exponent - b.exponent);
        }

        public static BigDouble Pow(BigDouble value, double power)
        {
            if (value.mantissa == 0)
            {
                // 0 to the power 0 is 1; zero to any other power returns the zero itself.
                return power == 0 ? new BigDouble(1) : value;
            }
            // Works in base-10 logs: (1e4)^0.5 gives log 2, so exponent 2 and mantissa 10^0 = 1,
            // which is 1e2.
            double log = (Math.Log10(Math.Abs(value.mantissa)) + value.exponent) * power;
            long exp = (long)Math.Floor(log);
            return new BigDouble(Math.Pow(10, log - exp), exp);
        }

        public int CompareTo(BigDouble other)
        {
            // With a zero or differing signs the exponents don't matter, so the mantissas alone
            // decide.
            if (mantissa == 0 || other.mantissa == 0 || Math.Sign(mantissa) != Math.Sign(other.mantissa))
            {
                return mantissa.CompareTo(other.mantissa);
            }
            // Same sign: a larger exponent means larger for positives and smaller for negatives,
            // so -1e5 < -1e3 because 1 × -1 = -1.
            int byExponent = exponent.CompareTo(other.exponent) * Math.Sign(mantissa);
            return byExponent != 0 ? byExponent : mantissa.CompareTo(other.mantissa);
        }

        public bool Equals(BigDouble other)
        {
            // Equality is ordering equality, so ==, != and Equals agree with CompareTo.
            return CompareTo(other) == 0;
        }

        public override bool Equals(object obj)
        {
            return obj is BigDouble && Equals((BigDouble)obj);
        }

        public override int GetHashCode()
        {
            return mantissa.GetHashCode() ^ exponent.GetHashCode();
        }

        public static bool operator ==(BigDouble a, BigDouble b) { return a.CompareTo(b) == 0; }
        public static bool operator !=(BigDouble a, BigDouble b) { return a.CompareTo(b) != 0; }
        public static bool operator <(BigDouble a, BigDouble b) { return a.CompareTo(b) < 0; }
        public static bool operator >(BigDouble a, BigDouble b) { return a.CompareTo(b) > 0; }
        public static bool operator <=(BigDouble a, BigDouble b) { return a.CompareTo(b) <= 0; }
        public static bool operator >=(BigDouble a, BigDouble b) { return a.CompareTo(b) >= 0; }

        public override string ToString()
        {
            // Exponents from -4 to 14 are written as a plain double; others as mantissa "e"
            // exponent, e.g. "1.5e300". Parse reads both forms.
            if (exponent < 15 && exponent > -5)
            {
                return ToDouble().ToString("R", CultureInfo.InvariantCulture);
            }
            return mantissa.ToString("R", CultureInfo.InvariantCulture) + "e" + exponent.ToString(CultureInfo.InvariantCulture);
        }

        public static BigDouble Parse(string text)
        {
            // Null or empty text reads as zero.
            if (string.IsNullOrEmpty(text))
            {
                return new BigDouble(0);
            }
            // Split at the first e or E: "2.5e-3" gives mantissa 2.5 and exponent -3, then
            // normalized.
            int e = text.IndexOfAny(new[] { 'e', 'E' });
            if (e < 0)
            {
                return new BigDouble(double.Parse(text, CultureInfo.InvariantCulture));
            }
            return new BigDouble(double.Parse(text.Substring(0, e), CultureInfo.InvariantCulture), long.Parse(text.Substring(e + 1), CultureInfo.InvariantCulture));
        }
    }

    public class BigDoubleJsonConverter : JsonConverter<BigDouble>
    {
        public override void WriteJson(JsonWriter writer, BigDouble value, JsonSerializer serializer)
        {
            writer.WriteValue(value.ToString());
        }

        public override BigDouble ReadJson(JsonReader reader, Type objectType, BigDouble existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // A JSON null reads as zero.
            if (reader.TokenType == JsonToken.Null)
            {
                return new BigDouble(0);
            }
            // The token's value is turned into text first, so both string and number tokens go
            // through Parse.
            return BigDouble.Parse(Convert.ToString(reader.Value, CultureInfo.InvariantCulture));
        }
    }
}
