/*
 * Checks the Windows registry for a key path, a value name, the presence of a value, or a value
 * compared with an expected one. Deserialize validates a CheckRegistryKeyValue node and converts
 * the hive and the 32/64-bit view. It turns the compare operator into a CheckType plus an Operator
 * string and resolves variables in KeyPath. Execute dispatches on CheckType. The path and name
 * checks open the subkey. Value and version checks first read the value into RegistryValue through
 * ExecuteValueExistsCheckAndGetValue, then compare it with Value. The Operator string ties
 * deserialization to every evaluator, whose case labels must match it exactly.
 */
namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Dorsavel.Genesis.BootstrapperConfiguration;
    using Interfaces;
    using Logger;
    using Microsoft.Win32;
    using Utilities;

    /// <summary>
    /// Check registry values.
    /// </summary>
    internal class RegistryCheck : Check
    {
        /// <summary>
        /// registry item type 32/64.
        /// </summary>
        [Serializable]
        internal enum ERegistryItemType
        {
            /// <summary>
            /// Selects the registry view; only Item64Bit maps to the 64-bit view in
            /// CheckRegistryView.
            /// </summary>
            Item32Bit,
            Item64Bit,
        }

        /// <summary>
        /// registry value check type.
        /// </summary>
        [Serializable]
        internal enum ERegistryCheckType
        {
            /// <summary>
            /// KeyPathNotExists and KeyNameNotExists share the methods of their Exists
            /// counterparts, which tell them apart by Operator.
            /// </summary>
            KeyPathExists,
            KeyNameExists,
            ValueExists,
            ValueCheck,
            VersionCheck,
            KeyNameNotExists,
            KeyPathNotExists
        }

        /// <summary>
        /// Outcome of reading one value: found, absent (including when its key is absent), or an
        /// exception during the read.
        /// </summary>
        [Serializable]
        internal enum EValueExistsResult
        {
            Success,
            ValueDoesNotExist,
            ErrorDuringRead,
        }

        /// <summary>
        /// Used only in Deserialize to resolve variables in KeyPath; when null the path stays as
        /// written.
        /// </summary>
        private InstallerPackage Package { get; set; }

        /// <summary>
        /// Gets a value indicating the comparison operator.
        /// </summary>
        internal string Operator { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating the registry check type.
        /// </summary>
        internal ERegistryCheckType CheckType { get; set; }

        /// <summary>
        /// Gets or sets a string representation of the registry root of the check.
        /// </summary>
        internal RegistryHive KeyRoot { get; set; }

        /// <summary>
        /// Gets the registry item type.
        /// </summary>
        internal ERegistryItemType RegistryItemType { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating the keyName in the registry.
        /// </summary>
        internal string KeyName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the path to the key in the registry.
        /// </summary>
        internal string KeyPath { get; set; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        internal string Value { get; private set; }

        /// <summary>
        /// Gets the type of the value.
        /// </summary>
        /// <value>
        /// The type of the value.
        /// </value>
        internal RegistryKeyKeyValueType ValueType { get; private set; }

        /// <summary>
        /// Gets the registry value.
        /// </summary>
        /// <value>
        /// The registry value.
        /// </value>
        internal string RegistryValue { get; private set; }

        /// <summary>
        /// Gets the RegistryView representation of the registry type (32/64).
        /// </summary>
        private RegistryView CheckRegistryView
        {
            get
            {
                // Every other item type, including the default Item32Bit, opens the 32-bit view.
                if (this.RegistryItemType == ERegistryItemType.Item64Bit)
                {
                    return RegistryView.Registry64;
                }

                return RegistryView.Registry32;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryCheck"/> class.
        /// </summary>
        /// <param name="package">package</param>
        internal RegistryCheck(InstallerPackage package)
        {
            // The package may be null; Deserialize then skips variable resolution.
            this.Package = package;
        }

        /// <inheritdoc />
        internal override void Deserialize(object rootDataModelObject)
        {
            CheckRegistryKeyValue rootNode = rootDataModelObject as CheckRegistryKeyValue;
            if (rootNode == null)
            {
                throw new ArgumentException("CheckRegistryKeyValue expected as root node.");
            }

            // Hive, view and operator are converted before the key fields are validated.
            this.KeyRoot = ConvertKeyRoot(rootNode.keyRoot);
            this.ConvertRegistryType(rootNode.registryType);
            this.ConvertOperatorAndDeriveCheckType(rootNode.compareOperator);

            // KeyName and KeyPath are both required for every check type, even for key path checks
            // that never read KeyName.
            this.KeyName = rootNode.Item.keyName;
            if (string.IsNullOrEmpty(this.KeyName))
            {
                throw new ArgumentException("Registry Key is invalid.");
            }

            this.KeyPath = rootNode.Item.keyPath;
            if (string.IsNullOrEmpty(this.KeyPath))
            {
                throw new ArgumentException("Registry path is invalid.");
            }

            // Only KeyPath is resolved, and it is resolved here at deserialization time; KeyName
            // and Value are used as written.
            if (this.Package != null)
            {
                this.KeyPath = BootstrapperLogic.Instance.BootstrapperConfiguration.ResolveLine(this.KeyPath, this.Package);
            }
            else
            {
                LogWriter.WriteLogDebug("Registry check Deserialize has no Package defined, do not resolve variables.");
            }

            this.Value = rootNode.Item.keyValue;
            this.ValueType = rootNode.Item.keyValueType;

            // Only 0 maps to Success; any other value maps to Error. ExecuteValueCheck applies
            // this result when the value cannot be read.
            this.ResultIfCheckNotExecutable = rootNode.resultIfCheckNotExecutable == 0 ? ECheckResult.Success : ECheckResult.Error;

            base.Deserialize(rootDataModelObject);
        }

        /// <summary>
        /// Converts the registry type (32/64).
        /// </summary>
        private void ConvertRegistryType(RegistryType registryType)
        {
            // Anything but Item64Bit falls back to 32-bit.
            if (registryType == RegistryType.Item64Bit)
            {
                this.RegistryItemType = ERegistryItemType.Item64Bit;
            }
            else
            {
                this.RegistryItemType = ERegistryItemType.Item32Bit;
            }
        }

        /// <summary>
        /// Converts the value checking operator and type.
        /// </summary>
        private void ConvertOperatorAndDeriveCheckType(CheckRegistryKeyValueCompareOperator op)
        {
            // ValueCheck is the default, so the value operators that set only Operator (contains,
            // =, >, >=, <, <=) become value checks. An operator not listed leaves Operator
            // unchanged, and then no evaluator case matches it.
            this.CheckType = ERegistryCheckType.ValueCheck;
            switch (op)
            {
                case CheckRegistryKeyValueCompareOperator.KeyPathExists:
                    // These strings are compared literally by the switch statements in the Execute
                    // methods, so a change here needs the same change there.
                    this.Operator = "keyPath exists";
                    this.CheckType = ERegistryCheckType.KeyPathExists;
                    break;
                case CheckRegistryKeyValueCompareOperator.KeyNameExists:
                    this.Operator = "keyName exists";
                    this.CheckType = ERegistryCheckType.KeyNameExists;
                    break;
                case CheckRegistryKeyValueCompareOperator.ValueExists:
                    this.Operator = "value exists";
                    this.CheckType = ERegistryCheckType.ValueExists;
                    break;
                case CheckRegistryKeyValueCompareOperator.ValueContains:
                    this.Operator = "contains";
                    break;
                case CheckRegistryKeyValueCompareOperator.ValueEquals:
                    this.Operator = "=";
                    break;
                case CheckRegistryKeyValueCompareOperator.ValueGreaterThan:
                    this.Operator = ">";
                    break;
                case CheckRegistryKeyValueCompareOperator.ValueGreaterThanOrEqual:
                    this.Operator = ">=";
                    break;
                case CheckRegistryKeyValueCompareOperator.ValueLessThan:
                    this.Operator = "<";
                    break;
                case CheckRegistryKeyValueCompareOperator.ValueLessThanOrEquals:
                    this.Operator = "<=";
                    break;
                case CheckRegistryKeyValueCompareOperator.VersionEquals:
                    // Version operators reuse the value symbols; only CheckType separates a
                    // Version comparison from a string or number comparison.
                    this.CheckType = ERegistryCheckType.VersionCheck;
                    this.Operator = "=";
                    break;
                case CheckRegistryKeyValueCompareOperator.VersionGreaterThan:
                    this.CheckType = ERegistryCheckType.VersionCheck;
                    this.Operator = ">";
                    break;
                case CheckRegistryKeyValueCompareOperator.VersionGreaterThanOrEqual:
                    this.CheckType = ERegistryCheckType.VersionCheck;
                    this.Operator = ">=";
                    break;
                case CheckRegistryKeyValueCompareOperator.VersionLessThan:
                    this.CheckType = ERegistryCheckType.VersionCheck;
                    this.Operator = "<";
                    break;
                case CheckRegistryKeyValueCompareOperator.VersionLessThanOrEquals:
                    this.CheckType = ERegistryCheckType.VersionCheck;
                    this.Operator = "<=";
                    break;
                case CheckRegistryKeyValueCompareOperator.ValueNotEquals:
                    this.CheckType = ERegistryCheckType.ValueCheck;
                    this.Operator = "!=";
                    break;
                case CheckRegistryKeyValueCompareOperator.VersionNotEquals:
                    this.CheckType = ERegistryCheckType.VersionCheck;
                    this.Operator = "!=";
                    break;
                case CheckRegistryKeyValueCompareOperator.KeyNameNotExists:
                    this.Operator = "keyName not exists";
                    this.CheckType = ERegistryCheckType.KeyNameNotExists;
                    break;
                case CheckRegistryKeyValueCompareOperator.KeyPathNotExists:
                    this.Operator = "keyPath not exists";
                    this.CheckType = ERegistryCheckType.KeyPathNotExists;
                    break;
            }
        }

        /// <summary>
        /// Represents the root part of the registry.
        /// </summary>
        internal static RegistryHive ConvertKeyRoot(RegistryRootTypeGenesis root)
        {
            // Every root other than HKEY_CURRENT_USER maps to LocalMachine.
            if (root == RegistryRootTypeGenesis.HKEY_CURRENT_USER)
            {
                return RegistryHive.CurrentUser;
            }
            else
            {
                return RegistryHive.LocalMachine;
            }
        }

        /// <inheritdoc />
        internal override void Execute()
        {
            this.InitializeCheckResult();
            // Each not-exists type calls the same method as its exists type; the method checks
            // Operator to decide which outcome is an error.
            switch (this.CheckType)
            {
                case ERegistryCheckType.KeyPathExists:
                    this.ExecuteKeyPathExistsCheck();
                    break;
                case ERegistryCheckType.KeyPathNotExists:
                    this.ExecuteKeyPathExistsCheck();
                    break;
                case ERegistryCheckType.KeyNameExists:
                    this.ExecuteKeyNameExistsCheck();
                    break;
                case ERegistryCheckType.KeyNameNotExists:
                    this.ExecuteKeyNameExistsCheck();
                    break;
                case ERegistryCheckType.ValueExists:
                    this.ExecuteValueExistsCheckAndGetValue();
                    break;
                case ERegistryCheckType.ValueCheck:
                    this.ExecuteValueCheck();
                    break;
                case ERegistryCheckType.VersionCheck:
                    this.ExecuteVersionCheck();
                    break;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw any exceptions. It's designed to return a error code")]
        private void ExecuteKeyPathExistsCheck()
        {
            // The base key is opened before the try block, so an exception while opening it leaves
            // Execute instead of producing NotExecutable.
            IRegistryKey rootKey = this.RootRegistryKey();

            try
            {
                // Result starts as Success, and only a mismatch below overwrites it.
                this.Result = ECheckResult.Success;

                string suffix = this.KeyPath;

                // Deserialize already rejects an empty KeyPath, so this branch is reached only if
                // KeyPath was cleared through its setter afterwards.
                if (string.IsNullOrEmpty(suffix))
                {
                    this.Result = ECheckResult.Error;
                    this.ResultMessage = "clsId is undefined";
                }
                else
                {
                    // Opened read-only; a null result means the key path does not exist.
                    IRegistryKey subKey = rootKey.OpenSubKey(suffix, false);

                    switch (this.Operator)
                    {
                        case "keyPath exists":
                            if (subKey == null)
                            {
                                this.Result = this.ErrorResultWithMessage("KeyPath not found.");
                            }

                            break;
                        case "keyPath not exists":
                            if (subKey != null)
                            {
                                this.Result = this.ErrorResultWithMessage("KeyPath found.");
                            }

                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                this.Result = ECheckResult.NotExecutable;
                // The exception is only logged; no ResultMessage is set on this path.
                LogWriter.WriteLogError("Open Registry KeyPath failed.", ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw any exceptions. It's designed to return a error code")]
        private void ExecuteKeyNameExistsCheck()
        {
            IRegistryKey rootKey = this.RootRegistryKey();

            try
            {
                this.Result = ECheckResult.Success;

                string suffix = this.KeyPath;

                if (string.IsNullOrEmpty(suffix))
                {
                    this.Result = ECheckResult.Error;
                    this.ResultMessage = "clsId is undefined";
                }
                else
                {
                    IRegistryKey subKey = rootKey.OpenSubKey(suffix, false);

                    switch (this.Operator)
                    {
                        case "keyName exists":
                            // A missing key also fails this check. List.Contains uses ordinal
                            // string equality, so a value name that differs only in case is not
                            // found.
                            if (subKey == null || !subKey.GetValueNames().ToList().Contains(this.KeyName))
                            {
                                this.Result = this.ErrorResultWithMessage("KeyName not found.");
                            }

                            break;
                        case "keyName not exists":
                            // A missing key counts as the value name being absent, so the check
                            // succeeds.
                            if (subKey != null && subKey.GetValueNames().ToList().Contains(this.KeyName))
                            {
                                this.Result = this.ErrorResultWithMessage("KeyName found.");
                            }

                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                this.Result = ECheckResult.NotExecutable;
                LogWriter.WriteLogError("Open Registry Key failed.", ex);
            }
        }

        /// <summary>
        /// Reads a value without Deserialize. It resets the result, overwrites hive, path and name,
        /// and leaves the found text in RegistryValue. The path is not resolved against a package,
        /// and the view is whatever RegistryItemType currently holds.
        /// </summary>
        internal EValueExistsResult ExecuteValueExistsCheckAndGetValue(RegistryHive keyRoot, string keyPath, string keyName)
        {
            this.InitializeCheckResult();
            this.KeyRoot = keyRoot;
            this.KeyPath = keyPath;
            this.KeyName = keyName;

            return this.ExecuteValueExistsCheckAndGetValue();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw any exceptions. It's designed to return a error code")]
        private EValueExistsResult ExecuteValueExistsCheckAndGetValue()
        {
            // full_key_name only builds log and result messages; the lookup itself uses rootKey
            // and suffix.
            string full_key_name = string.Empty;

            IRegistryKey rootKey = this.RootRegistryKey();

            // for logging default is this path
            switch (this.KeyRoot)
            {
                case RegistryHive.CurrentUser:
                    full_key_name = "HKEY_CURRENT_USER\\";
                    break;
                case RegistryHive.LocalMachine:
                    full_key_name = "HKEY_LOCAL_MACHINE\\";
                    break;
                default:
                    // Hives other than CurrentUser and LocalMachine keep an empty prefix in the
                    // message.
                    LogWriter.WriteLogError("Unhandled ERegistryRoot value");
                    break;
            }

            string suffix = this.KeyPath;
            // Forward slashes become backslashes for both the message and the lookup, so
            // 'SOFTWARE/Foo' is opened as 'SOFTWARE\Foo'.
            suffix = suffix.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            // For example, 'HKEY_LOCAL_MACHINE\' and 'SOFTWARE\Foo' give
            // 'HKEY_LOCAL_MACHINE\SOFTWARE\Foo'; a suffix starting with a backslash is rooted, so
            // Path.Combine returns the suffix alone.
            full_key_name = Path.Combine(full_key_name, suffix);

            this.RegistryValue = string.Empty;
            // Sentinel passed as the default to GetValue so a missing value name can be told apart
            // from a present one; a stored value whose text equals the sentinel is also reported
            // as missing.
            string notFoundIdx = "!-X-!";

            try
            {
                IRegistryKey subKey = rootKey.OpenSubKey(suffix, false);
                object value = null;
                if (subKey != null)
                {
                    value = subKey.GetValue(this.KeyName, notFoundIdx);
                }

                // value stays null when the key itself is missing, so both cases give
                // ValueDoesNotExist.
                if (value == null || value.ToString() == notFoundIdx)
                {
                    this.Result = ECheckResult.Error;
                    // The message names the view so that a value present only in the other
                    // 32/64-bit view can be recognized.
                    this.SetResultMessage("Registry value '" + full_key_name + " " + this.KeyName + " does not exist, WOW option is '" + this.CheckRegistryView.ToString() + "'");
                    LogWriter.WriteLogWarning(this.ResultMessage);

                    return EValueExistsResult.ValueDoesNotExist;
                }
                else
                {
                    // The value is kept as text; later comparisons parse it according to
                    // ValueType.
                    this.RegistryValue = value.ToString();
                    this.Result = ECheckResult.Success;

                    return EValueExistsResult.Success;
                }
            }
            catch (Exception ex)
            {
                // A read that throws, for example on denied access, is an Error with
                // ErrorDuringRead, kept separate from a value that is merely absent.
                this.Result = ECheckResult.Error;
                this.SetResultMessage("Registry value '" + full_key_name + " " + this.KeyName + " cannot be read. WOW option is '" + this.CheckRegistryView.ToString() + "'");
                LogWriter.WriteLogWarning(this.ResultMessage, ex);
                return EValueExistsResult.ErrorDuringRead;
            }
        }

        /// <summary>
        /// Sets the message and returns Error so it can sit in the false branch of a conditional
        /// assignment.
        /// </summary>
        private ECheckResult ErrorResultWithMessage(string msg)
        {
            this.SetResultMessage(msg);
            return ECheckResult.Error;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw any exceptions. It's designed to return a error code")]
        private void ExecuteValueCheck()
        {
            // An absent or unreadable value replaces the Error from the read with
            // ResultIfCheckNotExecutable, while the message from the read stays.
            if (this.ExecuteValueExistsCheckAndGetValue() != EValueExistsResult.Success)
            {
                this.Result = this.ResultIfCheckNotExecutable;
                return;
            }

            try
            {
                // The evaluators throw ArgumentException when the operator does not suit
                // ValueType, and parsing throws FormatException or OverflowException on bad text;
                // all of these end as NotExecutable.
                this.SetResultForValueCheck();
            }
            catch (Exception ex)
            {
                // Evaluation of the check is not possible for this system.
                // Set some default values.
                this.Result = ECheckResult.NotExecutable;
                // ex.Message carries the reason from the parser or evaluator into the result
                // message.
                this.SetResultMessage("Comparison cannot be executed. Reason: " + ex.Message);
            }
        }

        private void SetResultForValueCheck()
        {
            // Example: RegistryValue '10' and Value '9' with '>' succeed as unsignedInteger, since
            // 10 > 9, but fail as string, since ordinal comparison puts '1' before '9'.
            switch (this.Operator)
            {
                case "contains":
                    this.Result = EvaluateContains(this.RegistryValue, this.Value, this.ValueType)
                        ? ECheckResult.Success
                        : this.ErrorResultWithMessage("Registry Key Value does not contain the searched value.");
                    break;
                case "=":
                    this.Result = EvaluateEqual(this.RegistryValue, this.Value, this.ValueType)
                        ? ECheckResult.Success
                        : this.ErrorResultWithMessage("Registry Key Value does not equal the searched value.");
                    break;
                case ">":
                    this.Result = EvaluateGreater(this.RegistryValue, this.Value, this.ValueType)
                        ? ECheckResult.Success
                        : this.ErrorResultWithMessage("Registry Key Value is not greater than the searched value.");
                    break;
                case ">=":
                    this.Result = EvaluateGreaterOrEqual(this.RegistryValue, this.Value, this.ValueType)
                        ? ECheckResult.Success
                        : this.ErrorResultWithMessage("Registry Key Value is not greater than or equal the searched value.");
                    break;
                case "<":
                    this.Result = EvaluateSmaller(this.RegistryValue, this.Value, this.ValueType)
                        ? ECheckResult.Success
                        : this.ErrorResultWithMessage("Registry Key Value is not lower than the searched value.");
                    break;
                case "<=":
                    this.Result = EvaluateSmallerOrEqual(this.RegistryValue, this.Value, this.ValueType)
                        ? ECheckResult.Success
                        : this.ErrorResultWithMessage("Registry Key Value is not lower than or equal the searched value.");
                    break;
                case "!=":
                    this.Result = !EvaluateEqual(this.RegistryValue, this.Value, this.ValueType)
                        ? ECheckResult.Success
                        : this.ErrorResultWithMessage("Registry Key Value is equal the searched value.");
                    break;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is not designed to throw any exceptions. It's designed to return a error code")]
        private void ExecuteVersionCheck()
        {
            // Here an absent or unreadable value keeps the Error set by the read;
            // ResultIfCheckNotExecutable is not applied.
            if (this.ExecuteValueExistsCheckAndGetValue() != EValueExistsResult.Success)
            {
                return;
            }

            Version registryVer = null;
            Version value = null;

            try
            {
                // System.Version needs two to four numeric parts: '1.2.3' parses, while '5' or
                // '1.x' throws.
                registryVer = new Version(this.RegistryValue);
            }
            catch
            {
                this.Result = this.ErrorResultWithMessage(
                    string.Format(CultureInfo.CurrentCulture, "Registry Value '{0}' can not be converted to a version", this.RegistryValue));
            }

            try
            {
                // Both conversions are attempted; if both fail, the second message replaces the
                // first.
                value = new Version(this.Value);
            }
            catch
            {
                this.Result = this.ErrorResultWithMessage(
                    string.Format(CultureInfo.CurrentCulture, "Value '{0}' can not be converted to a version", this.Value));
            }

            // After a failed conversion, Result is already Error from ErrorResultWithMessage.
            if (registryVer == null || value == null)
            {
                return;
            }

            this.SetResultForVersionCheck(registryVer, value);
        }

        /// <summary>
        /// Missing Version components compare lower than zero. With '=', a registry value '1.2.0'
        /// against Value '1.2' therefore fails, while '1.2.0' &gt; '1.2' holds.
        /// </summary>
        private void SetResultForVersionCheck(Version registryVer, Version value)
        {
            try
            {
                switch (this.Operator)
                {
                    case "=":
                        this.Result = registryVer == value
                            ? ECheckResult.Success
                            : this.ErrorResultWithMessage("Registry Key Value does not equal the searched value.");
                        break;
                    case ">":
                        this.Result = registryVer > value
                            ? ECheckResult.Success
                            : this.ErrorResultWithMessage("Registry Key Value is not greater than the searched value.");
                        break;
                    case ">=":
                        this.Result = registryVer >= value
                            ? ECheckResult.Success
                            : this.ErrorResultWithMessage("Registry Key Value is not greater than or equal the searched value.");
                        break;
                    case "<":
                        this.Result = registryVer < value
                            ? ECheckResult.Success
                            : this.ErrorResultWithMessage("Registry Key Value is not lower than the searched value.");
                        break;
                    case "<=":
                        this.Result = registryVer <= value
                            ? ECheckResult.Success
                            : this.ErrorResultWithMessage("Registry Key Value is not lower than or equal the searched value.");
                        break;
                    case "!=":
                        this.Result = registryVer != value
                            ? ECheckResult.Success
                            : this.ErrorResultWithMessage("Registry Key Value is equal to the searched value.");
                        break;
                }
            }
            catch (Exception ex)
            {
                // Evaluation of the check is not possible for this system.
                // Set some default values.
                this.Result = ECheckResult.NotExecutable;
                this.SetResultMessage("Comparison cannot be executed. Reason: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the hive in the view chosen by CheckRegistryView on every call and wraps it as an
        /// IRegistryKey; because the method is virtual, a subclass can return a different
        /// IRegistryKey.
        /// </summary>
        protected virtual IRegistryKey RootRegistryKey()
        {
            var baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(this.KeyRoot, this.CheckRegistryView);
            return new DorsavelRegistryKey(baseKey);
        }

        /// <summary>
        /// ErrorMessage, when present, follows the check's own text on a new line.
        /// </summary>
        private void SetResultMessage(string msg)
        {
            this.ResultMessage = msg;
            if (!string.IsNullOrEmpty(this.ErrorMessage))
            {
                this.ResultMessage += "\n " + this.ErrorMessage;
            }
        }

        /// <summary>
        /// string.Contains is ordinal and case-sensitive, so 'Program Files' contains 'Files' but
        /// not 'files'.
        /// </summary>
        private static bool EvaluateContains(string x, string y, RegistryKeyKeyValueType valueType)
        {
            if (valueType != RegistryKeyKeyValueType.@string)
            {
                throw new ArgumentException("Check for 'Contains' is only valid for string values.");
            }

            return x.Contains(y);
        }

        private static bool EvaluateEqual(string x, string y, RegistryKeyKeyValueType valueType)
        {
            // '=' and '!=' accept all three value types, unlike the ordered comparisons: strings
            // compare exactly, binary values as booleans and anything else as unsigned 64-bit
            // numbers.
            if (valueType == RegistryKeyKeyValueType.@string)
            {
                return x == y;
            }
            else if (valueType == RegistryKeyKeyValueType.binary)
            {
                return ToBoolean(x) == ToBoolean(y);
            }
            else
            {
                return ToUInt64(x) == ToUInt64(y);
            }
        }

        private static bool EvaluateGreaterOrEqual(string x, string y, RegistryKeyKeyValueType valueType)
        {
            // Only unsignedInteger and string are ordered. Every other type throws, which
            // ExecuteValueCheck reports as NotExecutable; the three sibling methods below follow
            // the same pattern.
            if (valueType == RegistryKeyKeyValueType.unsignedInteger)
            {
                return ToUInt64(x) >= ToUInt64(y);
            }
            else if (valueType == RegistryKeyKeyValueType.@string)
            {
                // Ordinal comparison orders by character code, so 'B' (66) sorts before 'a' (97).
                return string.Compare(x, y, StringComparison.Ordinal) >= 0;
            }
            else
            {
                throw new ArgumentException("Check for '>=' is not valid for binary values.");
            }
        }

        private static bool EvaluateSmallerOrEqual(string x, string y, RegistryKeyKeyValueType valueType)
        {
            if (valueType == RegistryKeyKeyValueType.unsignedInteger)
            {
                return ToUInt64(x) <= ToUInt64(y);
            }
            else if (valueType == RegistryKeyKeyValueType.@string)
            {
                return string.Compare(x, y, StringComparison.Ordinal) <= 0;
            }
            else
            {
                throw new ArgumentException("Check for '<=' is not valid for binary values.");
            }
        }

        private static bool EvaluateGreater(string x, string y, RegistryKeyKeyValueType valueType)
        {
            if (valueType == RegistryKeyKeyValueType.unsignedInteger)
            {
                return ToUInt64(x) > ToUInt64(y);
            }
            else if (valueType == RegistryKeyKeyValueType.@string)
            {
                return string.Compare(x, y, StringComparison.Ordinal) > 0;
            }
            else
            {
                throw new ArgumentException("Check for '>' is not valid for binary values.");
            }
        }

        private static bool EvaluateSmaller(string x, string y, RegistryKeyKeyValueType valueType)
        {
            if (valueType == RegistryKeyKeyValueType.unsignedInteger)
            {
                return ToUInt64(x) < ToUInt64(y);
            }
            else if (valueType == RegistryKeyKeyValueType.@string)
            {
                return string.Compare(x, y, StringComparison.Ordinal) < 0;
            }
            else
            {
                throw new ArgumentException("Check for '<' is not valid for binary values.");
            }
        }

        private static bool ToBoolean(string value)
        {
            // bool.Parse accepts 'True' or 'false' in any case, with surrounding white space, and
            // throws FormatException for anything else, including '1'.
            return bool.Parse(value);
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "Variables must have fixed bit count. Do not change to int/long/char/...")]
        private static UInt64 ToUInt64(string value)
        {
            // UInt64.Parse throws FormatException for text such as '0x10', and OverflowException
            // for '-1' or for numbers above 18446744073709551615.
            return UInt64.Parse(value);
        }
    }
}
