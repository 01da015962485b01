/*
 * Converts raw monitoring values into display text, either as a hex string or as a physical value.
 * The physical path first passes the raw bytes to Calculate. Calculate reads them as an unsigned
 * number of 1, 2, 4 or 8 bytes and applies the six rational coefficients set through Coeffs.
 * GetPhysString then formats the result with the digit counts parsed from Format and appends Unit.
 * Coefficients that have not been set are 0.
 */
using FunctionLibrary;
using System;
using System.Globalization;

namespace DORSAVEL.XCT.BLC.Model
{
    public class XetkMonitoringCompuMethod : IXetkMonitoringCompuMethod
    {

        /// <summary>
        /// Both digit counts default to 12, which gives twelve decimals and no integer width limit
        /// in GetPhysString.
        /// </summary>
        private const int OVERALL_DIGITS_FORMAT_DEFAULT = 12;
        private const int DECIMAL_DIGITS_FORMAT_DEFAULT = 12;
        private int _formatOverallDigits = OVERALL_DIGITS_FORMAT_DEFAULT;
        private int _formatDecimalDigits = DECIMAL_DIGITS_FORMAT_DEFAULT;

        public string Name { get; set; }
        public string Description { get; set; }

        private string _format;
        public string Format
        {
            get { return _format; }
            set
            {
                _format = value;
                try
                {
                    if (value != null)
                    {
                        // Only the text after the last % counts: %8.3 gives an overall count of 8
                        // and a decimal count of 3, and an empty part keeps the earlier count.
                        string[] overallSplit = value.Split('%');
                        string[] format = overallSplit[overallSplit.Length - 1].Split('.');

                        if (format[0].Length > 0)
                        {
                            _formatOverallDigits = Int32.Parse(format[0]);
                        }
                        // A format without a dot has no second part, so this index throws and the
                        // catch below sets both counts back to 12 even if the overall count was
                        // already parsed; for example, %8 gives 12 and 12.
                        if (format[1].Length > 0)
                        {
                            _formatDecimalDigits = Int32.Parse(format[1]);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any parse failure restores both defaults together, and a null format leaves
                    // the earlier counts as they were.
                    _formatOverallDigits = OVERALL_DIGITS_FORMAT_DEFAULT;
                    _formatDecimalDigits = DECIMAL_DIGITS_FORMAT_DEFAULT;
                }
            }
        }

        public string Unit { get; set; }

        private string _coeffs;
        private double _coeff_a;
        private double _coeff_b;
        private double _coeff_c;
        private double _coeff_d;
        private double _coeff_e;
        private double _coeff_f;
        public string Coeffs
        {
            get { return _coeffs; }
            set
            {
                string[] coeffsArray = value.Split(' ');

                // The text must split on single spaces into exactly six parts, in the order a to
                // f; any other count leaves both the stored text and the coefficients unchanged,
                // and two spaces in a row create an empty part that changes the count.
                if (coeffsArray.Length == 6)
                {
                    _coeffs = value;
                    _coeff_a = Converters.StringToDouble(coeffsArray[0]);
                    _coeff_b = Converters.StringToDouble(coeffsArray[1]);
                    _coeff_c = Converters.StringToDouble(coeffsArray[2]);
                    _coeff_d = Converters.StringToDouble(coeffsArray[3]);
                    _coeff_e = Converters.StringToDouble(coeffsArray[4]);
                    _coeff_f = Converters.StringToDouble(coeffsArray[5]);
                }
            }
        }

        /// <summary>
        /// BitConverter reads the first sizeValue bytes in the machine byte order, so on a
        /// little-endian machine size 2 with bytes 0x34, 0x12 gives 0x1234. Sizes other than 1, 2,
        /// 4 or 8 give 0.
        /// </summary>
        public string GetHexString(uint sizeValue, byte[] rawValue)
        {
            string retVal = "0";

            try
            {
                switch (sizeValue)
                {
                    case 1:
                        uint value1 = rawValue[0];
                        retVal = "0x" + value1.ToString("X2");
                        break;

                    case 2:
                        UInt16 value2 = BitConverter.ToUInt16(rawValue, 0);
                        retVal = "0x" + value2.ToString("X4");
                        break;

                    case 4:
                        uint value4 = BitConverter.ToUInt32(rawValue, 0);
                        retVal = "0x" + value4.ToString("X8");
                        break;

                    case 8:
                        UInt64 value8 = BitConverter.ToUInt64(rawValue, 0);
                        retVal = "0x" + value8.ToString("X16");
                        break;

                    default:
                        retVal = "0";
                        break;
                }
            }
            catch (Exception e)
            {
                // no specific handling
            }

            // A rawValue too short for sizeValue throws inside the try, which leaves the result at
            // 0.
            return retVal;
        }

        /// <summary>
        /// Uses the same size cases and byte order as GetHexString, widens the number to double and
        /// passes it to the private Calculate. Unlike GetHexString it catches nothing, so a null or
        /// too short rawValue throws to the caller; an unknown size gives 0.
        /// </summary>
        public double Calculate(uint sizeValue, byte[] rawValue)
        {
            double retVal = 0;

            switch (sizeValue)
            {
                case 1:
                    uint value1 = rawValue[0];
                    retVal = Calculate(value1);
                    break;

                case 2:
                    UInt16 value2 = BitConverter.ToUInt16(rawValue, 0);
                    retVal = Calculate(value2);
                    break;

                case 4:
                    uint value4 = BitConverter.ToUInt32(rawValue, 0);
                    retVal = Calculate(value4);
                    break;

                case 8:
                    UInt64 value8 = BitConverter.ToUInt64(rawValue, 0);
                    retVal = Calculate(value8);
                    break;

                default:
                    retVal = 0;
                    break;
            }

            return retVal;
        }

        public string GetPhysString(double value)
        {
            string retVal = "0";
            string formatString = "G";
            try
            {
                // F with the decimal count fixes the number of digits after the point, so 12
                // decimals turn 2.5 into 2.500000000000.
                formatString = "F" + _formatDecimalDigits.ToString();
            }
            catch (Exception e)
            {
                formatString = "G";
            }

            try
            {
                // The en-US culture makes the decimal separator a dot, which the split below
                // relies on.
                retVal = value.ToString(formatString, CultureInfo.CreateSpecificCulture("en-US"));
                // The integer width is the overall digits minus the decimals. With the default
                // 12/12 this is 0, and a width of 0 or less keeps the whole integer part.
                int integerDescriptionLength = _formatOverallDigits - _formatDecimalDigits;
                string[] textValueStringParts = retVal.Split(new char[] { '.' });
                if (integerDescriptionLength <= 0)
                {
                    // no integer width limit
                }
                else if (textValueStringParts.Length == 1 && textValueStringParts[0].Length > integerDescriptionLength)
                {
                    // Reached when there is no fraction, as with 0 decimals: with an overall count
                    // of 3 and 0 decimals, 12345 becomes 345.
                    retVal = textValueStringParts[0].Substring(textValueStringParts[0].Length - integerDescriptionLength, integerDescriptionLength);
                }
                else if (textValueStringParts.Length == 2 && textValueStringParts[0].Length > integerDescriptionLength)
                {
                    // Cuts the integer part from the left and keeps the fraction: with an overall
                    // count of 6 and 3 decimals, 12345.678 becomes 345.678.
                    string integerPart = textValueStringParts[0].Substring(textValueStringParts[0].Length - integerDescriptionLength, integerDescriptionLength);
                    string fractionPart = textValueStringParts[1];
                    retVal = string.Format("{0}.{1}", integerPart, fractionPart);
                }
            }
            catch (Exception e)
            {
                // If formatting fails, the general format is used without the width limit.
                retVal = value.ToString("G");
            }

            // The unit follows after one space, as in 345.678 V; a null or empty Unit adds
            // nothing.
            if (Unit != null && Unit.Length > 0)
            {
                retVal = string.Format("{0} {1}", retVal, Unit);
            }

            return retVal;
        }

        /// <summary>
        /// The coefficients give raw = (a*phys^2 + b*phys + c) / (d*phys^2 + e*phys + f), so the
        /// invertible form (a and d zero) is solved for phys: phys = (f*raw - c) / (b - e*raw).
        /// For coefficients 0 2 0 0 0 1 the result is value * 0.5.
        /// </summary>
        private double Calculate(double value)
        {
            double retVal = 0;

            // a is the denominator b - e*raw of phys and b its numerator f*raw - c, so fact1 is
            // 1/phys and fact2 turns it back into phys. When both are 0, fact1 is NaN, which
            // passes both infinity checks and is returned.
            double a = (_coeff_b) - (_coeff_e * value);
            double b = (_coeff_f * value) - (_coeff_c);

            double fact1 = (a / b);
            // A zero numerator of phys gives infinity (phys is 0) and a zero denominator gives an
            // infinite reciprocal; both cases give 0 instead of a value.
            if (!Double.IsInfinity(fact1))
            {
                double fact2 = 1 / fact1;

                if (!Double.IsInfinity(fact2))
                {
                    retVal = fact2;
                }
                else
                {
                    retVal = 0;
                }
            }
            else
            {
                retVal = 0;
            }

            return retVal;
        }
    }
}
