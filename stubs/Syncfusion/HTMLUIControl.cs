// Stand-in for the Syncfusion HTMLUI renderer (Syncfusion.Windows.Forms.HTMLUI): a control that
// loads an HTML string into a document of text lines, which the printing code lays out itself.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.HTMLUI
{
    public class HTMLUIControl : ScrollableControl
    {
        /// <summary>
        /// Kept for the callers; the stand-in runs no scripts.
        /// </summary>
        public bool AutoRunScripts { get; set; }

        /// <summary>
        /// The loaded document, or null when nothing could be loaded.
        /// </summary>
        public HTMLDocument Document { get; private set; }

        public void LoadFromString(string html)
        {
            Document = string.IsNullOrEmpty(html) ? null : new HTMLDocument(html);
        }
    }

    /// <summary>
    /// One line of a document: a block of text, or a table row with its cells.
    /// </summary>
    public class HTMLLine
    {
        internal HTMLLine(string text, string[] cells, bool isHeading)
        {
            Text = text;
            Cells = cells;
            IsHeading = isHeading;
        }

        /// <summary>
        /// The line's text; for a table row, its cells joined by a tab.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// The cells of a table row, or null for a line outside a table.
        /// </summary>
        public string[] Cells { get; private set; }

        /// <summary>
        /// True for a heading (h1 to h6) and for a table row of header cells.
        /// </summary>
        public bool IsHeading { get; private set; }
    }

    /// <summary>
    /// An HTML document read as text: its title and its lines in reading order. Block elements
    /// (p, div, br, h1-h6, li, tr, ...) start a new line, td and th make the cells of a row, and
    /// the content of head-only elements (title, script, style) is not part of the lines.
    /// </summary>
    public class HTMLDocument
    {
        private static readonly Regex Token = new Regex(@"<!--.*?-->|<(/?)([A-Za-z][A-Za-z0-9]*)[^>]*>|<[^>]*>|[^<]+", RegexOptions.Singleline);
        private static readonly HashSet<string> Blocks = new HashSet<string>
        {
            "p", "div", "br", "h1", "h2", "h3", "h4", "h5", "h6", "li", "tr", "table", "ul", "ol", "hr", "body", "pre", "caption"
        };

        private readonly List<HTMLLine> lines = new List<HTMLLine>();
        private readonly StringBuilder text = new StringBuilder();
        private List<string> cells;
        private bool heading;

        public HTMLDocument(string html)
        {
            string skipUntil = null;
            StringBuilder title = new StringBuilder();
            foreach (Match m in Token.Matches(html))
            {
                string tag = m.Groups[2].Value.ToLowerInvariant();
                bool closing = m.Groups[1].Value == "/";
                if (skipUntil != null)
                {
                    if (closing && tag == skipUntil)
                    {
                        skipUntil = null;
                    }
                    else if (skipUntil == "title" && m.Value[0] != '<')
                    {
                        title.Append(WebUtility.HtmlDecode(m.Value));
                    }
                    continue;
                }
                if (tag.Length == 0)
                {
                    if (m.Value[0] != '<')
                    {
                        text.Append(WebUtility.HtmlDecode(m.Value));
                    }
                }
                else if (!closing && (tag == "title" || tag == "script" || tag == "style"))
                {
                    skipUntil = tag;
                }
                else if (tag == "td" || tag == "th")
                {
                    if (cells == null)
                    {
                        EndLine();
                        cells = new List<string>();
                    }
                    if (closing || Collapse(text.ToString()).Length > 0)
                    {
                        cells.Add(Collapse(text.ToString()));
                        text.Length = 0;
                    }
                    heading |= tag == "th";
                }
                else if (Blocks.Contains(tag) && cells != null && tag != "tr" && tag != "table")
                {
                    text.Append(' ');
                }
                else if (Blocks.Contains(tag))
                {
                    EndLine();
                    heading = !closing && tag.Length == 2 && tag[0] == 'h' && char.IsDigit(tag[1]);
                }
            }
            EndLine();
            Title = Collapse(title.ToString());
            Lines = lines.AsReadOnly();
        }

        public string Title { get; private set; }

        public ReadOnlyCollection<HTMLLine> Lines { get; private set; }

        private void EndLine()
        {
            string line = Collapse(text.ToString());
            text.Length = 0;
            if (cells != null)
            {
                if (line.Length > 0)
                {
                    cells.Add(line);
                }
                if (cells.Count > 0)
                {
                    lines.Add(new HTMLLine(string.Join("\t", cells), cells.ToArray(), heading));
                }
                cells = null;
            }
            else if (line.Length > 0)
            {
                lines.Add(new HTMLLine(line, null, heading));
            }
            heading = false;
        }

        private static string Collapse(string value)
        {
            return Regex.Replace(value.Replace('\u00A0', ' '), @"\s+", " ").Trim();
        }
    }
}
