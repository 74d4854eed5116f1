/*
 * Keeps a tree of NodeBase objects built from scanned items and keeps their three-state check
 * marks consistent. Nodes are listed in allNodes and found from their source item through
 * nodeFileMap, while the children, parents and allChildren dictionaries cache parent links on
 * demand. Subclasses create nodes in AddNode and report each new link through OnChildrenChanged,
 * which records the link, turns fully checked ancestors to partial and raises
 * NodeChildrenChangedEvent. After AttachSelectionManager subscribes, selection changes from
 * elsewhere set the matching nodes and then recompute each ancestor, deepest first. ClearData
 * empties every cache before the tree is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using AppService;
using AppService.Core;

namespace AnyDataRecovery.Manager
{
    [Export(typeof(IFileManagerBase))]
    public class FileManagerBase : IFileManagerBase
    {
        private log4net.ILog logger = log4net.LogManager.GetLogger("FileManagerBase");

        protected ISelectionManager _selectionManager;

        protected IScanManager _scanManager;

        public event NodeChildrenChangedEventHandler NodeChildrenChangedEvent;

        /// <summary>
        /// Placeholder root with an empty name and id; FileTreeManager replaces it in its own
        /// constructor.
        /// </summary>
        protected NodeBase root = new NodeBase("", "");
        protected List<NodeBase> allNodes = new List<NodeBase>();

        /// <summary>
        /// One node per scanned item, keyed by the item's own equality; CreateNode uses it to reuse
        /// nodes and GetNode uses it to look them up.
        /// </summary>
        protected Dictionary<DataRecoveryDLL.IItemInfoBase, NodeBase> nodeFileMap =
            new Dictionary<DataRecoveryDLL.IItemInfoBase, NodeBase>();
        /// <summary>
        /// Child lists per node. A list is filled either as OnChildrenChanged reports links or, on
        /// the first GetChildren call, by scanning for nodes whose Parent matches. Once a key
        /// exists it is never rescanned, so later links reach it only through OnChildrenChanged.
        /// </summary>
        private Dictionary<NodeBase, List<NodeBase>> children = new Dictionary<NodeBase, List<NodeBase>>();
        /// <summary>
        /// Ancestor lists, nearest parent first, computed once per node by GetParents and kept
        /// until ClearData even if a Parent changes later.
        /// </summary>
        private Dictionary<NodeBase, List<NodeBase>> parents = new Dictionary<NodeBase, List<NodeBase>>();
        /// <summary>
        /// Descendant lists from GetAllChildren, stored only after the scan has completed.
        /// </summary>
        private Dictionary<NodeBase, List<NodeBase>> allChildren = new Dictionary<NodeBase, List<NodeBase>>();


        /// <summary>
        /// The scan manager resolved here is later read by GetAllChildren to decide whether a
        /// result may be cached.
        /// </summary>
        public FileManagerBase()
        {
            _scanManager = IoC.Get<IScanManager>();
        }

        /// <summary>
        /// Must be called before selection changes can update check marks here; the handler is not
        /// unsubscribed by this class.
        /// </summary>
        public void AttachSelectionManager(ISelectionManager selectionManager)
        {
            _selectionManager = selectionManager;
            _selectionManager.SelectedItemChangedEvent += SelectionManager_SelectedItemChangedEvent;
        }

        private void SelectionManager_SelectedItemChangedEvent(object sender, SelectedItemChangedEventArgs args)
        {
            OnSelectedItemChanged(args);
        }

        /// <summary>
        /// Events whose Source is one of this manager's own nodes are skipped; only changes coming
        /// from another source are mirrored onto this tree.
        /// </summary>
        protected virtual void OnSelectedItemChanged(SelectedItemChangedEventArgs args)
        {
            var nodeSource = args.Source;
            if (HasNode(nodeSource))
            {
                return;
            }
            SetCheckState(args.ChangedFiles, args.IsSelected);
        }

        /// <summary>
        /// Sets each listed file's node to the given state, gathers all of their ancestors, then
        /// settles each distinct ancestor from its children. Going by descending Level means a
        /// deeper folder is settled before its own parent reads it. Example: folder A (level 2)
        /// holds folder B (level 3) with files f1 and f2, both checked; unchecking f1 makes B null
        /// because its children are mixed, then A null because its only child B is null. Any
        /// exception is logged and swallowed.
        /// </summary>
        private void SetCheckState(List<DataRecoveryDLL.FileDataInfo> files_, bool? state)
        {
            try
            {
                // selectLock is static, so check updates from every manager instance run one at a
                // time.
                lock (selectLock)
                {
                    // A null list makes this copy throw, which the catch below logs; an empty list
                    // returns with nothing changed. Files that have no node are skipped.
                    List<DataRecoveryDLL.FileDataInfo> files = new List<DataRecoveryDLL.FileDataInfo>(files_);
                    if (files == null || files.Count == 0)
                    {
                        return;
                    }

                    List<NodeBase> parentsList = new List<NodeBase>();
                    foreach (var item in files)
                    {
                        var node = GetNode(item);
                        if (node == null)
                            continue;
                        node.IsChecked = state;
                        var nodeParents = GetParents(node);
                        parentsList.AddRange(nodeParents);
                    }
                    foreach (var item in parentsList.Distinct().OrderByDescending(p => p.Level))
                    {
                        var nodeChildren = GetChildren(item);
                        if (nodeChildren == null)
                            continue;
                        // All returns true for an empty list, so a parent whose cached child list
                        // is empty ends up checked.
                        if (nodeChildren.All(p => p.IsChecked == true))
                        {
                            item.IsChecked = true;
                            continue;
                        }
                        if (nodeChildren.All(p => p.IsChecked == false))
                        {
                            item.IsChecked = false;
                            continue;
                        }
                        // Mixed children, or any partial child, make the parent partial.
                        item.IsChecked = null;
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        public virtual void AddNode(DataRecoveryDLL.IItemInfoBase file)
        {
        }

        /// <summary>
        /// Empties the caches and the root's children but keeps the root node itself; GC.Collect
        /// then forces a collection so the dropped tree can be freed at once. Errors are logged,
        /// not thrown.
        /// </summary>
        public virtual void ClearData()
        {
            try
            {
                if (children != null)
                {
                    children.Clear();
                }
                if (parents != null)
                {
                    parents.Clear();
                }
                if (allNodes != null)
                {
                    allNodes.Clear();
                }
                if (allChildren != null)
                {
                    allChildren.Clear();
                }
                if (nodeFileMap != null)
                {
                    nodeFileMap.Clear();
                }
                if (root.Children != null)
                {
                    root.Children.Clear();
                }
                GC.Collect();
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        /// <summary>
        /// Returns the live list, so callers see later additions and the effect of ClearData.
        /// </summary>
        public List<NodeBase> GetAllNodes()
        {
            return allNodes;
        }

        /// <summary>
        /// These locks are static and shared by every instance, subclasses included.
        /// </summary>
        private static readonly object childrenLock = new object();
        private static readonly object allChildrenLock = new object();
        private static readonly object selectLock = new object();

        /// <summary>
        /// Follows Parent links upward, adding each ancestor nearest first, and caches the list;
        /// later calls return that same list object. Example: a file whose chain runs B, then A,
        /// then a top node gives [B, A, top]. Returns null if anything throws.
        /// </summary>
        public List<NodeBase> GetParents(NodeBase node)
        {
            try
            {
                if (!parents.ContainsKey(node))
                {
                    parents.Add(node, new List<NodeBase>());
                    var queue = new Queue<NodeBase>();
                    queue.Enqueue(node);
                    while (queue.Count > 0)
                    {
                        var p = queue.Dequeue();
                        // The topmost node enqueues its null Parent; skipping it here lets the
                        // queue empty and ends the loop.
                        if (p != null)
                        {
                            if (p.Parent != null)
                            {
                                parents[node].Add(p.Parent);
                            }
                            queue.Enqueue(p.Parent);
                        }
                    }
                }
                return parents[node];
            }
            catch (Exception e)
            {
                logger.Error(e);
                return null;
            }
        }

        public virtual NodeBase GetRoot(FileCategoryType type = FileCategoryType.DEFAULT)
        {
            return root;
        }

        /// <summary>
        /// Works in a set order: record the link in the children cache, adjust check marks, then
        /// notify listeners, so handlers already find the new child through GetChildren.
        /// </summary>
        protected void OnChildrenChanged(NodeBase target, NodeBase value)
        {
            lock (childrenLock)
            {
                if (children != null)
                {
                    if (children.ContainsKey(target))
                    {
                        children[target].Add(value);
                    }
                    else
                    {
                        children.Add(target, new List<NodeBase> { value });
                    }
                }
            }
            // A new child of a fully checked node has its own state, so the node and every fully
            // checked ancestor become partial (null); unchecked or partial ancestors stay as they
            // are.
            if (target.IsChecked == true)
            {
                target.IsChecked = null;
                var parentsList = GetParents(target).FindAll(p => p.IsChecked == true);
                if (parentsList.Count > 0)
                {
                    foreach (var item in parentsList)
                    {
                        item.IsChecked = null;
                    }
                }
            }
            if (NodeChildrenChangedEvent != null)
                NodeChildrenChangedEvent(this, new NodeChildrenChangedEventArgs { Target = target, Value = value});
        }

        /// <summary>
        /// Builds a node's child list on first request and caches it. A FileFilterManager searches
        /// its node list for the node's category; any other type searches allNodes. Returns null if
        /// anything throws.
        /// </summary>
        public List<NodeBase> GetChildren(NodeBase node)
        {
            try
            {
                lock (childrenLock)
                {
                    if (!children.ContainsKey(node))
                    {
                        List<NodeBase> nodeChildren = null;
                        if (GetType() == typeof(FileFilterManager))
                        {
                            nodeChildren = (this as FileFilterManager).GetAllNodes(node.CategoryType).FindAll(p => p.Parent == node);
                        }
                        else
                        {
                            nodeChildren = allNodes.FindAll(p => p.Parent == node);
                        }
                        
                        if(nodeChildren == null)
                        {
                            return null;
                        }
                        children.Add(node, nodeChildren);
                    }
                    return children[node];
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
                return null;
            }
        }

        /// <summary>
        /// Collects every descendant breadth-first, expanding only nodes marked IsFolder. Example:
        /// folder F holding file a and folder S, where S holds file b, yields a and S before b.
        /// While a scan is still running the list is rebuilt on each call, since more nodes may
        /// arrive; once it has completed the first result is cached. Returns null if anything
        /// throws.
        /// </summary>
        public List<NodeBase> GetAllChildren(NodeBase node)
        {
            lock(allChildrenLock)
            {
                try
                {
                    if (allChildren.ContainsKey(node))
                    {
                        return allChildren[node];
                    }

                    List<NodeBase> result = new List<NodeBase>();

                    var queue = new Queue<NodeBase>(GetChildren(node));
                    while (queue.Count > 0)
                    {
                        var item = queue.Dequeue();
                        if (item != null)
                        {
                            result.Add(item);
                            if (item.IsFolder)
                            {
                                foreach (var childItem in GetChildren(item))
                                {
                                    queue.Enqueue(childItem);
                                }
                            }
                        }
                    }
                    if (_scanManager.State == ScanState.Complete)
                    {
                        allChildren.Add(node, result);
                    }
                    return result;
                }
                catch (Exception e)
                {
                    logger.Error(e);
                    return null;
                }
            }
            
        }

        /// <summary>
        /// Membership uses List.Contains, a linear scan over every node.
        /// </summary>
        public virtual bool HasNode(NodeBase node)
        {
            if (node == null || !allNodes.Contains(node))
                return false;
            return true;
        }

        /// <summary>
        /// Returns null for a null item or one that has no node yet.
        /// </summary>
        public NodeBase GetNode(DataRecoveryDLL.IItemInfoBase file)
        {
            if (file != null && nodeFileMap.ContainsKey(file))
            {
                return nodeFileMap[file];
            }
            return null;
        }
    }
}
