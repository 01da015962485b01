// Stand-in for the tokenizer of the ValreRex ASAP2 parser core: ASAP2 text into tokens with line/column positions,
// comments (/* */ and //) dropped, strings with their escapes, /begin and /end.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ValreRex.ASAP2.Parser
{
    internal enum TokenKind { Begin, End, Ident, Integer, Real, String, Eof }

    internal sealed class Token
    {
        public TokenKind Kind;
        public string Text;
        public long IntValue;
        public double RealValue;
        public bool Hex;
        public uint Line;
        public uint Column;

        public bool IsValue
        {
            get { return Kind == TokenKind.Ident || Kind == TokenKind.Integer || Kind == TokenKind.Real || Kind == TokenKind.String; }
        }
    }

    internal sealed class Tokenizer
    {
        readonly string text;
        int pos;
        uint line = 1;
        int lineStart;
        public readonly List<Token> Tokens = new List<Token>();
        public readonly StringBuilder Header = new StringBuilder();
        public readonly List<KeyValuePair<uint, string>> Errors = new List<KeyValuePair<uint, string>>();

        public Tokenizer(string text)
        {
            this.text = text;
            Run();
        }

        void Run()
        {
            while (true)
            {
                SkipBlanksAndComments();
                if (pos >= text.Length)
                {
                    Tokens.Add(new Token { Kind = TokenKind.Eof, Text = "", Line = line, Column = Col() });
                    return;
                }
                Tokens.Add(Next());
            }
        }

        uint Col() { return (uint)(pos - lineStart + 1); }

        void NewLine() { line++; lineStart = pos + 1; }

        void SkipBlanksAndComments()
        {
            while (pos < text.Length)
            {
                char c = text[pos];
                if (c == '\n') { NewLine(); pos++; }
                else if (char.IsWhiteSpace(c)) pos++;
                else if (c == '/' && pos + 1 < text.Length && text[pos + 1] == '*')
                {
                    int start = pos;
                    int end = text.IndexOf("*/", pos + 2, StringComparison.Ordinal);
                    if (end < 0)
                    {
                        Errors.Add(new KeyValuePair<uint, string>(line, "Comment not closed"));
                        end = text.Length - 2;
                    }
                    for (int i = pos; i < end; i++) if (text[i] == '\n') { line++; lineStart = i + 1; }
                    pos = end + 2;
                    if (Tokens.Count == 0) Header.Append(text, start, Math.Min(pos, text.Length) - start).Append("\r\n");
                }
                else if (c == '/' && pos + 1 < text.Length && text[pos + 1] == '/')
                {
                    int start = pos;
                    while (pos < text.Length && text[pos] != '\n') pos++;
                    if (Tokens.Count == 0) Header.Append(text.Substring(start, pos - start).TrimEnd()).Append("\r\n");
                }
                else return;
            }
        }

        Token Next()
        {
            var t = new Token { Line = line, Column = Col() };
            char c = text[pos];
            if (c == '"')
            {
                var sb = new StringBuilder();
                pos++;
                while (true)
                {
                    if (pos >= text.Length)
                    {
                        Errors.Add(new KeyValuePair<uint, string>(t.Line, "String not closed"));
                        break;
                    }
                    char s = text[pos];
                    if (s == '\\' && pos + 1 < text.Length)
                    {
                        char e = text[pos + 1];
                        sb.Append(e == 'n' ? '\n' : e == 'r' ? '\r' : e == 't' ? '\t' : e);
                        pos += 2;
                        continue;
                    }
                    if (s == '"')
                    {
                        // A doubled quote stands for one quote.
                        if (pos + 1 < text.Length && text[pos + 1] == '"') { sb.Append('"'); pos += 2; continue; }
                        pos++;
                        break;
                    }
                    if (s == '\n') NewLine();
                    sb.Append(s);
                    pos++;
                }
                t.Kind = TokenKind.String;
                t.Text = sb.ToString();
                return t;
            }
            int start = pos;
            while (pos < text.Length && !char.IsWhiteSpace(text[pos]) && text[pos] != '"'
                   && !(text[pos] == '/' && pos + 1 < text.Length && (text[pos + 1] == '*' || text[pos + 1] == '/') && pos > start))
            {
                pos++;
            }
            t.Text = text.Substring(start, pos - start);
            if (t.Text == "/begin") { t.Kind = TokenKind.Begin; return t; }
            if (t.Text == "/end") { t.Kind = TokenKind.End; return t; }
            Classify(t);
            return t;
        }

        static void Classify(Token t)
        {
            string s = t.Text;
            string body = s.StartsWith("-") || s.StartsWith("+") ? s.Substring(1) : s;
            bool negative = s.StartsWith("-");
            if (body.StartsWith("0x", StringComparison.OrdinalIgnoreCase) && body.Length > 2)
            {
                ulong u;
                if (ulong.TryParse(body.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out u))
                {
                    t.Kind = TokenKind.Integer;
                    t.Hex = true;
                    t.IntValue = negative ? -(long)u : (long)u;
                    return;
                }
            }
            long l;
            if (body.Length > 0 && char.IsDigit(body[0]) && long.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
            {
                t.Kind = TokenKind.Integer;
                t.IntValue = l;
                return;
            }
            double d;
            if (body.Length > 0 && (char.IsDigit(body[0]) || body[0] == '.')
                && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                t.Kind = TokenKind.Real;
                t.RealValue = d;
                return;
            }
            t.Kind = TokenKind.Ident;
        }
    }
}
