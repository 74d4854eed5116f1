/*
 * Filter options that the view binds to, one class per filter kind: file status, file type, size,
 * date range and tag. Each property raises PropertyChanged only when its value changes. The date
 * filter also keeps a start and end time that default to the whole of the day the instance is
 * built, and offers Copy so a selection can be edited apart from the original.
 */
namespace DataRecoveryParser.Models
{
    public class FileStatusFilter : SelectedBindBase
    {
        private FileStatusType _name;

        public FileStatusType Name
        {
            get => _name;
            set
            {
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }
    }

    public class FileTypeFilter : SelectedBindBase
    {
        private FolderType _name;

        public FolderType Name
        {
            get => _name;
            set
            {
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }
    }

    public class FileSizeFilter : SelectedBindBase
    {
        private FileSizeType _name;

        public FileSizeType Name
        {
            get => _name;
            set
            {
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }
    }

    public class DateTimeFilter : SelectedBindBase
    {
        private DateTimeType _name;

        public DateTimeType Name
        {
            get => _name;
            set
            {
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }

        /// <summary>
        /// Starts at 00:00:00 of the day the object is created.
        /// </summary>
        System.DateTime _startTime = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 0, 0, 0);

        public System.DateTime StartTime
        {
            get => _startTime; set
            {
                if (_startTime != value)
                {
                    _startTime = value;
                    RaisePropertyChanged(nameof(StartTime));
                }
            }
        }

        /// <summary>
        /// Starts at 23:59:59 of the day the object is created.
        /// </summary>
        System.DateTime _endTime = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 23, 59, 59);

        public System.DateTime EndTime
        {
            get
            {
                // Every read forces the time part to 23:59:59 and keeps the date, so setting
                // EndTime to 10:30 on some day reads back as 23:59:59 that day; this rewrite
                // raises no PropertyChanged.
                _endTime = new System.DateTime(_endTime.Year, _endTime.Month, _endTime.Day, 23, 59, 59);
                return _endTime;
            }
            set
            {
                if (_endTime != value)
                {
                    _endTime = value;
                    RaisePropertyChanged(nameof(EndTime));
                }
            }
        }

		/// <summary>
		/// Copies the four bound values into a new instance through its setters, so its
		/// construction-time defaults are overwritten and EndTime comes over already normalized to
		/// 23:59:59.
		/// </summary>
		public DateTimeFilter Copy()
		{
            return new DateTimeFilter()
            {
                Name = Name,
                StartTime = StartTime,
                EndTime = EndTime,
                IsSelected = IsSelected
            };
		}
    }

    /// <summary>
    /// Tag filter carrying both a display name and a TagsType, each raising its own change notice.
    /// </summary>
    public class TagFilter : SelectedBindBase
    {
        private string _name;

        public string Name
        {
            get => _name;
            set
            {
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }


        private TagsType _tagsType;
        public TagsType TagsType
        {
            get => _tagsType;
            set
            {
                if (_tagsType != value)
                {
                    _tagsType = value;
                    RaisePropertyChanged(nameof(TagsType));
                }
            }
        }
    }
}
