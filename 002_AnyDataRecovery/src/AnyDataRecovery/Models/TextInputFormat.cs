/*
 * Adds a Name to SelectedBindBase, and its setter stores the value without raising change
 * notification.
 */
using DataRecoveryParser.Models;

namespace AnyDataRecovery.Models
{
    public class TextInputFormat : SelectedBindBase
    {
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }
}
