/*
 * Base for bindable models that raises PropertyChanged for a named property and ignores any
 * exception a handler throws.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DataRecoveryParser.Models
{
    /// <summary>
    /// PropertyChanged 基类
    /// </summary>
    public abstract class BindBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 触发 <see cref="INotifyPropertyChanged.PropertyChanged" /> 事件。
        /// </summary>
        /// <param name="propertyName">发生更改的属性的名称。</param>
        public virtual void RaisePropertyChanged([CallerMemberName]string propertyName = null)
        {
            // Handler exceptions are caught and discarded, so a failing subscriber cannot break
            // the setter that raised the event.
            try
            {
                // When no name is passed, CallerMemberName fills it with the name of the calling
                // property.
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            catch
            { }
        }
    }
}
