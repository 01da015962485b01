/*
 * Pulls words from the scanner in order and turns each /begin and /end keyword into open and close
 * calls on the builder. Every other word is ignored.
 */
namespace FunctionLibrary.A2LStructureHandling
{
    public class A2LStructureParser
    {
        private readonly A2LStructureScanner _scanner;
        private readonly A2LStructureBuilder _builder;

        public A2LStructureParser(
            A2LStructureScanner scanner,
            A2LStructureBuilder builder
        )
        {
            _scanner = scanner;
            _builder = builder;
        }

        /// <summary>
        /// The scanner must already be initialized, because HasNextWord reads the loaded text.
        /// </summary>
        public void ParseDocument()
        {
            while (_scanner.HasNextWord)
            {
                string word = _scanner.GetNextWord();
                if (word == "/begin")
                {
                    string blockName = _scanner.GetNextWord();
                    // An IF_DATA block takes its next word as a suffix, so "/begin IF_DATA XCP"
                    // opens a block named IF_DATA:XCP.
                    if (blockName == "IF_DATA")
                    {
                        blockName += ":" + _scanner.GetNextWord();
                    }
                    _builder.OpenBlock(blockName);
                }
                else if (word == "/end")
                {
                    _builder.CloseSection();
                }
            }
        }
    }
}
