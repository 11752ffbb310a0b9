// SQL Server 的替身（stand-in）：T-SQL 批处理的解析与执行，只认本项目发送的语句形式。
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// 一个 T-SQL 批处理：先整体解析，再逐条在 DataSet 上执行
    /// </summary>
    internal sealed class SqlBatch
    {
        private enum TokenKind { Word, Name, String, Number, Symbol }
        private sealed class Token
        {
            public TokenKind Kind;
            public string Text;
        }
        /// <summary>
        /// 查询中的一项：列名，或者常量（GetDate 表示 getdate()）
        /// </summary>
        private sealed class Item
        {
            public string Column;
            public object Value;
        }
        private sealed class SelectSpec
        {
            public bool IsCount;
            public List<Item> Items = new List<Item>();
            public string From;
            public Func<string> Where;
        }
        private static readonly object GetDate = new object();
        private static readonly string[] StatementWords = { "if", "begin", "end", "create", "alter", "exec", "insert", "select" };

        private readonly DataSet _data;
        private readonly List<Token> _tokens;
        private readonly List<Func<DataTable>> _statements = new List<Func<DataTable>>();
        private int _pos;

        /// <summary>
        /// 第一个结果集，没有时为 null
        /// </summary>
        public DataTable Result;
        /// <summary>
        /// 受影响的行数
        /// </summary>
        public int RowsAffected;

        public SqlBatch(DataSet pData, string pSql) {
            try {
                _data = pData;
                _tokens = _Tokenize(pSql ?? "");
                while (_pos < _tokens.Count) {
                    _statements.Add(_ParseStatement());
                }
            } catch {
                throw;
            }
        }
        public void Execute() {
            try {
                Result = _RunAll(_statements);
            } catch {
                throw;
            }
        }
        /// <summary>
        /// Only the first non-null result table is kept and later ones are dropped, whereas SQL
        /// Server hands the result set of every SELECT to the reader in turn.
        /// </summary>
        private static DataTable _RunAll(List<Func<DataTable>> pStatements) {
            DataTable first = null;
            foreach (Func<DataTable> statement in pStatements) {
                DataTable result = statement();
                if (first == null) {
                    first = result;
                }
            }
            return first;
        }

        #region 词法
        private static List<Token> _Tokenize(string pSql) {
            List<Token> tokens = new List<Token>();
            int i = 0;
            while (i < pSql.Length) {
                char c = pSql[i];
                int start = i;
                if (char.IsWhiteSpace(c)) {
                    i++;
                } else if (c == '-' && i + 1 < pSql.Length && pSql[i + 1] == '-') {// 注释到行尾
                    while (i < pSql.Length && pSql[i] != '\n') {
                        i++;
                    }
                } else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < pSql.Length && pSql[i + 1] == '\'')) {// '…' 或 N'…'
                    i = pSql.IndexOf('\'', i) + 1;
                    StringBuilder sb = new StringBuilder();
                    while (true) {
                        if (i >= pSql.Length) {
                            throw _Error("Unclosed quotation mark after the character string '{0}'.", sb);
                        }
                        if (pSql[i] == '\'') {
                            if (i + 1 < pSql.Length && pSql[i + 1] == '\'') {
                                sb.Append('\'');
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        sb.Append(pSql[i++]);
                    }
                    tokens.Add(new Token { Kind = TokenKind.String, Text = sb.ToString() });
                } else if (c == '[') {
                    i = pSql.IndexOf(']', i);
                    if (i < 0) {
                        throw _Error("Unclosed quotation mark after the character string '{0}'.", pSql.Substring(start + 1));
                    }
                    tokens.Add(new Token { Kind = TokenKind.Name, Text = pSql.Substring(start + 1, i - start - 1) });
                    i++;
                } else if (char.IsDigit(c)) {
                    while (i < pSql.Length && (char.IsDigit(pSql[i]) || pSql[i] == '.')) {
                        i++;
                    }
                    tokens.Add(new Token { Kind = TokenKind.Number, Text = pSql.Substring(start, i - start) });
                } else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#') {
                    while (i < pSql.Length && (char.IsLetterOrDigit(pSql[i]) || "_@#$".IndexOf(pSql[i]) >= 0)) {
                        i++;
                    }
                    tokens.Add(new Token { Kind = TokenKind.Word, Text = pSql.Substring(start, i - start) });
                } else {
                    string two = i + 1 < pSql.Length ? pSql.Substring(i, 2) : "";
                    // Only <=, >= and <> are joined. != and the other two-character operators that
                    // T-SQL accepts become separate one-character symbols, and a double-quoted
                    // identifier is not read as a name.
                    i += (two == "<=" || two == ">=" || two == "<>") ? 2 : 1;
                    tokens.Add(new Token { Kind = TokenKind.Symbol, Text = pSql.Substring(start, i - start) });
                }
            }
            return tokens;
        }
        private Token _Peek() {
            return _pos < _tokens.Count ? _tokens[_pos] : null;
        }
        private Token _Next() {
            if (_pos >= _tokens.Count) {
                throw _Error("Incorrect syntax near the end of the batch.");
            }
            return _tokens[_pos++];
        }
        /// <summary>
        /// 下一个记号是否为该关键字或符号（不分大小写）
        /// </summary>
        private bool _Is(string pText) {
            Token t = _Peek();
            return t != null && (t.Kind == TokenKind.Word || t.Kind == TokenKind.Symbol)
                && string.Equals(t.Text, pText, StringComparison.OrdinalIgnoreCase);
        }
        private bool _Accept(string pText) {
            if (_Is(pText)) {
                _pos++;
                return true;
            }
            return false;
        }
        private void _Expect(string pText) {
            if (!_Accept(pText)) {
                throw _Syntax();
            }
        }
        private Exception _Syntax() {
            Token t = _Peek();
            return t == null ? _Error("Incorrect syntax near the end of the batch.") : _Error("Incorrect syntax near '{0}'.", t.Text);
        }
        private string _Ident() {
            Token t = _Peek();
            if (t == null || (t.Kind != TokenKind.Word && t.Kind != TokenKind.Name)) {
                throw _Syntax();
            }
            _pos++;
            return t.Text;
        }
        /// <summary>
        /// [dbo].[t] 之类的名称，取最后一段
        /// </summary>
        private string _QualifiedName() {
            string name = _Ident();
            while (_Accept(".")) {
                name = _Ident();
            }
            return name;
        }
        private decimal _Number() {
            Token t = _Peek();
            if (t == null || t.Kind != TokenKind.Number) {
                throw _Syntax();
            }
            _pos++;
            return decimal.Parse(t.Text, CultureInfo.InvariantCulture);
        }
        private void _SkipParens() {
            _Expect("(");
            int depth = 1;
            while (depth > 0) {
                Token t = _Next();
                if (t.Kind == TokenKind.Symbol) {
                    depth += t.Text == "(" ? 1 : t.Text == ")" ? -1 : 0;
                }
            }
        }
        #endregion 词法

        #region 语句
        private Func<DataTable> _ParseStatement() {
            if (_Accept("if")) {
                return _ParseIf();
            }
            if (_Accept("create")) {
                _Expect("table");
                return _ParseCreateTable();
            }
            if (_Accept("alter")) {
                _Expect("table");
                return _ParseAlterTable();
            }
            if (_Accept("exec")) {
                return _ParseExec();
            }
            if (_Accept("insert")) {
                return _ParseInsert();
            }
            if (_Accept("select")) {
                return _ParseSelect();
            }
            // A ; statement terminator, which is valid in T-SQL, reaches this throw, as does any
            // statement kind not handled above, such as UPDATE, DELETE or DROP.
            throw _Syntax();
        }
        /// <summary>
        /// IF (SELECT COUNT(*) FROM t WHERE …) &lt; n BEGIN … END
        /// </summary>
        private Func<DataTable> _ParseIf() {
            _Expect("(");
            _Expect("select");
            Func<DataTable> query = _ParseSelect();
            _Expect(")");
            _Expect("<");
            decimal limit = _Number();
            List<Func<DataTable>> body = new List<Func<DataTable>>();
            _Expect("begin");
            while (!_Accept("end")) {
                if (_Peek() == null) {
                    throw _Syntax();
                }
                body.Add(_ParseStatement());
            }
            return () => Convert.ToDecimal(query().Rows[0][0]) < limit ? _RunAll(body) : null;
        }
        /// <summary>
        /// CREATE TABLE [dbo].[t] (列定义, CONSTRAINT … PRIMARY KEY CLUSTERED (…) WITH (…) ON [PRIMARY]) ON [PRIMARY]
        /// </summary>
        private Func<DataTable> _ParseCreateTable() {
            string tableName = _QualifiedName();
            DataTable dt = new DataTable(tableName);
            _Expect("(");
            do {
                if (_Accept("constraint")) {
                    _Ident();
                    _Expect("primary");
                    _Expect("key");
                    _Accept("clustered");
                    _Expect("(");
                    List<DataColumn> keys = new List<DataColumn>();
                    do {
                        keys.Add(_Column(dt, _Ident()));
                        _Accept("asc");
                    } while (_Accept(","));
                    _Expect(")");
                    if (_Accept("with")) {
                        _SkipParens();
                    }
                    if (_Accept("on")) {
                        _Ident();
                    }
                    dt.PrimaryKey = keys.ToArray();
                } else {
                    DataColumn dc = new DataColumn(_Ident(), _ColumnType(_Ident()));
                    if (_Accept("(")) {
                        dc.MaxLength = (int)_Number();
                        _Expect(")");
                    }
                    while (true) {
                        if (_Accept("identity")) {
                            _Expect("(");
                            dc.AutoIncrementSeed = (long)_Number();
                            _Expect(",");
                            dc.AutoIncrementStep = (long)_Number();
                            _Expect(")");
                            dc.AutoIncrement = true;
                        } else if (_Accept("not")) {
                            _Expect("null");
                            dc.AllowDBNull = false;
                        } else if (!_Accept("null")) {
                            break;
                        }
                    }
                    dt.Columns.Add(dc);
                }
            } while (_Accept(","));
            _Expect(")");
            if (_Accept("on")) {
                _Ident();
            }
            return () => {
                if (_data.Tables.Contains(tableName)) {
                    throw _Error("There is already an object named '{0}' in the database.", tableName);
                }
                _data.Tables.Add(dt);
                return null;
            };
        }
        private static Type _ColumnType(string pType) {
            // Only these five type names are known here; other SQL Server types, such as varchar,
            // bigint or decimal, raise the not-found error.
            switch (pType.ToLowerInvariant()) {
                case "int": return typeof(int);
                case "tinyint": return typeof(byte);
                case "bit": return typeof(bool);
                case "datetime": return typeof(DateTime);
                case "nvarchar": return typeof(string);
                default: throw _Error("Cannot find data type {0}.", pType);
            }
        }
        /// <summary>
        /// ALTER TABLE … ADD CONSTRAINT … DEFAULT ((v)) FOR [col]
        /// </summary>
        private Func<DataTable> _ParseAlterTable() {
            string tableName = _QualifiedName();
            _Expect("add");
            _Expect("constraint");
            _Ident();
            _Expect("default");
            int parens = 0;
            while (_Accept("(")) {
                parens++;
            }
            Item value = _ParseItem();
            for (int i = 0; i < parens; i++) {
                _Expect(")");
            }
            _Expect("for");
            string columnName = _Ident();
            return () => {
                DataColumn dc = _Column(_Table(tableName), columnName);
                // A getdate() default is evaluated once here and stored as a fixed DateTime,
                // whereas SQL Server evaluates a default for each inserted row.
                dc.DefaultValue = _ConvertValue(_Evaluate(value, null), dc.DataType);
                return null;
            };
        }
        /// <summary>
        /// EXEC sys.sp_addextendedproperty @name=…, …：列的说明，接受而不保存
        /// </summary>
        private Func<DataTable> _ParseExec() {
            string procName = _QualifiedName();
            if (!string.Equals(procName, "sp_addextendedproperty", StringComparison.OrdinalIgnoreCase)) {
                throw _Error("Could not find stored procedure '{0}'.", procName);
            }
            do {
                if (!_Ident().StartsWith("@")) {
                    throw _Syntax();
                }
                _Expect("=");
                _ParseItem();
            } while (_Accept(","));
            return () => null;
        }
        /// <summary>
        /// INSERT INTO t (列) VALUES (…) 或 INSERT INTO t (列) SELECT … FROM t2 [WHERE …]
        /// </summary>
        private Func<DataTable> _ParseInsert() {
            _Expect("into");
            string tableName = _QualifiedName();
            List<string> columns = new List<string>();
            _Expect("(");
            do {
                columns.Add(_Ident());
            } while (_Accept(","));
            _Expect(")");
            if (_Accept("values")) {
                List<Item> values = new List<Item>();
                _Expect("(");
                do {
                    values.Add(_ParseItem());
                } while (_Accept(","));
                _Expect(")");
                _CheckCount(columns.Count, values.Count);
                return () => {
                    _AddRow(_Table(tableName), columns, values, null);
                    return null;
                };
            }
            _Expect("select");
            SelectSpec spec = _ParseSelectSpec();
            _CheckCount(columns.Count, spec.Items.Count);
            return () => {
                DataTable dt = _Table(tableName);
                foreach (DataRow dr in _Select(spec)) {
                    _AddRow(dt, columns, spec.Items, dr);
                }
                return null;
            };
        }
        private static void _CheckCount(int pColumns, int pValues) {
            if (pColumns != pValues) {
                throw _Error(pColumns > pValues ? "There are more columns in the INSERT statement than values specified in the VALUES clause."
                    : "There are fewer columns in the INSERT statement than values specified in the VALUES clause.");
            }
        }
        private void _AddRow(DataTable pDt, List<string> pColumns, List<Item> pValues, DataRow pSource) {
            DataRow dr = pDt.NewRow();
            for (int i = 0; i < pColumns.Count; i++) {
                DataColumn dc = _Column(pDt, pColumns[i]);
                dr[dc] = _ConvertValue(_Evaluate(pValues[i], pSource), dc.DataType);
            }
            pDt.Rows.Add(dr);
            RowsAffected++;
        }
        /// <summary>
        /// SELECT 列 或 COUNT(*) FROM t [WHERE …]
        /// </summary>
        private Func<DataTable> _ParseSelect() {
            SelectSpec spec = _ParseSelectSpec();
            return () => {
                DataRow[] rows = _Select(spec);
                DataTable result = new DataTable();
                if (spec.IsCount) {
                    result.Columns.Add("", typeof(int));
                    result.Rows.Add(rows.Length);
                    return result;
                }
                DataTable source = _Table(spec.From);
                foreach (Item item in spec.Items) {
                    result.Columns.Add(item.Column ?? "", item.Column == null ? typeof(object) : _Column(source, item.Column).DataType);
                }
                foreach (DataRow dr in rows) {
                    result.Rows.Add(spec.Items.Select(item => _Evaluate(item, dr)).ToArray());
                }
                return result;
            };
        }
        private SelectSpec _ParseSelectSpec() {
            SelectSpec spec = new SelectSpec();
            if (_Accept("count")) {
                _Expect("(");
                _Expect("*");
                _Expect(")");
                spec.IsCount = true;
            } else {
                // SELECT * is rejected because * is not an item, and DISTINCT, TOP, aliases and
                // ORDER BY are not parsed, though SQL Server supports them.
                do {
                    spec.Items.Add(_ParseItem());
                } while (_Accept(","));
            }
            _Expect("from");
            spec.From = _QualifiedName();
            if (_Accept("where")) {
                spec.Where = _ParseWhere();
            }
            return spec;
        }
        /// <summary>
        /// 常量（'…'、N'…'、数字、null、getdate()）或列名
        /// </summary>
        private Item _ParseItem() {
            Token t = _Next();
            if (t.Kind == TokenKind.String) {
                return new Item { Value = t.Text };
            }
            if (t.Kind == TokenKind.Number) {
                return new Item { Value = decimal.Parse(t.Text, CultureInfo.InvariantCulture) };
            }
            if (t.Kind == TokenKind.Word && string.Equals(t.Text, "null", StringComparison.OrdinalIgnoreCase)) {
                return new Item { Value = DBNull.Value };
            }
            if (t.Kind == TokenKind.Word && string.Equals(t.Text, "getdate", StringComparison.OrdinalIgnoreCase)) {
                _Expect("(");
                _Expect(")");
                return new Item { Value = GetDate };
            }
            if (t.Kind == TokenKind.Word || t.Kind == TokenKind.Name) {
                return new Item { Column = t.Text };
            }
            _pos--;
            throw _Syntax();
        }
        /// <summary>
        /// WHERE 条件转为 DataTable.Select 的过滤表达式，object_id('dbo.t') 在执行时求值
        /// </summary>
        private Func<string> _ParseWhere() {
            // The condition is passed on as a DataTable.Select filter, so LIKE follows
            // DataColumn.Expression rules: unlike in SQL Server, a wildcard in the middle of a
            // pattern is rejected and _ has no special meaning.
            List<Func<string>> parts = new List<Func<string>>();
            int depth = 0;
            for (Token t = _Peek(); t != null; t = _Peek()) {
                if ((t.Kind == TokenKind.Symbol && t.Text == ")" && depth == 0)
                    || (t.Kind == TokenKind.Word && StatementWords.Contains(t.Text.ToLowerInvariant()))) {
                    break;
                }
                _pos++;
                string text = t.Text;
                if (t.Kind == TokenKind.Name) {
                    text = "[" + text + "]";
                } else if (t.Kind == TokenKind.String) {
                    text = "'" + text.Replace("'", "''") + "'";
                } else if (t.Kind == TokenKind.Symbol) {
                    depth += text == "(" ? 1 : text == ")" ? -1 : 0;
                } else if (t.Kind == TokenKind.Word && string.Equals(text, "object_id", StringComparison.OrdinalIgnoreCase)) {
                    _Expect("(");
                    Token name = _Next();
                    _Expect(")");
                    // Unlike SQL Server, whose OBJECT_ID gives NULL for a missing object and takes
                    // an optional type argument, this always yields a number and accepts exactly
                    // one token.
                    parts.Add(() => _ObjectId(name.Text).ToString(CultureInfo.InvariantCulture));
                    continue;
                }
                parts.Add(() => text);
            }
            if (parts.Count == 0) {
                throw _Syntax();
            }
            return () => string.Join(" ", parts.Select(part => part()));
        }
        #endregion 语句

        #region 执行
        private DataRow[] _Select(SelectSpec pSpec) {
            DataTable dt = _Table(pSpec.From);
            return pSpec.Where == null ? dt.Select() : dt.Select(pSpec.Where());
        }
        /// <summary>
        /// 取表；sysobjects 由现有的表生成
        /// </summary>
        private DataTable _Table(string pName) {
            if (_data.Tables.Contains(pName)) {
                return _data.Tables[pName];
            }
            if (string.Equals(pName, "sysobjects", StringComparison.OrdinalIgnoreCase)) {
                // This table has only id and name columns; SQL Server's sysobjects also has
                // columns such as xtype and type, so a filter on those fails here.
                DataTable dt = new DataTable("sysobjects");
                dt.Columns.Add("id", typeof(int));
                dt.Columns.Add("name", typeof(string));
                foreach (DataTable table in _data.Tables) {
                    dt.Rows.Add(_ObjectId(table.TableName), table.TableName);
                }
                return dt;
            }
            throw _Error("Invalid object name '{0}'.", pName);
        }
        /// <summary>
        /// 表的对象编号（从1起），表不存在时为0
        /// </summary>
        private int _ObjectId(string pName) {
            string name = pName.Substring(pName.LastIndexOf('.') + 1).Trim('[', ']');
            return _data.Tables.Contains(name) ? _data.Tables.IndexOf(name) + 1 : 0;
        }
        private static DataColumn _Column(DataTable pDt, string pName) {
            DataColumn dc = pDt.Columns[pName];
            if (dc == null) {
                throw _Error("Invalid column name '{0}'.", pName);
            }
            return dc;
        }
        private static object _Evaluate(Item pItem, DataRow pRow) {
            if (pItem.Column != null) {
                if (pRow == null) {
                    throw _Error("The name \"{0}\" is not permitted in this context.", pItem.Column);
                }
                return pRow[_Column(pRow.Table, pItem.Column)];
            }
            // getdate() is read again for each row, so one INSERT … SELECT can stamp rows with
            // different times, while SQL Server evaluates it once per statement.
            return pItem.Value == GetDate ? DateTime.Now : pItem.Value;
        }
        private static object _ConvertValue(object pValue, Type pType) {
            return pValue == DBNull.Value ? pValue : Convert.ChangeType(pValue, pType, CultureInfo.InvariantCulture);
        }
        private static Exception _Error(string pFormat, params object[] pArgs) {
            // Failures surface as InvalidOperationException with SQL Server-style message text,
            // not as SqlException, so callers cannot test Number or Class.
            return new InvalidOperationException(string.Format(pFormat, pArgs));
        }
        #endregion 执行
    }
}
