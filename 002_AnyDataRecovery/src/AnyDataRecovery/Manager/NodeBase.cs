/*
 * A tree node for recovered items: it holds a display name, a check state, a count and a size,
 * links to a parent and a child collection, and can wrap an IItemInfoBase source from which file
 * times are read. IsChecked, DisplayName and Count raise PropertyChanged so bound views can
 * refresh, while the other properties change silently. Clone makes a childless copy of the node,
 * and Dispose clears the child list and resets the node's own fields.
 */
using DataRecoveryDLL;
using System;
using System.ComponentModel;
using System.Text;
using AppService.Core;

namespace AnyDataRecovery.Manager
{
    public class NodeBase : IDisposable, INotifyPropertyChanged, ICloneable
    {
        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given property name; when nothing has subscribed, the
        /// null-conditional call does nothing.
        /// </summary>
        public void OnPropertyChangedEvent(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion INotifyPropertyChanged members

        #region Property

        private string _name;

        private string _displayName;

        private long count;

        /// <summary>
        /// Being nullable, the check state has null as a third value alongside true and false.
        /// </summary>
        private bool? isChecked;

        public bool? IsChecked
        {
            get
            {
                return isChecked;
            }

            set
            {
                // Notifies only on a real change, so assigning the current value raises no event.
                if (isChecked != value)
                {
                    isChecked = value;
                    OnPropertyChangedEvent("IsChecked");
                }
            }
        }

        /// <summary>
        /// 第几级
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Internal Name
        /// </summary>
        public string Name
        {
            get { return _name; }
            // Unlike DisplayName, changing Name raises no PropertyChanged.
            set
            {
                _name = value;
            }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                // Raises the event on every assignment, even when the value is unchanged.
                OnPropertyChangedEvent("DisplayName");
            }
        }

        /// <summary>
        /// 是不是文件夹节点
        /// </summary>
        public bool IsFolder { get; set; }

        public long Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
                OnPropertyChangedEvent("Count");
            }
        }

        public NodeBase Parent
        {
            get;
            set;
        }

        public IItemInfoBase Source
        {
            get;
            set;
        }

        /// <summary>
        /// 如果是文件的话，文件大小
        /// </summary>
        public ulong FileSize
        {
            get;
            set;
        }

        public DateTime? CreateTime
        {
            get
            {
                // A value is returned only when Source is a FileDataInfo; any other source, or
                // none, gives null.
                if (Source != null)
                {
                    if (Source is FileDataInfo)
                    {
                        return (Source as FileDataInfo).CreateTime;
                    }
                }
                return null;
            }
        }

        public DateTime? ModifyTime
        {
            get
            {
                if (Source != null)
                {
                    if (Source is FileDataInfo)
                    {
                        return (Source as FileDataInfo).ModifyTime;
                    }
                }
                return null;
            }
        }

        public string Extension
        {
            get;
            set;
        }

        /// <summary>
        /// 这块的类型
        /// </summary>
        public FileCategoryType CategoryType
        {
            get;
            set;
        }

        /// <summary>
        /// 子节点
        /// </summary>
        public AsyncObservableCollection<NodeBase> Children
        {
            get;
            set;
        }

        #endregion Property

        public NodeBase(string displayName, string name)
        {
            _displayName = displayName;
            _name = name;

            // Fields are set directly here, so no PropertyChanged fires during construction; Level
            // starts at -1.
            isChecked = false;
            CategoryType = FileCategoryType.DEFAULT;
            IsFolder = false;
            FileSize = 0;
            Level = -1;
            Children = new AsyncObservableCollection<NodeBase>();
        }

        public object Clone()
        {
            NodeBase result = new NodeBase(this.DisplayName, this.Name);
            // The copy starts with no children but shares the same Parent and Source references;
            // Count, IsChecked and CategoryType are not copied, so they keep the constructor
            // defaults of 0, false and DEFAULT.
            result.Children = new AsyncObservableCollection<NodeBase>();
            result.IsFolder = this.IsFolder;
            result.Parent = this.Parent;
            result.Source = this.Source;
            result.Level = this.Level;
            result.Extension = this.Extension;
            // A folder's copy keeps FileSize at the constructor default of 0.
            if (!this.IsFolder)
            {
                result.FileSize = this.FileSize;
            }
            return result;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Name: " + Name + "\n");
            // The Path and Type lines are added only when a Source is attached; otherwise the text
            // holds just the name.
            if (Source != null)
            {
                sb.Append("Path: " + Source.FullPath + "\n");
                sb.Append("Type: " + Source.Type.ToString() + "\n");
            }
            return sb.ToString();
        }

        #region IDisposable members

        public void Dispose()
        {
            if (Children != null)
            {
                Children.Clear();
            }
            // Count and IsChecked go through their setters, so Dispose may raise PropertyChanged;
            // Level is reset to 0 here, not to the constructor's -1.
            Count = 0;
            FileSize = 0;
            IsChecked = false;
            Parent = null;
            Level = 0;
            Source = null;
        }

        #endregion IDisposable members
    }
}
