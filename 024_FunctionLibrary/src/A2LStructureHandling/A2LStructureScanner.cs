namespace FunctionLibrary.A2LStructureHandling
{
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;

    public class A2LStructureScanner
    {
        private string _fileContent;
        private int _position;
        public bool HasNextWord
        {
            get { return _position < _fileContent.Length; }
        }

        public void InitializeFromFile(string filePath)
        {
            this.Initialize(File.ReadAllText(filePath));
        }

        public void Initialize(string fileContent)
        {
            _fileContent = fileContent.Trim();
            // The non-greedy match with Singleline removes each comment up to its first closing
            // marker, even across line breaks.
            _fileContent = Regex.Replace(_fileContent, @"/\*.*?\*/", "", RegexOptions.Singleline);
            _fileContent = Regex.Replace(_fileContent, @"\s+", " ");
            _position = 0;
        }

        public string GetNextWord()
        {
            StringBuilder result = new StringBuilder();
            while (HasNextWord && _fileContent[_position] != ' ')
            {
                result.Append(_fileContent[_position++]);
            }
            // This skips the separating space. After the last word the position passes the end,
            // and HasNextWord then stays false.
            ++_position;
            return result.ToString();
        }
    }
}
