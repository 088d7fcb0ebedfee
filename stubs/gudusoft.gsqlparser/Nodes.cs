// Stand-in for gudusoft.gsqlparser (General SQL Parser), written from the program's calls:
// the parse tree: statements, their tables, child statements (sub-queries, set-operator branches) and expressions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace gudusoft.gsqlparser
{
    public class TLz_Node
    {
        public TSourceToken StartToken { get; internal set; }
        public TSourceToken EndToken { get; internal set; }
    }

    public class TLz_NodeList : IEnumerable<TLz_Node>
    {
        private readonly List<TLz_Node> _items = new List<TLz_Node>();

        public TLz_Node this[int index] => _items[index];

        public TLz_Node get_Items(int index) => _items[index];

        internal void Add(TLz_Node node) => _items.Add(node);

        internal void Insert(int index, TLz_Node node) => _items.Insert(index, node);

        public IEnumerator<TLz_Node> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum EExpressionType
    {
        unknown_t,
        simple_object_name_t, // column or other name
        simple_constant_t,    // literal, NULL, bind or substitution variable
        function_call_t,
        comparison_t,         // lexpr op rexpr with =, <>, <, >, <=, >=, LIKE
        logical_and_t,
        logical_or_t,
        logical_not_t,
        in_t,
        between_t,
        is_t,
        exists_t,
        subquery_t,
        list_t,               // ( e1, e2 ... )
        case_t,
        arithmetic_t,         // + - * / ||
        unary_t,              // + - PRIOR, CONNECT_BY_ROOT
        /// <summary>The name the program collects WHERE comparisons by, to pair a bind variable with its column.</summary>
        function_t = comparison_t,
    }

    public class TLzCustomExpression : TLz_Node
    {
        internal readonly List<TLzCustomExpression> Args = new List<TLzCustomExpression>();

        public EExpressionType oper { get; internal set; }
        public TLzCustomExpression lexpr { get; internal set; }
        public TLzCustomExpression rexpr { get; internal set; }

        internal TSourceToken OperatorToken;
        internal TCustomSqlStatement SubQuery;

        /// <summary>
        /// Visits this expression and then its operands, depth first; sub-queries are not entered (they are child statements).
        /// The visitor gets the node and whether it is a leaf; returning false stops the walk.
        /// </summary>
        public bool PreOrderTraverse(Func<TLz_Node, bool, bool> visitor)
        {
            var children = Children().ToList();
            if (!visitor(this, children.Count == 0))
            {
                return false;
            }
            foreach (var child in children)
            {
                if (!child.PreOrderTraverse(visitor))
                {
                    return false;
                }
            }
            return true;
        }

        private IEnumerable<TLzCustomExpression> Children()
        {
            if (lexpr != null) yield return lexpr;
            if (rexpr != null) yield return rexpr;
            foreach (var a in Args) yield return a;
        }
    }

    public class TLzGroupBy : TLz_Node
    {
        internal readonly List<TLzCustomExpression> Items = new List<TLzCustomExpression>();
    }

    public class TLzTable : TLz_Node
    {
        internal TSourceToken OwnerToken, NameToken, AliasToken;

        /// <summary>Owner as written (quotes kept); empty when the name has none.</summary>
        public string TableOwner => OwnerToken?.AsText ?? string.Empty;
        public string TableName => NameToken?.AsText ?? string.Empty;
        public string TableAlias => AliasToken?.AsText ?? string.Empty;
    }

    public class TLzTableList : IEnumerable<TLzTable>
    {
        private readonly List<TLzTable> _items = new List<TLzTable>();

        public TLzTable get_Tables(int index) => _items[index];

        internal void Add(TLzTable table) => _items.Add(table);

        public IEnumerator<TLzTable> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum TSqlStatementType
    {
        sstUnknown,
        sstSelect,
        sstInsert,
        sstUpdate,
        sstDelete,
        sstMerge,
        sstExplain,
        sstPlsqlBlock,
    }

    /// <summary>sstNone for a query block; otherwise the set operator joining the two branches in ChildNodes.</summary>
    public enum TSelectSetType
    {
        sstNone,
        sstUnion,
        sstUnionAll,
        sstIntersect,
        sstMinus,
    }

    public class TCustomSqlStatement : TLz_Node
    {
        internal TCustomSqlStatement(TSqlStatementType type)
        {
            SqlStatementType = type;
        }

        public TSqlStatementType SqlStatementType { get; }
        public TLzTableList Tables { get; } = new TLzTableList();

        /// <summary>Statements directly inside this one: sub-queries (in text order) and, for a set operator, its two branches.</summary>
        public TLz_NodeList ChildNodes { get; } = new TLz_NodeList();

        public TLzCustomExpression WhereClause { get; internal set; }

        internal TCustomSqlStatement Parent;
        internal TSourceToken HintAnchor; // the keyword a hint follows (SELECT, INSERT, UPDATE, DELETE, MERGE)
        internal TSourceToken HintToken;
        internal TSourceToken HintSpace;  // the whitespace between the keyword and the hint
        private string _hintSpaceText;

        /// <summary>The statement's text as the tokens now read, changed hints and token texts included.</summary>
        public string AsText => StartToken == null ? string.Empty : StartToken.Container.TextOf(StartToken, EndToken);

        public TSourceTokenList SourceTokenList
        {
            get
            {
                var all = StartToken.Container;
                var items = new List<TSourceToken>();
                for (int i = StartToken.posinlist; i <= EndToken.posinlist; i++)
                {
                    items.Add(all.get_SourceTokens(i));
                }
                return new TSourceTokenList(items);
            }
        }

        /// <summary>
        /// The hint comment of this query block ("/*+ ... */" as written), empty when there is none. Setting it writes the
        /// hint into the statement's text right after its keyword; an empty value takes it out (setting the first value
        /// back gives the first text back). A set-operator node has no keyword of its own: its hints are its branches'.
        /// </summary>
        public string OracleHint
        {
            get { return string.IsNullOrWhiteSpace(HintToken?.AsText) ? string.Empty : HintToken.AsText; }
            set
            {
                if (HintAnchor == null)
                {
                    return;
                }
                value = value ?? string.Empty;
                if (HintToken == null)
                {
                    if (value.Length == 0)
                    {
                        return;
                    }
                    HintSpace = new TSourceToken(" ", ETokenType.ttWhiteSpace);
                    HintToken = new TSourceToken(value, ETokenType.ttBracketedComment);
                    HintAnchor.Container.Insert(HintAnchor.posinlist + 1, HintSpace, HintToken);
                }
                var list = HintToken.Container;
                bool spaceAfter = HintToken.posinlist + 1 < list.Count && list.get_SourceTokens(HintToken.posinlist + 1).TokenType == ETokenType.ttWhiteSpace;
                if (HintSpace != null && HintSpace.AsText.Length > 0)
                {
                    _hintSpaceText = HintSpace.AsText;
                }
                if (value.Length > 0)
                {
                    if (HintSpace != null) HintSpace.AsText = _hintSpaceText;
                    HintToken.AsText = value;
                }
                else
                {
                    // take the hint out without gluing the keyword to the next word
                    if (HintSpace != null && spaceAfter) HintSpace.AsText = string.Empty;
                    HintToken.AsText = HintSpace == null && !spaceAfter ? " " : string.Empty;
                }
            }
        }
    }

    public class TSelectSqlStatement : TCustomSqlStatement
    {
        internal TSelectSqlStatement() : base(TSqlStatementType.sstSelect) { }

        public TLzGroupBy GroupbyClause { get; internal set; }
        public TSelectSetType SelectSetType { get; internal set; }
    }

    public class TLzStatementList
    {
        public List<TCustomSqlStatement> Statements { get; } = new List<TCustomSqlStatement>();

        public TCustomSqlStatement get_Statements(int index) => Statements[index];
    }
}
