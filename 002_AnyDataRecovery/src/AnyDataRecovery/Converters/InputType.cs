/*
 * Two numeric input kinds: Int for whole numbers and Double for floating-point.
 */
namespace AnyDataRecovery.Converters
{
    public enum InputType
    {
        Int,
        Double
    }
}
