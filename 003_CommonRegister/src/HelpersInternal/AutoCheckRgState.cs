/*
 * Marks whether an automatic registration check should show a prompt.
 */
namespace CommonRegister.HelpersInternal
{
    internal enum AutoCheckRgState
    {
        None,
        ShowPrompt
    }
}
