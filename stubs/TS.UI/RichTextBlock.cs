// Stand-in for TS.UI's RichTextBlock and RichText: a TextBlock whose RichText parts are clickable links.
using System.Windows.Controls;
using System.Windows.Documents;

namespace TS.UI.Controls
{
    public class RichTextBlock : TextBlock
    {
    }

    public class RichText : Hyperlink
    {
    }
}
