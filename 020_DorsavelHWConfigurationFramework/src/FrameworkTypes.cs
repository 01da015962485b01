namespace Dorsavel.HWConfiguration.Framework
{
    using System;
    using System.Xml.Serialization;

    // Types the framework's callers use that no other file of the framework holds, written from their uses.

    /// <summary>
    /// Handler of the configuration manager's information events (suggested changes, visualization changes,
    /// failed validation, check of a loaded model).
    /// </summary>
    public delegate void InfoEventHandler(object sender, InfoEventArgs e);

    /// <summary>
    /// The answer a user gives to a confirmation.
    /// </summary>
    public enum UserFeedback
    {
        OK,
        Cancel
    }

    /// <summary>
    /// The kind of a message shown to the user.
    /// </summary>
    public enum UserFeedbackType
    {
        Information,
        Warning,
        Error
    }

    /// <summary>
    /// Data type of an Input control (Visualization schema).
    /// </summary>
    [Serializable]
    public enum InputDataType
    {
        StringType,
        NumberType,
        IPV4Address
    }

    /// <summary>
    /// Element names of the CustomDialog choice (Visualization schema).
    /// </summary>
    [Serializable]
    [XmlType(IncludeInSchema = false)]
    public enum ItemsChoiceType
    {
        AssemblyName,
        ClassName,
        ProgID
    }

    /// <summary>
    /// Element names of the ExternalTool choice (Visualization schema).
    /// </summary>
    [Serializable]
    [XmlType(IncludeInSchema = false)]
    public enum ItemsChoiceType1
    {
        AssemblyName,
        ClassName,
        ExecutablePath,
        ProgID
    }

    /// <summary>
    /// The members of <see cref="VisualizationMediator"/> that the configuration manager and the dependency
    /// controllers use.
    /// </summary>
    public interface IVisualizationMediator
    {
        string LastErrorMessage { get; }
        bool IsVisualizationModified { get; }
        bool LoadFromString(string visualizationXml);
        string WriteToString();
        bool CheckAgainstSchema();
        ControlElement GetControlByDataModelRef(string xPath);
    }
}
