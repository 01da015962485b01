/*
 * Collects error messages in a list. The string overloads wrap text in a new message object,
 * substituting a resource text when the input is empty. GetMessage returns the entry with the
 * lowest level value.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.ASC.ErrorHandling
{
    public class ErrorBuffer : List<IErrorMessage>, IErrorBuffer
    {
        #region IErrorBuffer Member

        public IErrorMessage CreateMessage()
        {
            return new ErrorMessage();
        }

        public void Add(string strMessage)
        {
            Add(strMessage, ErrorLevel.Error);
        }

        public void Add(string strMessage, ErrorLevel eErrorLevel)
        {
            // Null or empty text is replaced by the resource string only when the resource service
            // exists. If the service is missing or the resource string is empty, nothing is added.
            if(string.IsNullOrEmpty(strMessage) && ServiceProxy.ResourceService != null)
                strMessage = ServiceProxy.ResourceService.LoadString("Text.Error.Unknown.Message");

            if (!string.IsNullOrEmpty(strMessage))
            {
                IErrorMessage message = CreateMessage();
                if (message != null)
                {
                    message.Text = strMessage;
                    message.Level = eErrorLevel;

                    Add(message);
                }
            }
        }
        public void Add(IErrorMessage pMessage)
        {
            if (pMessage != null)
                base.Add(pMessage);
        }

        public IErrorMessage GetMessage()
        {
            IErrorMessage retVal = null;

            foreach (IErrorMessage message in this)
            {
                // The strict less-than keeps the first of several messages with equal levels. An
                // empty buffer returns null.
                if (retVal == null || message.Level < retVal.Level)
                    retVal = message;
            }

            return retVal;
        }
        #endregion
    }
}
