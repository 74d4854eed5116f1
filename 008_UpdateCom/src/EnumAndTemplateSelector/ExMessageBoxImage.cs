/*
 * Icon kinds for the message dialog, mapped to templates by MessageBoxImageTemplateSelector.
 */
namespace UpdateCom.EnumAndTemplateSelector
{
    public enum ExMessageBoxImage
    {
        None = 0,
        Hook = 1,
        Question = 2,
        Warning = 3
    }
}
