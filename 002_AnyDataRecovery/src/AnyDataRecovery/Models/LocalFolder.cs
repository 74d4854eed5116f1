/*
 * Represents one node in a tree of local folders. It holds display data (Name, VolumeLabel,
 * FolderType), a depth in Level, and links up through Parent and down through Children. The two
 * links are separate fields: assigning Parent does not add the node to that parent's Children, and
 * adding to Children does not set the child's Parent, so callers must set both sides.
 * IsHasChildItems is likewise stored on its own rather than derived from Children.
 */
namespace AnyDataRecovery.Models
{
    using DataRecoveryParser.Models;
    using System.Collections.ObjectModel;

    public class LocalFolder : BindBase
    {
        private string name;
        private string volumeLabel;
        private ushort level;
        private bool isHasChildItems;
        private bool isSelected;
        private bool isExpanded;
        private LocalFolderType folderType;
        private LocalFolder parent;
        /// <summary>
        /// Null until assigned, so code walking the tree must check for null before enumerating.
        /// The collection raises change events when items are added or removed, but replacing the
        /// whole collection through the setter raises none here.
        /// </summary>
        private ObservableCollection<LocalFolder> children;
        private bool isAddFolder;

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public string VolumeLabel
        {
            get
            {
                return this.volumeLabel;
            }
            set
            {
                this.volumeLabel = value;
            }
        }

        /// <summary>
        /// Unsigned 16-bit, so it ranges from 0 to 65535 and cannot be negative. Nothing here ties
        /// it to the actual number of Parent links above the node.
        /// </summary>
        public ushort Level
        {
            get
            {
                return this.level;
            }
            set
            {
                this.level = value;
            }
        }

        /// <summary>
        /// Set independently of Children, so it can be true while Children is null or empty, or
        /// false while Children holds items.
        /// </summary>
        public bool IsHasChildItems
        {
            get
            {
                return this.isHasChildItems;
            }
            set
            {
                this.isHasChildItems = value;
            }
        }

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                this.isSelected = value;
            }
        }

        public bool IsExpanded
        {
            get
            {
                return this.isExpanded;
            }
            set
            {
                this.isExpanded = value;
            }
        }

        public LocalFolderType FolderType
        {
            get
            {
                return this.folderType;
            }
            set
            {
                this.folderType = value;
            }
        }

        public LocalFolder Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                this.parent = value;
            }
        }

        public ObservableCollection<LocalFolder> Children
        {
            get
            {
                return this.children;
            }
            set
            {
                this.children = value;
            }
        }

        public bool IsAddFolder
        {
            get
            {
                return this.isAddFolder;
            }
            set
            {
                this.isAddFolder = value;
            }
        }

        public LocalFolder()
        {
        }
    }
}
