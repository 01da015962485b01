// Stand-in for the scheme-driven tree builder of the ValreRex ASAP2 parser core. Standard keywords get their
// fixed parameters by name (Keywords.cs); IF_DATA content and unknown keywords are read without an A2ML scheme:
// "/begin X ... /end X" is an embedded block X, a line "TAG values" is an embedded block TAG, and unnamed values
// are the elements Element1..N of their block (values of one kind on one line form one element).
using System.Collections.Generic;

namespace ValreRex.ASAP2.Parser
{
    internal sealed class PBlock
    {
        public string Type;
        public bool Blocked;
        public bool Named;
        public int Positional;
        public readonly List<PElem> Elems = new List<PElem>();

        public PElem Element(string name, int kind, bool optional)
        {
            foreach (var e in Elems)
            {
                if (e.Name == name) return e;
            }
            var n = new PElem { Name = name, Kind = kind, Optional = optional };
            Elems.Add(n);
            return n;
        }
    }

    internal sealed class PElem
    {
        public string Name;
        public int Kind;
        public bool Optional;
        public bool List;
        public bool Hex;
        public readonly List<object> Values = new List<object>();
    }

    internal sealed class ParseAbort : System.Exception { }

    internal sealed class TreeBuilder
    {
        readonly List<Token> tokens;
        int pos;
        readonly NativeErrorCallback onError;
        readonly NativeProgressCallback onProgress;
        readonly string path;
        uint lastProgressLine;
        public int ErrorCount;

        public TreeBuilder(List<Token> tokens, string path, NativeErrorCallback onError, NativeProgressCallback onProgress)
        {
            this.tokens = tokens;
            this.path = path;
            this.onError = onError;
            this.onProgress = onProgress;
        }

        Token Peek(int ahead = 0) { return tokens[System.Math.Min(pos + ahead, tokens.Count - 1)]; }

        Token Take()
        {
            Token t = tokens[pos];
            if (pos < tokens.Count - 1) pos++;
            if (onProgress != null && t.Line >= lastProgressLine + 1000)
            {
                lastProgressLine = t.Line;
                if (onProgress(path, t.Line)) throw new ParseAbort();
            }
            return t;
        }

        public void Report(Token t, int severity, uint number, string text)
        {
            if (severity > 0) ErrorCount++;
            if (onError != null && onError(path, t.Line, t.Column, severity, number, text)) throw new ParseAbort();
            if (severity == 2) throw new ParseAbort();
        }

        public PBlock ParseFile()
        {
            var root = new PBlock { Type = "", Blocked = false };
            ParseStandardBody(root, null);
            if (onProgress != null && onProgress(path, Peek().Line)) throw new ParseAbort();
            return root;
        }

        static bool Fits(Token t, int kind)
        {
            switch (kind)
            {
                case ElementKind.Integer: return t.Kind == TokenKind.Integer;
                case ElementKind.Real: return t.Kind == TokenKind.Integer || t.Kind == TokenKind.Real;
                case ElementKind.String: return t.Kind == TokenKind.String;
                default: return t.Kind == TokenKind.Ident;
            }
        }

        static object ValueOf(Token t, int kind)
        {
            if (kind == ElementKind.Real) return t.Kind == TokenKind.Real ? t.RealValue : t.IntValue;
            if (kind == ElementKind.Integer) return t.IntValue;
            return t.Text;
        }

        static int KindOf(Token t)
        {
            switch (t.Kind)
            {
                case TokenKind.Integer: return ElementKind.Integer;
                case TokenKind.Real: return ElementKind.Real;
                case TokenKind.String: return ElementKind.String;
                default: return ElementKind.Ident;
            }
        }

        void ReadParams(PBlock blk, KeywordDef def)
        {
            blk.Named = def.Params.Length > 0 && def.Params[0].Kind == ElementKind.Ident;
            foreach (KeywordParam p in def.Params)
            {
                PElem e = blk.Element(p.Name, p.Kind, false);
                e.List = p.Rest;
                if (p.Rest)
                {
                    while (Peek().IsValue && Fits(Peek(), p.Kind) && !IsTagAhead(blk))
                    {
                        Token v = Take();
                        e.Hex |= v.Hex;
                        e.Values.Add(ValueOf(v, p.Kind));
                    }
                    continue;
                }
                Token t = Peek();
                if (!t.IsValue)
                {
                    Report(t, 1, 4, string.Format("Parameter '{0}' of '{1}' is missing", p.Name, blk.Type));
                    return;
                }
                Take();
                if (!Fits(t, p.Kind))
                {
                    Report(t, 1, 3, string.Format("Parameter '{0}' of '{1}' has a wrong type: '{2}'", p.Name, blk.Type, t.Text));
                    e.Values.Add(p.Kind == ElementKind.Integer ? 0L : p.Kind == ElementKind.Real ? 0.0 : t.Text);
                    continue;
                }
                e.Hex |= t.Hex;
                e.Values.Add(ValueOf(t, p.Kind));
            }
        }

        /// <summary>A list parameter stops before a keyword of a known non-blocked kind.</summary>
        bool IsTagAhead(PBlock blk)
        {
            Token t = Peek();
            if (t.Kind != TokenKind.Ident) return false;
            KeywordDef d = Keywords.Find(t.Text);
            return d != null && !d.Blocked;
        }

        void ExpectEnd(string name)
        {
            Token end = Take();
            Token n = Take();
            if (n.Kind != TokenKind.Ident || n.Text != name)
            {
                Report(n, 1, 2, string.Format("'/end {0}' expected, found '/end {1}'", name, n.Text));
            }
        }

