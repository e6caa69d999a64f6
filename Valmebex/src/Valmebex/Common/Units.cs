/*
 * Converts a length between metres, feet, centimetres, millimetres and inches. A Units object
 * holds a value and its unit, and ConvertTo multiplies or divides that value by a fixed factor
 * chosen by source unit and then by target unit. The two static Convert overloads build a
 * short-lived Units for each value, one for a single double and one that rewrites a float array in
 * place.
 */
using System;

namespace Valmebex.Common
{
    public class Units
    {
        /// <summary>
        /// Each alias takes the number of one of the five units, so Imperial or eFeet converts
        /// exactly as Feet does. ConvertTo therefore only sees these five values.
        /// </summary>
        public enum eUnitsType
        {
            Metres,
            Feet,
            Centimeters,
            Millimeters,
            Inches,
            eMetres = Metres, meter = Metres, Metric = Metres, eLength = Metres, MetreSecond = Metres,
            eFeet = Feet, foot = Feet, Imperial = Feet, ePipeLengthImperial = Feet, FootSecond = Feet,
            eMillimetres = Millimeters, Millimetre = Millimeters, millimeter = Millimeters,
            eInch = Inches, Inch = Inches, inch = Inches
        };

        public enum eUnits
        {
            Metric,
            Imperial,
            Undefined
        };

        public enum eUnitSize
        {
            Large,
            Medium,
            Small
        };

        public Units(eUnitsType type)
        {
            m_Type = type;
        }

        public eUnitsType Type { get { return m_Type; } set { m_Type = value; } }
        public double Value { get { return m_Value; } set { m_Value = value; } }

        /// <summary>
        /// A new object holds 0 until Value is set, and its unit is whatever the constructor was
        /// given.
        /// </summary>
        double m_Value = 0;
        eUnitsType m_Type = eUnitsType.Metres;

        public double ConvertTo(eUnitsType type)
        {
            // Same unit: the value is returned as is. An unlisted pair also falls through to the
            // unconverted value.
            if (type == m_Type)
            {
                return m_Value;
            }
            // The outer switch chooses the source unit and each inner switch chooses the target. A
            // target missing from an inner switch breaks out to the final return.
            switch (m_Type)
            {
                case eUnitsType.Metres:
                    switch (type)
                    {
                        // 1 m equals 3.2808399 ft or 39.37007877 in. For example, 10 m gives 32.81
                        // ft.
                        case eUnitsType.Feet: return m_Value * 3.2808399;
                        case eUnitsType.Inches: return m_Value * 39.37007877;
                        case eUnitsType.Centimeters: return m_Value * 100;
                        case eUnitsType.Millimeters: return m_Value * 1000;
                    }
                    break;

                // Millimetre factors are the metre factors divided by 1000. For example, 500 mm
                // gives 500 × 0.0032808399 ≈ 1.64 ft.
                case eUnitsType.Millimeters:
                    switch (type)
                    {
                        case eUnitsType.Feet: return m_Value * 0.0032808399;
                        case eUnitsType.Inches: return m_Value * 0.0393700787;
                        case eUnitsType.Centimeters: return m_Value / 10.0;
                        case eUnitsType.Metres: return m_Value / 1000.0;
                    }
                    break;

                case eUnitsType.Feet:
                    switch (type)
                    {
                        // 1 ft is exactly 0.3048 m, so 10 ft gives 3.048 m.
                        case eUnitsType.Metres: return m_Value * 0.3048;
                        case eUnitsType.Centimeters: return m_Value * 30.48;
                        case eUnitsType.Inches: return m_Value * 12;
                        case eUnitsType.Millimeters: return m_Value * 304.8;
                    }
                    break;

                // Centimetre factors are the metre factors divided by 100. For example, 250 cm
                // gives 250 × 0.393700787 ≈ 98.43 in.
                case eUnitsType.Centimeters:
                    switch (type)
                    {
                        case eUnitsType.Metres: return m_Value / 100.0;
                        case eUnitsType.Inches: return m_Value * 0.393700787;
                        case eUnitsType.Feet: return m_Value * 0.032808399;
                        case eUnitsType.Millimeters: return m_Value * 10;
                    }
                    break;

                case eUnitsType.Inches:
                    switch (type)
                    {
                        // 1 in is exactly 2.54 cm. For example, 12 in gives 0.3048 m, which
                        // matches 1 ft.
                        case eUnitsType.Metres: return m_Value * 2.54 / 100;
                        case eUnitsType.Feet: return m_Value / 12;
                        case eUnitsType.Centimeters: return m_Value * 2.54;
                        // 2.54 × 10 is 25.4 mm per inch, so 2 in gives 50.8 mm.
                        case eUnitsType.Millimeters: return m_Value * 2.54 * 10;
                    }
                    break;
            }
            return m_Value;
        }

        public static double Convert(double value, eUnitsType sourceType, eUnitsType convertType)
        {
            // The unit is set by the constructor before the value is assigned, so ConvertTo sees
            // both.
            Units u = new Units(sourceType);
            u.Value = value;
            return u.ConvertTo(convertType);
        }

        /// <summary>
        /// Converts in place. Each result is rounded to float precision.
        /// </summary>
        public static void Convert(float[] values, eUnitsType sourceType, eUnitsType convertType)
        {
            // An empty array is left unchanged, and a null array throws on Length. Each float is
            // widened to double for the conversion.
            for (int i = 0; i < values.Length; i++)
            {
                Units u = new Units(sourceType);
                u.Value = values[i];
                values[i] = (float)u.ConvertTo(convertType);
            }
        }
    }
}
