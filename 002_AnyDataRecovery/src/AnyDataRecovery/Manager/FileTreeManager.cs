/*
 * Builds the folder tree for scan results one scanned item at a time. AddNode gets or creates the
 * item's node through CreateNode, and if it has no parent yet, CreateNodePath climbs the
 * ParentFolder chain, creating and linking missing ancestor nodes, counting files and merging
 * category flags upward. A top folder whose parent folder is named "Root" is attached under this
 * manager's root. Only folders are added to a node's Children collection; files are reported
 * through OnChildrenChanged and reach the base class child cache.
 */
using AppService.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace AnyDataRecovery.Manager
{
    [Export(typeof(FileTreeManager))]
    public class FileTreeManager : FileManagerBase
    {

        private log4net.ILog logger = log4net.LogManager.GetLogger("FileTreeManager");

        public FileTreeManager()
        {
            // Replaces the base placeholder with a named root that owns an observable child
            // collection.
            root = new NodeBase("Root", "Root");
            root.Children = new AsyncObservableCollection<NodeBase>();
            root.CategoryType = FileCategoryType.DEFAULT;
        }


        /// <summary>
        /// Returns the existing node for an item, or creates, registers and maps a new one. Level
        /// counts the backslash-separated segments of FullPath, so a file at C:\A\b.txt gets 3,
        /// while a partition root folder is forced to 1. A file's category comes from its
        /// upper-cased extension: no extension gives NONE, an unmapped one UNKNOWN; folders start
        /// with the default category and gain flags from their files. Errors are logged and
        /// rethrown.
        /// </summary>
        private NodeBase CreateNode(DataRecoveryDLL.IItemInfoBase file)
        {
            try
            {
                if (!nodeFileMap.ContainsKey(file))
                {
                    NodeBase node = new NodeBase(file.Name, file.Name);
                    allNodes.Add(node);
                    node.Source = file;
                    node.FileSize = file.Size;
                    node.Level = file.FullPath.Split('\\').Length;

                    node.Children = new AsyncObservableCollection<NodeBase>();
                    if (file.Type == DataRecoveryDLL.ItemType.File)
                    {
                        node.Extension = Helper.CommonHelper.TSGetExtension(file.FullPath);
                        if (string.IsNullOrEmpty(node.Extension))
                        {
                            node.CategoryType = FileCategoryType.NONE;
                        }
                        else
                        {
                            if (FileExtensionManager.FileExtensionToFileCategoryType.ContainsKey(node.Extension.ToUpper()))
                            {
                                node.CategoryType = FileExtensionManager.FileExtensionToFileCategoryType[node.Extension.ToUpper()];
                            }
                            else
                            {
                                node.CategoryType = FileCategoryType.UNKNOWN;
                            }
                        }
                    }
                    else if (file.Type == DataRecoveryDLL.ItemType.Folder)
                    {
                        node.IsFolder = true;
                        if ((file as DataRecoveryDLL.FolderDataInfo).IsPartitionRoot)
                        {
                            node.Level = 1;
                        }
                    }
                    nodeFileMap.Add(file, node);
                }
                return nodeFileMap[file];
            }
            catch (Exception e)
            {
                logger.Error(e);
                throw e;
            }
        }

        /// <summary>
        /// Starting at the item, each pass links the current item's node to its parent folder's
        /// node, creating the parent if needed, then moves up to that parent until an item has no
        /// ParentFolder. GetNode finds each item because AddNode created the first and the previous
        /// pass created each parent. The walk runs to the top even where links already exist, so
        /// every ancestor's Count and category are updated for each new file.
        /// </summary>
        private void CreateNodePath(DataRecoveryDLL.IItemInfoBase file, NodeBase node)
        {
            try
            {
                Queue<DataRecoveryDLL.IItemInfoBase> queue = new Queue<DataRecoveryDLL.IItemInfoBase>();
                queue.Enqueue(file);
                while (queue.Count > 0)
                {
                    var item = queue.Dequeue();
                    if (item.ParentFolder != null)
                    {
                        var itemNode = GetNode(item);
                        var parentNode = CreateNode(item.ParentFolder);
                        itemNode.Parent = parentNode;
                        // Existing folders are met again for every new file below them; this check
                        // keeps them from being added or reported twice.
                        if (!parentNode.Children.Contains(itemNode))
                        {
                            if (itemNode.IsFolder)
                            {
                                parentNode.Children.Add(itemNode);
                            }
                            OnChildrenChanged(parentNode, itemNode);
                        }
                        // Tests the original file, not the current item. Adding one file
                        // therefore increments Count once on every ancestor, so Count is the
                        // number of files anywhere below a node.
                        if (file.Type == DataRecoveryDLL.ItemType.File)
                        {
                            parentNode.Count++;
                            // Called at every level, but each call stops at the first ancestor
                            // that already holds the categories, so repeats end quickly.
                            ChangeParentNodeCategoryType(itemNode);
                        }

                        // A parent folder named "Root" with no parent of its own marks the current
                        // item as a top folder; it goes under this manager's root, and root.Source
                        // points at that scanned Root folder.
                        if (parentNode.Parent == null && item.ParentFolder.Name == "Root")
                        {
                            var rootNode = CreateNode(item);
                            root.Source = item.ParentFolder;

                            if (root.Children == null)
                            {
                                root.Children = new AsyncObservableCollection<NodeBase>();
                            }
                            if (!root.Children.Contains(rootNode))
                            {
                                root.Children.Add(rootNode);
                                OnChildrenChanged(root, rootNode);
                            }
                        }
                        queue.Enqueue(item.ParentFolder);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Fatal("Create full note path failed", e);
                throw e;
            }
        }

        /// <summary>
        /// ORs a node's category flags into its parent, then that parent's into its own parent,
        /// stopping at the first parent that already has them all. Example: the first file of a new
        /// category adds it to each ancestor up to the top, while a second file of that category
        /// stops at its direct parent.
        /// </summary>
        private void ChangeParentNodeCategoryType(NodeBase node)
        {
            try
            {
                var queue = new Queue<NodeBase>();
                queue.Enqueue(node);
                while (queue.Count > 0)
                {
                    var p = queue.Dequeue();
                    if (p != null && p.Parent != null && !p.Parent.CategoryType.HasFlag(p.CategoryType))
                    {
                        p.Parent.CategoryType = p.Parent.CategoryType | p.CategoryType;
                        queue.Enqueue(p.Parent);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        /// <summary>
        /// Items whose node already has a parent are skipped, so adding the same item again does
        /// not count it twice.
        /// </summary>
        public override void AddNode(DataRecoveryDLL.IItemInfoBase file)
        {
            try
            {
                NodeBase node = CreateNode(file);
                if (node == null)
                {
                    return;
                }
                if (node.Parent == null)
                {
                    CreateNodePath(file, node);
                }
            }
            catch (Exception e)
            {
                logger.Fatal("Add note failed", e);
                throw e;
            }

        }

        /// <summary>
        /// Resets the root's file count, which the base clear does not touch, before clearing the
        /// shared caches.
        /// </summary>
        public override void ClearData()
        {
            root.Count = 0;
            base.ClearData();
        }
    }
}
