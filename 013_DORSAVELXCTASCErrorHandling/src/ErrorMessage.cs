/*
 * Holds a message text and its level as plain settable properties. A new instance starts with no
 * text and level Error, which is the same level the single-argument string Add of ErrorBuffer
 * uses.
 */
namespace DORSAVEL.XCT.ASC.ErrorHandling
{
    public class ErrorMessage : IErrorMessage
    {
        #region member
        protected string m_strText;
        protected ErrorLevel m_eErrorLevel;
        #endregion

        #region constructor
        public ErrorMessage()
        {
            m_strText = null;
            m_eErrorLevel = ErrorLevel.Error;
        }
        #endregion

        #region IErrorMessage Member

        public ErrorLevel Level
        {
            get { return m_eErrorLevel; }
            set { m_eErrorLevel = value; }
        }

        public string Text
        {
            get { return m_strText; }
            set { m_strText = value; }
        }
        #endregion
    }
}
