/*
 * Reads the whole script as UTF-8 and builds each output line in a buffer, which is trimmed and
 * kept only if not empty when a '\n' arrives; '\r' is dropped. The result is written as UTF-8
 * without a byte order mark.
 */
using System.IO;
using System.Text;

namespace CALRIBEX.LANVARO.Application.Compressor
{
    /// <summary>
    /// Drops comments, indentation and blank lines from a script. Line breaks are kept, so no
    /// statement relies on an inserted semicolon that was not there before; strings, template
    /// literals and regular expressions are copied as they are.
    /// </summary>
    public class JavaScriptMinifier
    {
        public void Minify(Stream input, Stream output)
        {
            string source = new StreamReader(input, Encoding.UTF8).ReadToEnd();
            StringBuilder result = new StringBuilder(source.Length);
            StringBuilder line = new StringBuilder();
            // The last kept non-blank character, or '\n' at a line start; it decides whether a '/'
            // opens a regular expression.
            char last = '\n';
            int i = 0;
            while (i < source.Length)
            {
                char c = source[i];
                char next = i + 1 < source.Length ? source[i + 1] : '\0';
                if (c == '/' && next == '/')
                {
                    // Stops on the '\n' without consuming it, so the line still gets flushed
                    // below.
                    while (i < source.Length && source[i] != '\n')
                    {
                        i++;
                    }
                    continue;
                }
                if (c == '/' && next == '*')
                {
                    int end = source.IndexOf("*/", i + 2);
                    i = end < 0 ? source.Length : end + 2;
                    if (line.Length > 0)
                    {
                        line.Append(' ');
                    }
                    continue;
                }
                // A '/' after an operator, an opening bracket or at a line start opens a regex; in
                // "x = /a/g" last is '=', so "/a/" is copied whole.
                if (c == '"' || c == '\'' || c == '`' || (c == '/' && "(,=:[!&|?{};+-*%<>~^\n".IndexOf(last) >= 0))
                {
                    int start = i++;
                    bool inClass = false;
                    while (i < source.Length)
                    {
                        char d = source[i++];
                        if (d == '\\')
                        {
                            i++;
                            continue;
                        }
                        if (c == '/' && d == '[')
                        {
                            inClass = true;
                        }
                        else if (c == '/' && d == ']')
                        {
                            inClass = false;
                        }
                        else if (d == c && !inClass)
                        {
                            break;
                        }
                        else if (d == '\n' && c != '`')
                        {
                            break;
                        }
                    }
                    line.Append(source, start, i - start);
                    // The opening character is not in the operator list, so a '/' right after a
                    // literal counts as division.
                    last = c;
                    continue;
                }
                if (c == '\n')
                {
                    string text = line.ToString().Trim();
                    if (text.Length > 0)
                    {
                        result.Append(text).Append('\n');
                    }
                    line.Clear();
                    last = '\n';
                }
                else if (c != '\r')
                {
                    if (c == ' ' || c == '\t')
                    {
                        // Keeps one space per run and none at a line start; Trim drops a trailing
                        // one at the flush.
                        if (line.Length > 0 && line[line.Length - 1] != ' ')
                        {
                            line.Append(' ');
                        }
                    }
                    else
                    {
                        line.Append(c);
                        last = c;
                    }
                }
                i++;
            }
            string rest = line.ToString().Trim();
            if (rest.Length > 0)
            {
                result.Append(rest).Append('\n');
            }
            byte[] bytes = new UTF8Encoding(false).GetBytes(result.ToString());
            output.Write(bytes, 0, bytes.Length);
        }
    }
}
