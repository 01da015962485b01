namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Builds A2L text blocks for bypass settings from the hardware description data.
    /// </summary>
    public class BypassA2lInfoGenerator
    {
        #region Constants

        /// <summary>
        /// A2l templatefor synchronized dma stimulation
        /// </summary>
        private const string A2L_SYNCHRONIZED_DMA_STIM =
        "/begin IF_DATA SYNCHRONIZED_DMA_STIM\r\n%AmlVersion%\r\n/begin MAILBOX\r\n%MailboxVersion%\r\n%MailboxAddress%\r\n/end MAILBOX\r\n/end IF_DATA\r\n\r\n";

        #endregion Constants

        #region get methods

        /// <summary>
        /// generate an a2l bypass comment.
        /// </summary>
        /// <returns>a2l text block.</returns>
        public string GetBypassComment()
        {
            return null;
        }

        /// <summary>
        /// generate an a2l text block for synchronized dma stim settings.
        /// </summary>
        /// <param name="ohiData"></param>
        /// <returns>a2l text block.</returns>
        public string CreateSynchronizedDmaStimBlock(ETK_XETK_DATA ohiData)
        {
            // The block is generated only when synchronized DMA stimulation is present. Otherwise
            // null is returned, meaning no block.
            if ((ohiData.BYPASS_METHODS == null) ||
                (ohiData.BYPASS_METHODS.SYNCHRONIZED_DMA_STIM == null))
            {
                return null;
            }

            string aChunk = A2L_SYNCHRONIZED_DMA_STIM;
            // The placeholders are replaced one after another. The AML version is fixed, while
            // mailbox version and address come from the data.
            aChunk = aChunk.Replace("%AmlVersion%", "AML_VERSION_1_0_0");
            aChunk = aChunk.Replace("%MailboxVersion%", GetHexString(ohiData.BYPASS_METHODS.SYNCHRONIZED_DMA_STIM.VERSION));
            aChunk = aChunk.Replace("%MailboxAddress%", GetHexString(ohiData.BYPASS_METHODS.SYNCHRONIZED_DMA_STIM.MAILBOX_ADDRESS)); 

            return aChunk;
        }

        /// <summary>
        /// Integer to hex string conversion.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="number"></param>
        /// <returns></returns>
        private string GetHexString<T>(T number)
        {
            // Writes an uppercase hex value without padding. For example, 255 becomes "0xFF".
            return string.Format("0x{0:X}", number);
        }
        #endregion get methods

    } 
}
