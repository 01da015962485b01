/*
 * Models a tree of named blocks and resolves slash-separated paths by walking SubBlocks one
 * segment at a time from a given root.
 */
using System.Collections.Generic;
using System.Linq;


namespace FunctionLibrary.A2LStructureHandling
{
	public class A2LStructureBlock
	{
        public string Name { get; set; }
        public A2LStructureBlock Parent { get; set; }
        public List<A2LStructureBlock> SubBlocks { get; } = new List<A2LStructureBlock>();


        public A2LStructureBlock GetSubBlock(string name)
        {
            // Name matching is exact and case-sensitive; the first match wins, so a later sibling
            // with the same name is never returned, and no match gives null.
            return SubBlocks.FirstOrDefault(b => b.Name.Equals(name));
        }


        public static A2LStructureBlock GetBlock(A2LStructureBlock root, string xPath)
        {
            A2LStructureBlock curr = root;
            foreach (string name in xPath.Split('/'))
            {
                // For "A/B" the walk goes root, then its child "A", then that block's child "B";
                // the root's own name is never compared, and the first missing segment ends the
                // walk with null.
                curr = curr.GetSubBlock(name);
                if (curr == null)
                    break;
            }
            return curr;
        }
    }
}
