/*
 * Represents one monitoring variable read from the ECU and turns its raw bytes into display text.
 * UpdateRawBytes copies size bytes from a shared data buffer at this variable's offset, in forward
 * or reversed order, and marks the value initialized only after a full copy. DisplayValue then
 * formats those bytes as hex, or as a physical value through the compu method and an optional bit
 * mask, and can replace that value with a translated text. DisplayName builds the shown name from
 * name, alias and group according to the selected name type. The Name, Group and CompuMethod
 * setters also record in visConfigType which display options apply.
 */
using FunctionLibrary;
using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Model
{
    public class XetkMonitoringVariable : XetkMonVarCommon, IXetkMonitoringVariable
    {
        #region Public properties
        /// <summary>
        /// The default UInt32.MaxValue means no masking; any other mask makes DisplayValue cut the
        /// physical value to an integer and AND it with the mask.
        /// </summary>
        public ulong BitMask { get; set; } = UInt32.MaxValue;
        // All parameters
        public XetkMonitoringVariable(bool applyDisplayTransformation)
        {
            // The flag turns on both name translation in DisplayName and value translation in
            // DisplayValue.
            this.applyDisplayTransformation = applyDisplayTransformation;
        }

        /// <summary>
        /// Marks the value as not initialized and zeroes the first size bytes; if the buffer is
        /// shorter than size, the bytes up to its end are zeroed and the index error is caught.
        /// </summary>
        private void ResetValue()
        {
            initialized = false;

            try
            {
                if ((size != 0) && (value != null))
                {
                    for (uint i = 0; i < size; i++)
                    {
                        value[i] = 0;
                    }
                }
            }
            catch (IndexOutOfRangeException ioore)
            {
                // nothing serious here
            }
        }

        /// <summary>
        /// Size and BufferOffset need to be set first; a null dataBuffer leaves the stored bytes as
        /// they are and initialized false.
        /// </summary>
        public void UpdateRawBytes(EXetkMonVarByteOrder byteOrder, byte[] dataBuffer)
        {
            try
            {
                initialized = false;

                // local buffer adjustment
                if ((size != 0) && (value == null))
                {
                    // The first call with a non-zero size allocates the buffer.
                    value = new byte[size];
                    ResetValue();
                }

                if ((size != 0) && (value != null) && (dataBuffer != null))
                {
                    // check arrays for resize
                    if (size != value.Length)
                    {
                        // A size changed since the last call resizes the buffer and keeps the
                        // leading bytes.
                        Array.Resize<byte>(ref value, (int)size);
                    }

                    // now fill array local storage with data
                    if (byteOrder == EXetkMonVarByteOrder.Forward)
                    {
                        for (uint i = 0; i < size; i++)
                        {
                            // For size 2 and offset 4, with buffer bytes 0x12 at index 4 and 0x34
                            // at index 5, Forward stores 0x12, 0x34.
                            value[i] = dataBuffer[bufferOffset + i];
                        }
                    }
                    else
                    {
                        // array reversal from ECU to INCA
                        for (uint i = 0; i < size; i++)
                        {
                            // The same input stored in reverse gives 0x34, 0x12, so the last
                            // source byte lands first.
                            value[size - 1 - i] = dataBuffer[bufferOffset + i];
                        }
                    }

                    // only now set initialized
                    initialized = true;
                }
            }
            catch (NullReferenceException nrex)
            {
                // Any of these failures, such as a buffer too short for the offset plus size,
                // zeroes the value and leaves it uninitialized, so DisplayValue shows 0.
                ResetValue();
            }
            catch (ArgumentException aex)
            {
                ResetValue();
            }
            catch (IndexOutOfRangeException ioore)
            {
                ResetValue();
            }
        }

        /// <summary>
        /// Outside extended user mode only variables with user mode Full are shown; in extended
        /// mode every variable is shown.
        /// </summary>
        public bool DisplayVariable(bool extendedUserMode)
        {
            if (false == extendedUserMode) // no extended mode
            {
                // show only "Full"
                if (EXetkMonVarUserMode.Full == definedUserMode)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // extended mode, display all
                return true;
            }
        }

        #endregion

        #region Public Accesors

        /// <summary>
        /// Returns the display name of a variable,
        /// based on configuration.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // With transformation on, TransformDisplayName has already set displayName, so the
                // switch runs only when transformation is off or the name itself is empty; with
                // transformation off, the name is rebuilt on every read.
                if (!TransformDisplayName() || String.IsNullOrEmpty(displayName))
                {
                    switch (visNameType)
                    {
                        case EXetkMonitoringDisplayConfig.NameWoGroup:
                            if (name != null)
                            {
                                displayName = name;
                            }
                            break;

                        case EXetkMonitoringDisplayConfig.IdentWoGroup:
                            if (alias != null)
                            {
                                displayName = alias;
                            }
                            break;

                        case EXetkMonitoringDisplayConfig.NameWGroup:
                            if ((name != null) && (group != null))
                            {
                                // With group G and name Grp.Var, whose separator is the dot, this
                                // gives G.Grp.Var; the separator used is the one found in the
                                // name.
                                displayName = group + separatorCurrent + name;
                            }
                            else if ((name != null) && (group == null))
                            {
                                displayName = name;
                            }
                            break;

                        case EXetkMonitoringDisplayConfig.IdentWGroup:
                            if ((alias != null) && (group != null))
                            {
                                // With group G and name Eng_Speed, which gives alias Speed and
                                // separator _, this gives G_Speed.
                                displayName = group + separatorCurrent + alias;
                            }
                            else if ((alias != null) && (group == null))
                            {
                                displayName = alias;
                            }
                            break;

                        default:
                            if (name != null)
                            {
                                displayName = name;
                            }
                            break;
                    }
                }

                // If the chosen case finds its parts null, the value from an earlier read, or
                // null, is returned.
                return displayName;
            }
        }

        /// <summary>
        /// Returns true whenever transformation is on. It looks up a translation only when
        /// displayName is not yet set, and falls back to the raw name.
        /// </summary>
        private bool TransformDisplayName()
        {
            if (applyDisplayTransformation)
            {
                if (string.IsNullOrEmpty(displayName))
                {
                    // For the name Speed the lookup key is MonitoringVariables.Key.Speed.
                    var translationKey = string.Format(NAME_DISPLAY_TEMPLATE, name);
                    displayName = ServiceProxy.ResourceService.LoadString(translationKey);
                    if (string.IsNullOrEmpty(displayName))
                    {
                        displayName = name;
                    }
                }
                return true;
            }
            return false;
        }

        public string DisplayValue
        {
            get
            {
                var displayValue = "0";
                // When there are no bytes, or the last update did not complete, the text is 0
                // rather than a stale or partial value.
                if (!initialized || value == null || value.Length == 0)
                {
                    return displayValue;
                }
                try
                {
                    // Without a compu method the text stays 0, even in hex mode.
                    if (CompuMethod != null)
                    {
                        if (visValueType == EXetkMonitoringDisplayConfig.ValuePHYS)
                        {
                            // Physical mode passes the raw bytes through the compu method's
                            // Calculate with this variable's size.
                            var intResult = _compuMethod.Calculate(size, value);
                            if (BitMask != UInt32.MaxValue)
                            {
                                // The cast to ulong drops the fraction before masking: 13.7 with
                                // mask 0x0F gives 13 & 15 = 13, which is stored back as a double.
                                intResult = (ulong)intResult & BitMask;
                            }
                            displayValue = _compuMethod.GetPhysString(intResult);

                            if (applyDisplayTransformation && !String.IsNullOrEmpty(description))
                            {
                                // Translations are cached per formatted value, so the resource
                                // lookup runs once for each distinct text.
                                if (valueTranslations.ContainsKey(displayValue))
                                {
                                    return valueTranslations[displayValue];
                                }

                                // The key is the description followed by the formatted value; for
                                // example, description Mode and value 2 give Mode2.
                                string valueEntityKey = String.Format("{0}{1}", description, displayValue);
                                string translatedValue = ServiceProxy.ResourceService.LoadString(valueEntityKey);

                                if (String.IsNullOrEmpty(translatedValue))
                                {
                                    // A value with no translation shows the text for
                                    // MonitoringVariables.Value.Unknown, and that text is cached
                                    // as well.
                                    translatedValue = ServiceProxy.ResourceService.LoadString("MonitoringVariables.Value.Unknown");
                                }
                                valueTranslations.Add(displayValue, translatedValue);
                                return translatedValue;
                            }

                        }
                        else
                        {
                            // Hex mode is used whenever a compu method is set and the value type
                            // is not physical.
                            displayValue = _compuMethod.GetHexString(size, value);
                        }
                    }
                }
                catch (NullReferenceException nrex)
                {
                    // Null and argument errors, such as a too short buffer in BitConverter, fall
                    // back to the text computed so far.
                    return displayValue;
                }
                catch (ArgumentException aex)
                {
                    return displayValue;
                }

                return displayValue;
            }
        }

        /// <summary>
        /// Returns the display identifier of the variable.
        /// </summary>
        public string DisplayIdent
        {
            get
            {
                return alias;
            }
        }

        /// <summary>
        /// Returns the tool tip assigned to the display
        /// representation of the variable.
        /// </summary>
        public string DisplayToolTip
        {
            get { return description; }
        }

        public uint DisplayConfig
        {
            // Returns the configured options minus the bits of the currently selected name type
            // and value type.
            get { return visConfigType & ~((uint)visNameType | (uint)visValueType); }
            set
            {
                // Only the six display configuration values are accepted: the four name values set
                // the name type, ValueHEX and ValuePHYS set the value type, and anything else is
                // ignored.
                switch (value)
                {
                    case (uint)EXetkMonitoringDisplayConfig.NameWoGroup:
                        visNameType = (EXetkMonitoringDisplayConfig)value;
                        break;
                    case (uint)EXetkMonitoringDisplayConfig.IdentWoGroup:
                        visNameType = (EXetkMonitoringDisplayConfig)value;
                        break;
                    case (uint)EXetkMonitoringDisplayConfig.NameWGroup:
                        visNameType = (EXetkMonitoringDisplayConfig)value;
                        break;
                    case (uint)EXetkMonitoringDisplayConfig.IdentWGroup:
                        visNameType = (EXetkMonitoringDisplayConfig)value;
                        break;
                    case (uint)EXetkMonitoringDisplayConfig.ValueHEX:
                        visValueType = (EXetkMonitoringDisplayConfig)value;
                        break;
                    case (uint)EXetkMonitoringDisplayConfig.ValuePHYS:
                        visValueType = (EXetkMonitoringDisplayConfig)value;
                        break;
                }
            }
        }

        public uint DisplayConfigOverall
        {
            get
            {
                // This is a fixed total that does not depend on the variable's state, unlike
                // DisplayConfig, which follows the flags set so far.
                return (uint)EXetkMonitoringDisplayConfig.IdentWGroup +
                       (uint)EXetkMonitoringDisplayConfig.IdentWoGroup +
                       (uint)EXetkMonitoringDisplayConfig.NameWGroup +
                       (uint)EXetkMonitoringDisplayConfig.NameWoGroup +
                       (uint)EXetkMonitoringDisplayConfig.ValueHEX +
                       (uint)EXetkMonitoringDisplayConfig.ValuePHYS;
            }
        }

        #endregion

        #region Rewritte member names of base class

        // overwritte parent
        public override string Name
        {
            get { return name; }
            set
            {
                name = value;
                if (name != null)
                {
                    // The name is split on the dot first and on _ only when there is no dot, and
                    // the separator found is kept for DisplayName. Eng.Speed gives alias Speed
                    // with separator dot, Eng_Speed gives alias Speed with separator _, and Speed
                    // gives alias Speed.
                    string[] nameParts = value.Split(separatorLegacy);
                    if (nameParts.Length == 1)
                    {
                        nameParts = value.Split(separatorUniversal);
                        separatorCurrent = separatorUniversal;
                    }
                    else
                    {
                        separatorCurrent = separatorLegacy;
                    }

                    string lastPart = nameParts[nameParts.Length - 1];
                    if (lastPart != null)
                    {
                        alias = lastPart;
                        // A non-null name enables both group-less name types; setting the name to
                        // null leaves alias and flags unchanged.
                        visConfigType |= (uint)EXetkMonitoringDisplayConfig.NameWoGroup;
                        visConfigType |= (uint)EXetkMonitoringDisplayConfig.IdentWoGroup;
                        return;
                    }
                    alias = name;
                }
            }
        }
        #endregion

        #region More public attributes from parser
        public string Reference { get; set; }

        public uint Address { get; set; }

        public uint AddressExtension
        {
            get { return addressExtension; }
            set { addressExtension = value; }
        }

        public DataType DataType { get; set; }


        public int Resolution { get; set; }

        public double Accuracy { get; set; }

        public double LowerLimit { get; set; }

        public double UpperLimit { get; set; }

        public object Conversion { get; set; }

        /// <summary>
        /// Write-only; it sets how many bytes UpdateRawBytes copies and the size passed to the
        /// compu method.
        /// </summary>
        public uint Size
        {
            set { size = value; }
        }

        public string Group
        {
            get { return group; }
            set
            {
                // These flags depend on name and alias already being set, so Group must be set
                // after Name to enable the grouped types; a null group adds nothing and earlier
                // flags stay.
                group = value;
                if (value != null)
                {
                    if (name != null)
                    {
                        visConfigType |= (uint)EXetkMonitoringDisplayConfig.NameWoGroup;
                        visConfigType |= (uint)EXetkMonitoringDisplayConfig.NameWGroup;
                    }
                    if (alias != null)
                    {
                        visConfigType |= (uint)EXetkMonitoringDisplayConfig.NameWoGroup;
                        visConfigType |= (uint)EXetkMonitoringDisplayConfig.IdentWoGroup;
                        visConfigType |= (uint)EXetkMonitoringDisplayConfig.IdentWGroup;
                    }
                }
            }
        }

        /// <summary>
        /// Write-only start index of this variable's bytes in the buffer passed to UpdateRawBytes.
        /// </summary>
        public uint BufferOffset
        {
            set { bufferOffset = value; }
        }

        public IXetkMonitoringCompuMethod CompuMethod
        {
            get
            {
                return _compuMethod;
            }
            set
            {
                // A null compu method keeps the current value type and flags.
                _compuMethod = value;
                if (_compuMethod != null)
                {
                    // enable physical identifier for display
                    visValueType = EXetkMonitoringDisplayConfig.ValuePHYS;
                    visConfigType |= (uint)EXetkMonitoringDisplayConfig.ValuePHYS;
                    // enable hexadecimal value as default behaviour
                    visConfigType |= (uint)EXetkMonitoringDisplayConfig.ValueHEX;
                }
            }
        }

        #endregion

        #region Public enumerations
        public EXetkMonVarUserMode UserMode
        {
            get
            {
                return definedUserMode;
            }
            set
            {
                definedUserMode = value;
            }
        }
        #endregion

        #region Private Members

        //address extension private members
        private uint addressExtension = 0;

        /// <summary>
        /// Zero means no bytes are stored, and UpdateRawBytes then does nothing but clear
        /// initialized.
        /// </summary>
        private uint size = 0;

        private string group = null;

        private uint bufferOffset = 0;

        /// <summary>
        /// Cached shown name; once it is set while transformation is on, it is not rebuilt.
        /// </summary>
        private string displayName;
        private Dictionary<string, string> valueTranslations = new Dictionary<string, string>();

        /// <summary>
        /// Bit set of the display options available to this variable, built up by the Name, Group
        /// and CompuMethod setters.
        /// </summary>
        private uint visConfigType = 0;
        private EXetkMonitoringDisplayConfig visNameType =
            EXetkMonitoringDisplayConfig.NameWoGroup;
        private EXetkMonitoringDisplayConfig visValueType =
             EXetkMonitoringDisplayConfig.ValueHEX;

        private IXetkMonitoringCompuMethod _compuMethod;

        /// <summary>
        /// The dot is tried first when a name is split, and separatorCurrent stays the dot until
        /// Name is set.
        /// </summary>
        private char separatorLegacy = '.';
        private char separatorUniversal = '_';
        private char separatorCurrent = '.';

        //xetk raw value buffer
        private byte[] value = null;

        //xetk value buffer status
        private bool initialized = false;

        //xetk alias
        private string alias = null;
        private bool applyDisplayTransformation;
        private const string NAME_DISPLAY_TEMPLATE = "MonitoringVariables.Key.{0}";

        #endregion


        #region Properties belonging to XCTHex PODs
        /// <summary>
        /// Full by default, so DisplayVariable shows the variable outside extended mode unless
        /// UserMode is changed.
        /// </summary>
        private EXetkMonVarUserMode definedUserMode = EXetkMonVarUserMode.Full;
        #endregion
    }
}
