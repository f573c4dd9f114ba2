/*
 * Wraps one raw value string from the file; the numeric constructors and parsers use the invariant
 * culture, so decimals use '.' whatever the system locale.
 */
using System.Globalization;

namespace FBX
{
    public class StringNode
    {
        private readonly string _attr;

        /// <summary>
        /// Leaves the value null, so ToString returns null and the parsers throw.
        /// </summary>
        public StringNode() { }
        public StringNode(string s)
        {
            _attr = s;
        }
        public StringNode(double d)
        {
            _attr = d.ToString(CultureInfo.InvariantCulture);
        }
        public StringNode(int i)
        {
            _attr = i.ToString(CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return _attr;
        }

        public double ToDouble()
        {
            return double.Parse(_attr, CultureInfo.InvariantCulture);
        }

        public float ToFloat()
        {
            return (float)double.Parse(_attr, CultureInfo.InvariantCulture);
        }

        public int ToInt()
        {
            return int.Parse(_attr, CultureInfo.InvariantCulture);
        }

        public int ToIntZGwiazdka()
        {
            // Drops the first character before parsing, so "*8" gives 8.
            return int.Parse(_attr.Remove(0, 1), CultureInfo.InvariantCulture);
        }
    }
}
