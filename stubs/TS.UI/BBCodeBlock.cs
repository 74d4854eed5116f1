// Stand-in for TS.UI's BBCodeBlock: a TextBlock showing BBCode text; [b], [i] and [u] format, [br] breaks the line,
// any other bracket is shown as written.
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace TS.UI.Controls
{
    public class BBCodeBlock : TextBlock
    {
        static readonly Regex Tag = new Regex(@"\[(/?)(b|i|u|br)\]", RegexOptions.IgnoreCase);

        public static readonly DependencyProperty BBCodeProperty = DependencyProperty.Register("BBCode", typeof(string), typeof(BBCodeBlock),
            new PropertyMetadata(null, (d, e) => ((BBCodeBlock)d).Render((string)e.NewValue)));

        public string BBCode
        {
            get => (string)GetValue(BBCodeProperty);
            set => SetValue(BBCodeProperty, value);
        }

        void Render(string code)
        {
            Inlines.Clear();
            if (string.IsNullOrEmpty(code))
                return;
            int bold = 0, italic = 0, underline = 0, at = 0;
            foreach (Match m in Tag.Matches(code))
            {
                Add(code.Substring(at, m.Index - at), bold, italic, underline);
                at = m.Index + m.Length;
                int step = m.Groups[1].Value == "/" ? -1 : 1;
                switch (m.Groups[2].Value.ToLowerInvariant())
                {
                    case "b": bold = System.Math.Max(0, bold + step); break;
                    case "i": italic = System.Math.Max(0, italic + step); break;
                    case "u": underline = System.Math.Max(0, underline + step); break;
                    default: Inlines.Add(new LineBreak()); break;
                }
            }
            Add(code.Substring(at), bold, italic, underline);
        }

        void Add(string text, int bold, int italic, int underline)
        {
            if (text.Length == 0)
                return;
            var run = new Run(text);
            if (bold > 0) run.FontWeight = FontWeights.Bold;
            if (italic > 0) run.FontStyle = FontStyles.Italic;
            if (underline > 0) run.TextDecorations = System.Windows.TextDecorations.Underline;
            Inlines.Add(run);
        }
    }
}
