/*
 * Button layouts for the message dialog: none, left, right, or both.
 */
namespace UpdateCom.EnumAndTemplateSelector
{
    public enum ExMessageBoxButton
    {
        None = 0,
        Left = 1,
        Right = 2,
        Both = 3
    }
}
