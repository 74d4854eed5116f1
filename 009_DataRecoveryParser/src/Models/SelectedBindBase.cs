/*
 * Adds a view selection flag to BindBase that notifies only when it changes.
 */
using System.Runtime.Serialization;

namespace DataRecoveryParser.Models
{
    /// <summary>
    /// 选中基类
    /// </summary>
    public abstract class SelectedBindBase : BindBase
    {
        /// <summary>
        /// Marked IgnoreDataMember, so data-contract serialization leaves IsSelected out.
        /// </summary>
        bool _isSelected;
        /// <summary>
        /// 视图界面是否选中
        /// </summary>
        [IgnoreDataMember]
        public bool IsSelected
        {
            get { return this._isSelected; }

            set
            {
                if (this._isSelected != value)
                {
                    this._isSelected = value;
                    this.RaisePropertyChanged();
                }
            }
        }
    }
}
