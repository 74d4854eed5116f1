namespace AnyDataRecovery.Models
{
    using DataRecoveryParser.Models;
    using CYSAREX.Language;

    /// <summary>
    /// One selectable interface language. The selection state comes from SelectedBindBase, and Info
    /// is null until set.
    /// </summary>
    public class LanguageItem : SelectedBindBase
    {
        private LanguageItemInfo info;

        public LanguageItemInfo Info
        {
            get
            {
                return this.info;
            }
            set
            {
                this.info = value;
            }
        }

        public LanguageItem()
        {
        }
    }
}
