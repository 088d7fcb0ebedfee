/*
 * Rescales a size between units that are 1024 apart, stepping one unit at a time through the
 * SizeUnit order. ConvertTo multiplies when the target is the same or a smaller unit and divides
 * otherwise, and SizeUnit.NULL as the target means stop at the first unit up where the magnitude
 * falls below 1024.
 */
namespace Licensing
{
    using System;

    using Zallevio.Common.Business;
    using Zallevio.Common.Business.DataModel;

    public static class SizeConverter
    {
        private static readonly double UnitsConversionValue = 1024.0d;

        public static SizeWithUnit ConvertTo(this SizeWithUnit sizeWithUnit, SizeUnit newUnit = SizeUnit.NULL)
        {
            if ((sizeWithUnit.Unit >= newUnit) && (newUnit != SizeUnit.NULL))
            {
                return ConvertWithMultiplication(sizeWithUnit, newUnit);
            } 
            else 
            {
                return ConvertWithDivision(sizeWithUnit, newUnit);
            }
        }

        private static SizeWithUnit ConvertWithDivision(SizeWithUnit sizeWithUnit, SizeUnit unit)
        {
            SizeWithUnit result = new SizeWithUnit(sizeWithUnit.Value, sizeWithUnit.Unit);

            while (result.Unit <= SizeUnit.TB)
            {
                // With no target, 2048 in one unit becomes 2 in the next unit up and stops there
                // because 2 is under 1024; the loop also ends once the unit passes TB.
                if ((result.Unit == unit) || (Math.Abs(result.Value) < SizeConverter.UnitsConversionValue && unit == SizeUnit.NULL))
                {
                    break;
                }

                result.Value = result.Value / SizeConverter.UnitsConversionValue;
                result.Unit = ++result.Unit;
            }

            return result;
        }

        private static SizeWithUnit ConvertWithMultiplication(SizeWithUnit sizeWithUnit, SizeUnit unit)
        {
            SizeWithUnit result = new SizeWithUnit(sizeWithUnit.Value, sizeWithUnit.Unit);

            while (result.Unit > unit)
            {
                result.Value = result.Value * SizeConverter.UnitsConversionValue;
                result.Unit = --result.Unit;
            }

            return result;
        }
    }
}
