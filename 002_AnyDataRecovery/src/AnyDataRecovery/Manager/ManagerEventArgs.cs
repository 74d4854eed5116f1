using System;
using System.Collections.Generic;
using DataRecoveryDLL;

namespace AnyDataRecovery.Manager
{
    /// <summary>
    /// A node (Value) was added under Target.
    /// </summary>
    public class NodeChildrenChangedEventArgs : EventArgs
    {
        public NodeBase Target { get; set; }
        public NodeBase Value { get; set; }
    }

    /// <summary>
    /// Files were checked or unchecked (IsSelected) from the node Source of one view.
    /// </summary>
    public class SelectedItemChangedEventArgs : EventArgs
    {
        public NodeBase Source { get; set; }
        public List<FileDataInfo> ChangedFiles { get; set; }
        public bool? IsSelected { get; set; }
    }
}
