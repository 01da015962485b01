using System.Collections.Generic;

namespace DORSAVEL.XCT.ASC.ErrorHandling
{
    /// <summary>
    /// Collects error, warning and info messages for later display (SAF node XCT.ASC.ErrorBuffer).
    /// </summary>
    public interface IErrorBuffer : IEnumerable<IErrorMessage>
    {
        int Count { get; }
        void Clear();

        IErrorMessage CreateMessage();
        void Add(string strMessage);
        void Add(string strMessage, ErrorLevel eErrorLevel);
        void Add(IErrorMessage pMessage);

        /// <summary>The most severe message, or null when the buffer is empty.</summary>
        IErrorMessage GetMessage();
    }
}
