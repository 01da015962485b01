/*
 * Builds a tree of named blocks from a flat sequence of open and close calls. It keeps the
 * innermost open block as a cursor so that each new block nests under it.
 */
namespace FunctionLibrary.A2LStructureHandling
{
    public class A2LStructureBuilder
    {
        private A2LStructureBlock _rootBlock;
        private A2LStructureBlock _currentBlock;

        public A2LStructureBlock RootBlock
        {
            get { return _rootBlock; }
        }

        /// <summary>
        /// The first call creates the root. Each later call adds a child under the current block,
        /// links the child back to it and makes the child current.
        /// </summary>
        public void OpenBlock(string name)
        {
            if (_rootBlock == null)
            {
                _rootBlock = new A2LStructureBlock();
                _currentBlock = _rootBlock;
            }
            else
            {
                A2LStructureBlock newBlock = new A2LStructureBlock();
                _currentBlock.SubBlocks.Add(newBlock);
                newBlock.Parent = _currentBlock;
                _currentBlock = newBlock;
            }
            _currentBlock.Name = name;
        }

        /// <summary>
        /// Moves the cursor back to the parent, so at least one OpenBlock must have happened before
        /// this is called.
        /// </summary>
        public void CloseSection()
        {
            _currentBlock = _currentBlock.Parent;
        }
    }
}
