/*
 * Input checks and naming for device and network settings: alias checks throw a resource-based
 * function error, IP address and port checks return a bool, and segment naming fills in blank
 * names of a data model in place.
 */
using System;
using System.Net;

namespace FunctionLibrary
{
    public static class DataValidation
    {
        private const int DeviceAliasMaxLength = 32;

        public static void ValidateDeviceAlias(string alias)
        {
            // A null alias passes without checks; the percent check runs before the length check,
            // so an over-long alias containing % reports the percent error.
            if (alias == null)
            {
                return;
            }

            if (alias.Contains("%"))
            {
                throw FunctionErrorManager.CreateFunctionError("Text.Function.Validation.DeviceAliasContainsPercent", alias);
            }

            if (alias.Length > DeviceAliasMaxLength)
            {
                throw FunctionErrorManager.CreateFunctionError("Text.Function.Validation.DeviceAliasTooLong", alias, DeviceAliasMaxLength);
            }
        }

        public static void CreateValidMemorySegmentNames(ETK_XETK_DATA dataModel,
                                                         string codeName,
                                                         string dataName,
                                                         string ramName,
                                                         string reservedName)
        {
            int codeNumber = 0;
            int dataNumber = 0;
            int ramNumber = 0;
            int reservedNumber = 0;

            // Each program-type group has its own counter, advanced only for segments whose name
            // is blank, so named segments use up no numbers; e.g. codeName "Code" with two unnamed
            // CODE segments yields Code_0 and Code_1.
            foreach (MEMORY_SEGMENT segment in dataModel.MEMORY_SEGMENTS)
            {
                if (String.IsNullOrWhiteSpace(segment.NAME))
                {
                    int number;
                    string name;

                    switch (segment.PRG_TYPE)
                    {
                        case prgType.CODE:
                            number = codeNumber++;
                            name = codeName;
                            break;
                        case prgType.DATA:
                        case prgType.USER_DEFINED_MEMORY:
                            number = dataNumber++;
                            name = dataName;
                            break;
                        case prgType.RAM:
                        case prgType.RAM_DATA:
                        case prgType.DATA_XDATA:
                            number = ramNumber++;
                            name = ramName;
                            break;
                        // Every program type not listed above shares the reserved counter and
                        // name.
                        default:
                            number = reservedNumber++;
                            name = reservedName;
                            break;
                    }

                    segment.NAME = String.Format("{0}_{1}", name, number);
                }
            }
        }

        /// <summary>
        /// Validates an IPv4 Address.
        /// Address parts must be separated with a '.'. The input has to be completely numerical.
        /// </summary>
        /// <param name="address">IP Address that should be validated.</param>
        public static bool IsValidIPAddress(string address)
        {
            if (address == null)
            {
                return false;
            }

            // Split keeps empty parts, so "1..2.3" has four parts but its empty one fails
            // TryParse, while "1.2.3" or "1.2.3.4." gives a count other than four.
            String[] splittedAddress = address.Split('.');
            if (splittedAddress.Length != 4)
            {
                return false;
            }

            foreach (String parameter in splittedAddress)
            {
                //uint rangeCheck.
                uint number;
                bool result = uint.TryParse(parameter, out number);
                // Parsing as uint rejects negative numbers, and the bound rejects values such as
                // 256.
                if (!result || number > 255)
                {
                    return false;
                }
            }

            return true;
        }

        public static bool IsValidMulticastPort(ulong multicastPort)
        {
            // Port 0 is rejected; the upper bound is IPEndPoint.MaxPort, 65535.
            return multicastPort >= 1
                 && multicastPort <= IPEndPoint.MaxPort;
        }
    }
}
