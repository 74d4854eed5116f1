/*
 * Which dialog button closed it; None means neither Left nor Right was pressed.
 */
namespace UpdateCom.EnumAndTemplateSelector
{
    public enum ExMessageBoxResult
    {
        None = 0,//无

        Left = 1,

        Right = 2
    }
}
