
/*
 * Keeps a device's cold-start handshake settings: a pattern address plus a wait pattern and a
 * ready pattern, each an array of byte-sized values. Patterns are edited as text through
 * SetWaitPattern and SetReadyPattern. These split space-separated items, parse each into a value
 * of at most 0xFF, and throw a localized ApplicationException otherwise. GetWaitPattern and
 * GetReadyPattern turn the arrays back into text. ExtractData writes the settings into the blob's
 * cold-start block, creating the block if needed, and Populate copies them back when the block
 * exists.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Implements IColdstartHandshake.
    /// </summary>
    public class ColdstartHandshake : Modifiable, IColdstartHandshake
    {
        public ColdstartHandshake(ProjectData parent)
        {
            projectData = parent;
            ModificationController.Owner = this;
            ModificationController.Parent = parent;
            csPatternAddress = 0;
            // Both patterns start as a one-element array holding zero, so GetWaitPattern returns
            // "0x00" until a pattern is set.
            csWaitPattern[0] = 0;
            csReadyPattern[0] = 0;
        }

        #region IColdstartHandshake Members

        public ulong CSPatternAddress
        {
            get
            {
                return csPatternAddress;
            }
            set
            {
                if (csPatternAddress != value)
                {
                    csPatternAddress = value;
                    ModificationController.Modified = true;
                }
            }
        }

        public uint[] CSWaitPattern
        {
            get
            {
                return csWaitPattern;
            }
            set
            {
                // The comparison is by array reference, so a new array with equal contents still
                // marks the object modified, while editing elements of the current array does not.
                if (csWaitPattern != value)
                {
                    csWaitPattern = value;
                    ModificationController.Modified = true;
                }
            }
        }

        public uint[] CSReadyPattern
        {
            get
            {
                return csReadyPattern;
            }
            set
            {
                if (csReadyPattern != value)
                {
                    csReadyPattern = value;
                    ModificationController.Modified = true;
                }
            }
        }

        public void SetWaitPattern(string pattern)
        {
            if (pattern != null)
            {
                // Runs of spaces are collapsed first so Split(' ') yields no empty items between
                // values; e.g. "1   2" becomes "1 2" and then the two items "1" and "2".
                pattern = CleanUpMultipleSpaces(pattern);
                string[] patternItems = pattern.Trim().Split(' ');
                uint[] wpat = new uint[patternItems.Length];
                for (int i = 0; i < patternItems.Length; i++)
                {
                    // A failing item throws before CSWaitPattern is assigned, so the previous
                    // pattern stays in place.
                    wpat[i] = CreatePatternItem(patternItems[i]);
                }
                CSWaitPattern = wpat;
            }
            else
            {
                // Null clears the wait pattern, and GetWaitPattern then returns null as well.
                CSWaitPattern = null;
            }
        }

        public void SetReadyPattern(string pattern)
        {
            pattern = CleanUpMultipleSpaces(pattern);
            string[] patternItems = pattern.Trim().Split(' ');
            uint[] rpat = new uint[patternItems.Length];
            for (int i = 0; i < patternItems.Length; i++)
            {
                // Items follow the same rules as the wait pattern, and an exception leaves the
                // current ready pattern unchanged.
                rpat[i] = CreatePatternItem(patternItems[i]);
            }
            CSReadyPattern = rpat;
        }

        /// <summary>
        /// Cleans up the given string by removing multiple spaces.
        /// </summary>
        /// <param name="pattern">Pattern to clean up.</param>
        /// <returns></returns>
        private string CleanUpMultipleSpaces(string pattern)
        {
            pattern = pattern.Trim();
            // One Replace pass is not enough for longer runs: four spaces become two and need a
            // second pass, so the loop repeats until no double space is left; tabs are not
            // touched.
            while (pattern.IndexOf("  ") >= 0)
            {
                pattern = pattern.Replace("  ", " ");
            }
            return pattern;
        }

        /// <summary>
        /// Creates a pattern item out of the given string.
        /// </summary>
        /// <param name="item">String representation of an pattern item.</param>
        /// <returns>Parsed pattern item.</returns>
        private uint CreatePatternItem(string item)
        {
            uint result;
            // Converters.TryGetUIntValue decides which text formats count as a valid item.
            if (!FunctionLibrary.Converters.TryGetUIntValue(item, out result))
            {
                ThrowError("Text.ColdstartHandshake.NoValidPatternItem", item);
            }
            // Each item must fit in one byte; e.g. 255 passes and 256 throws with the ValueTooBig
            // message.
            if (result > 0xff)
            {
                ThrowError("Text.ColdstartHandshake.ValueTooBig", item);
            }
            return result;
        }

        public string GetWaitPattern()
        {
            return PatternToString(csWaitPattern);
        }

        public string GetReadyPattern()
        {
            return PatternToString(csReadyPattern);
        }

        /// <summary>
        /// Converts an array of pattern items to a string.
        /// </summary>
        /// <param name="pattern">Pattern to be converted to an comprehensive string.</param>
        /// <returns>Comprehensive string representation of the given pattern array.</returns>
        private string PatternToString(uint[] pattern)
        {
            if (pattern == null)
            {
                return null;
            }

            System.Text.StringBuilder result = new System.Text.StringBuilder();
            foreach (uint item in pattern)
            {
                result.Append(GetPatternItemString(item));
                result.Append(" ");
            }
            // Trim removes the separator added after the last item; e.g. the array [0x12, 0x5]
            // gives "0x12 0x05".
            return result.ToString().Trim();
        }

        private string GetPatternItemString(uint item)
        {
            // X2 pads to at least two uppercase hex digits; larger values print with more digits.
            return string.Format("0x{0:X2}", item);
        }

        /// <summary>
        /// Throws a localized exception.
        /// </summary>
        /// <param name="msg">Key of message which to localize.</param>
        /// <param name="args">Format arguments.</param>
        private void ThrowError(string msg, params object[] args)
        {
            // The loaded resource text is used as a format string, so its placeholders take the
            // given args, such as the rejected item.
            throw new System.ApplicationException(string.Format(ServiceProxy.ResourceService.LoadString(msg), args));
        }

        #endregion

        #region ExtractData

        public void ExtractData(ETK_XETK_DATA ohiData)
        {
            // An existing block is reused, and its address and both patterns are overwritten.
            if(ohiData.TP_BLOB.COLDSTART_PATTERN == null)
            {
                ohiData.TP_BLOB.COLDSTART_PATTERN = new TP_BLOBCOLDSTART_PATTERN();
            }
            ohiData.TP_BLOB.COLDSTART_PATTERN.ADDRESS = csPatternAddress;
            // Arrays are assigned by reference, so the blob and this object share the same array
            // instances afterwards.
            ohiData.TP_BLOB.COLDSTART_PATTERN.WAIT_PATTERN = csWaitPattern;
            ohiData.TP_BLOB.COLDSTART_PATTERN.READY_PATTERN = csReadyPattern;
        }

        public void Populate(ETK_XETK_DATA ohiData)
        {
            // With no block in the blob, the current values, including the defaults, are kept.
            if (ohiData.TP_BLOB.COLDSTART_PATTERN == null)
            {
                return;
            }
            if (ohiData.TP_BLOB.COLDSTART_PATTERN != null)
            {
                // Fields are set directly, so loading does not mark the object modified, and the
                // arrays are shared with the blob rather than copied.
                csPatternAddress = ohiData.TP_BLOB.COLDSTART_PATTERN.ADDRESS;
                csWaitPattern = ohiData.TP_BLOB.COLDSTART_PATTERN.WAIT_PATTERN;
                csReadyPattern = ohiData.TP_BLOB.COLDSTART_PATTERN.READY_PATTERN;
            }
        }
        #endregion// ExtractData

        #region private fields

        private ProjectData projectData;
        private ulong csPatternAddress;
        private uint[] csWaitPattern = new uint[1];
        private uint[] csReadyPattern = new uint[1];
        #endregion
    }
}
