using System.Windows;

namespace CommonRegister.HelpersInternal
{
    internal static class Extensions
    {
        /// <summary>
        /// Text of the language resource named by this key.
        /// </summary>
        internal static string GetResource(this string key)
        {
            return ViewHelper.GetResource(key);
        }

        /// <summary>
        /// Sets the CommonAttachedHelper.BoolValue flag (the input's error mark) on the element.
        /// </summary>
        internal static void SetBoolValue(this DependencyObject obj, bool value)
        {
            CommonAttachedHelper.SetBoolValue(obj, value);
        }
    }
}
