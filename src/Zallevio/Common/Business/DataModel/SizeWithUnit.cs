/*
 * Holds a size as a double with a SizeUnit, and converts it to and from text made of the value, a
 * space and the unit name. Equality rounds both values to two decimals before comparing them and
 * the units. The arithmetic and comparison operators accept only operands with the same unit and
 * never convert between units.
 */
using System;

namespace Zallevio.Common.Business.DataModel
{
    /// <summary>
    /// class to store capacity(size) and unit(MB,GB,TB...etc). inclued some cover of basic equal and arithmetic operate
    /// </summary>
    [Serializable]
    public class SizeWithUnit
    {
        public const char SplitChar = ' ';

        public SizeWithUnit(double aValue,SizeUnit aUnit)
        {
            Value = aValue;
            Unit = aUnit;
        }

        /// <summary>
        /// Expects the ToString layout, so "1.5 G" gives Value 1.5 and Unit G; double.Parse follows
        /// the current culture, Enum.Parse is case-sensitive, and text without a space throws
        /// because values[1] does not exist.
        /// </summary>
        public SizeWithUnit(string aSizeString)
        {
            string[] values = aSizeString.Split(SplitChar);
            Value = double.Parse(values[0]);
            Unit = (SizeUnit)Enum.Parse(typeof(SizeUnit), values[1]);
        }
        public double Value { get; set; }
        /// <summary>
        /// 格式化显示 Value，保留两位小数
        /// </summary>
        public double FormatedValue
        {
            get
            {
                return Math.Round(Value,2);
            }
        }

        public SizeUnit Unit { get; set; }
        /// <summary>
        /// 打印现在拥有的全部属性
        /// </summary>
        /// <example>在需要打印留存的文件大小时，除了需要大小外还需要该大小对应的单位
        /// <code>
        /// SizeWithUnit s=new SizeWithUnit(2,SizeUnit.B);
        /// string text = s.ToString();
        /// </code>
        /// </example>
        public override string ToString()
        {
            // The value is rounded first, so 2.456 B prints as "2.46 B", and parsing that text
            // back gives 2.46.
            return string.Format("{0}{1}{2}",FormatedValue,SplitChar,Unit);
        }

        public override int GetHashCode()
        {
            // A constant hash agrees with the rounded Equals: 1.004 and 1.0 in the same unit are
            // equal, but hashing Value directly would give them different hashes.
            return 0;
        }

        public override bool Equals(object obj)
        {
            SizeWithUnit size = obj as SizeWithUnit;
            if(size == null)
            {
                return false;
            }
            if (Math.Round(Value,2) ==Math.Round(size.Value,2))
            {   
                return Unit==size.Unit ;
            }
            return false;
        }

        /// <summary>
        /// Each operator checks the units first and throws ArgumentException on a mismatch, so 1 G
        /// plus 512 M throws instead of converting.
        /// </summary>
        public static SizeWithUnit operator +(SizeWithUnit size1, SizeWithUnit size2)
        {
            if (size1.Unit != size2.Unit)
            {
                throw new ArgumentException("s1 and s2's unit must same!");
            }
            return new SizeWithUnit(size1.Value + size2.Value, size2.Unit);
        }
        public static SizeWithUnit operator -(SizeWithUnit size1, SizeWithUnit size2)
        {
            if (size1.Unit != size2.Unit)
            {
                throw new ArgumentException("s1 and s2's unit must same!");
            }
            return new SizeWithUnit(size1.Value - size2.Value, size2.Unit);
        }
        public static bool operator <(SizeWithUnit size1, SizeWithUnit size2)
        {
            if (size1.Unit != size2.Unit)
            {
                throw new ArgumentException("s1 and s2's unit must same!");
            }
            return size1.Value < size2.Value;
        }
        public static bool operator >(SizeWithUnit size1, SizeWithUnit size2)
        {
            if (size1.Unit != size2.Unit)
            {
                throw new ArgumentException("s1 and s2's unit must same!");
            }
            return size1.Value > size2.Value;
        }
    }
}
