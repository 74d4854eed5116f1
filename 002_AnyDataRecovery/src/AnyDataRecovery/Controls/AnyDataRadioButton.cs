using System.Windows.Controls;

namespace AnyDataRecovery.Controls
{
    /// <summary>
    /// The radio button of the older home screen's places (desktop, documents, downloads, recycle bin, whole computer).
    /// </summary>
    public class AnyDataRadioButton : RadioButton
    {
    }
}
