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

        public LanguageItem(LanguageItemInfo info)
        {
            this.info = info;
        }

        /// <summary>
        /// Views bound to the item read it again, in the language now in use.
        /// </summary>
        public void Update()
        {
            RaisePropertyChanged(nameof(Info));
        }
    }
}
