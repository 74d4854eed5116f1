/*
 * Restricts what can be typed or pasted into a TextBox used for a folder name. When attached it
 * builds a set of forbidden characters, the operating system's invalid file-name characters plus
 * extra punctuation and the dot, and hooks text input, key-down and paste. Detaching unhooks all
 * three before dropping the set.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using TS.MvvmLight.Interactivity;

namespace AnyDataRecovery.Behaviors
{
    public class FolderNameInputBehavior : Behavior<TextBox>
    {
        private char[] _invalidFileNameChars;

        protected override void OnAttached()
        {
            _invalidFileNameChars = System.IO.Path.GetInvalidFileNameChars();
            // Distinct drops any character listed twice after the concat, so the array holds each
            // forbidden character once.
            _invalidFileNameChars = _invalidFileNameChars.Concat(new char[]
            {
                '\\',
                '/',
                '#',
                '%',
                ';',
                ':',
                '=',
                '[',
                ']',
                '^',
                '$',
                '.',
                '|',
                '?',
                '*',
                '+',
                '(',
                ')'
            }).Distinct().ToArray();
            this.AssociatedObject.PreviewTextInput += this.OnPreviewTextInputHandler;
            this.AssociatedObject.PreviewKeyDown += this.OnPreviewKeyDownHandler;
            DataObject.AddPastingHandler(this.AssociatedObject, this.OnPaste);
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.PreviewTextInput -= OnPreviewTextInputHandler;
            this.AssociatedObject.PreviewKeyDown -= this.OnPreviewKeyDownHandler;
            DataObject.RemovePastingHandler(this.AssociatedObject, this.OnPaste);
            _invalidFileNameChars = null;
        }

        private void OnPreviewTextInputHandler(object sender, TextCompositionEventArgs e)
        {
            // Whitespace is never rejected here; one forbidden character anywhere in the composed
            // text rejects the whole input, not just that character.
            foreach (char c in e.Text)
            {
                if (!char.IsWhiteSpace(c))
                {
                    if (_invalidFileNameChars.Contains(c))
                    {
                        e.Handled = true;
                        break;
                    }
                }
            }
        }

        private void OnPreviewKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                // Blocks Space when the box is empty or the text already ends in a space, so the
                // name cannot start with a space or gain two in a row at the end; the check looks
                // at the end of Text, not at the caret.
                e.Handled = this.AssociatedObject.Text.Length <= 0 ||
                    this.AssociatedObject.Text[this.AssociatedObject.Text.Length - 1] == ' ';
            }
        }

        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                bool handled = false;
                string paste = (string)e.DataObject.GetData(typeof(string));
                // Any forbidden character cancels the whole paste; nothing is filtered out
                // partially.
                foreach (var v in _invalidFileNameChars)
                    if (paste.Contains(v))
                        handled = true;
                if (handled)
                    e.CancelCommand();
                e.Handled = handled;
            }
        }
    }
}
