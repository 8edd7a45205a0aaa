using System.Collections.Generic;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// One node of the tree that a tree view bridge gives: its name and its child nodes.
    /// </summary>
    public class TreeNode
    {
        public string Name { get; set; }
        public List<TreeNode> Children { get; } = new List<TreeNode>();
    }
}
