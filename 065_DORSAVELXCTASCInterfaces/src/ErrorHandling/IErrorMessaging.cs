namespace DORSAVEL.XCT.GUI.ErrorHandling
{
    /// <summary>
    /// Shows the messages of the error buffer to the user (SAF node XCT.GUI.ErrorMessaging).
    /// </summary>
    public interface IErrorMessaging
    {
        void ClearErrors();
        int CountErrors();
        void ShowErrors(string strTitle, string strCaption);
    }
}
