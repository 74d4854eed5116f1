/*
 * Holds a bindable template name. The constructor's argument replaces the UserDealPrivacyPolicy
 * default. Every assignment raises a SelectTemplate change notification through OnPropertyChanged,
 * even when the value is unchanged.
 */
using IxdeNia.Helpers;
using IxdeNia.Helpers.Context;

namespace IxdeNia.ViewModels.LinkText
{
    public class WinMessageFormModel : ContextBase
    {
        public string SelectTemplate
        {
            get { return _selectTemplate; }
            set
            {
                _selectTemplate = value;
                OnPropertyChanged("SelectTemplate");
            }
        }

        private string _selectTemplate = "UserDealPrivacyPolicy";

        public WinMessageFormModel(string select)
        {
            SelectTemplate = select;
        }
    }
}
