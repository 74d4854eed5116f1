/*
 * A feedback answer held in one byte: Close is 0 and the default, Yes is 1, No is 2.
 */
namespace AnyDataRecovery.Models
{
    public enum FeedbackStatus : byte
    {
        Close,
        Yes,
        No
    }
}
