using System.Collections.Generic;

namespace AnyDataRecovery.Manager
{
    /// <summary>
    /// The file tree seen by category: a node's children are looked for among the nodes of its category only.
    /// </summary>
    public class FileFilterManager : FileTreeManager
    {
        public List<NodeBase> GetAllNodes(FileCategoryType type)
        {
            return allNodes.FindAll(p => p.CategoryType.HasFlag(type));
        }
    }
}