        void ParseStandardBody(PBlock blk, string endName)
        {
            while (true)
            {
                Token t = Peek();
                switch (t.Kind)
                {
                    case TokenKind.Eof:
                        if (endName != null) Report(t, 2, 1, string.Format("Unexpected end of file in '{0}'", endName));
                        return;
                    case TokenKind.End:
                        if (endName == null)
                        {
                            Take();
                            Report(Take(), 1, 5, "'/end' without '/begin'");
                            continue;
                        }
                        ExpectEnd(endName);
                        return;
                    case TokenKind.Begin:
                        Take();
                        ParseBegin(blk, false);
                        continue;
                    case TokenKind.Ident:
                        KeywordDef def = Keywords.Find(t.Text);
                        if (def != null && !def.Blocked)
                        {
                            Take();
                            var child = new PBlock { Type = t.Text, Blocked = false };
                            ReadParams(child, def);
                            blk.Element(t.Text, ElementKind.Block, true).Values.Add(child);
                        }
                        else
                        {
                            ParseTaggedLine(blk);
                        }
                        continue;
                    default:
                        Take();
                        Report(t, 0, 5, string.Format("Value '{0}' in '{1}' ignored", t.Text, blk.Type));
                        continue;
                }
            }
        }

        void ParseBegin(PBlock parent, bool generic)
        {
            Token name = Take();
            if (name.Kind != TokenKind.Ident)
            {
                Report(name, 2, 5, "Block name expected after '/begin'");
                return;
            }
            if (name.Text == "A2ML")
            {
                // The A2ML description is kept as no element; IF_DATA is read without it.
                while (!(Peek().Kind == TokenKind.End && Peek(1).Text == "A2ML"))
                {
                    if (Peek().Kind == TokenKind.Eof)
                    {
                        Report(Peek(), 2, 1, "Unexpected end of file in 'A2ML'");
                        return;
                    }
                    Take();
                }
                ExpectEnd("A2ML");
                return;
            }
            var child = new PBlock { Type = name.Text, Blocked = true };
            if (name.Text == "IF_DATA")
            {
                Token tag = Take();
                if (tag.Kind != TokenKind.Ident)
                {
                    Report(tag, 2, 5, "IF_DATA name expected");
                    return;
                }
                var section = new PBlock { Type = tag.Text, Blocked = false };
                ParseGenericBody(section, "IF_DATA");
                child.Element(tag.Text, ElementKind.Block, true).Values.Add(section);
            }
            else
            {
                KeywordDef def = generic ? null : Keywords.Find(name.Text);
                if (def != null && def.Blocked)
                {
                    ReadParams(child, def);
                    ParseStandardBody(child, name.Text);
                }
                else
                {
                    ParseGenericBody(child, name.Text);
                }
            }
            parent.Element(name.Text, ElementKind.Block, true).Values.Add(child);
        }

        /// <summary>An identifier that begins a line and has more tokens on that line is a tag.</summary>
        bool StartsTaggedLine()
        {
            Token t = Peek();
            if (t.Kind != TokenKind.Ident) return false;
            Token before = pos > 0 ? tokens[pos - 1] : null;
            if (before != null && before.Line == t.Line) return false;
            Token after = Peek(1);
            return after.Kind != TokenKind.Eof && after.Line == t.Line && after.IsValue;
        }

        void ParseTaggedLine(PBlock blk)
        {
            Token tag = Take();
            var child = new PBlock { Type = tag.Text, Blocked = false };
            var values = new List<Token>();
            while (Peek().IsValue && Peek().Line == tag.Line) values.Add(Take());
            AddValues(child, values);
            blk.Element(tag.Text, ElementKind.Block, true).Values.Add(child);
        }

        void ParseGenericBody(PBlock blk, string endName)
        {
            while (true)
            {
                Token t = Peek();
                if (t.Kind == TokenKind.Eof)
                {
                    Report(t, 2, 1, string.Format("Unexpected end of file in '{0}'", endName));
                    return;
                }
                if (t.Kind == TokenKind.End)
                {
                    ExpectEnd(endName);
                    return;
                }
                if (t.Kind == TokenKind.Begin)
                {
                    Take();
                    ParseBegin(blk, true);
                    continue;
                }
                if (StartsTaggedLine())
                {
                    ParseTaggedLine(blk);
                    continue;
                }
                var values = new List<Token>();
                values.Add(Take());
                while (Peek().IsValue && !StartsTaggedLine() && Peek().Line == values[values.Count - 1].Line) values.Add(Take());
                AddValues(blk, values);
            }
        }

        static void AddValues(PBlock blk, List<Token> values)
        {
            if (values.Count == 0) return;
            bool oneKind = values.TrueForAll(v => KindOf(v) == KindOf(values[0]));
            if (oneKind && values.Count > 1)
            {
                PElem e = blk.Element("Element" + (++blk.Positional), KindOf(values[0]), false);
                e.List = true;
                foreach (Token v in values)
                {
                    e.Hex |= v.Hex;
                    e.Values.Add(ValueOf(v, e.Kind));
                }
                return;
            }
            foreach (Token v in values)
            {
                PElem e = blk.Element("Element" + (++blk.Positional), KindOf(v), false);
                e.Hex = v.Hex;
                e.Values.Add(ValueOf(v, e.Kind));
            }
        }
    }
}
