using Microsoft.SqlServer.TransactSql.ScriptDom;

// Turns T-SQL expressions and queries into SQLite SQL. Variables become SQLite parameters.
sealed class SqlGen
{
    readonly Scope scope;
    public readonly Dictionary<string, object> Params = new();
    // The SQL Server types of the outer select list as the expressions give them (null: unknown),
    // for the result columns whose type SQLite can't tell (no declared type, no rows).
    public List<ColType?> StaticTypes;

    public SqlGen(Scope scope) { this.scope = scope; }

    public static string Quote(string id) => "[" + id + "]";
    public static string Literal(string s) => "'" + s.Replace("'", "''") + "'";

    public static string TableName(SchemaObjectName n) => Quote(n.BaseIdentifier.Value);

    public static string TypeName(DataTypeReference t)
    {
        if (t is SqlDataTypeReference s)
        {
            string name = s.SqlDataTypeOption.ToString().ToLowerInvariant();
            if (s.Parameters.Count > 0) name += "(" + string.Join(",", s.Parameters.Select(p => p.Value)) + ")";
            return name;
        }
        return t.Name.BaseIdentifier.Value.ToLowerInvariant();
    }

    string Param(string sqlName, object value)
    {
        Params[sqlName] = value;
        return sqlName;
    }

    public string Var(string name)
    {
        var v = scope.Lookup(name);
        return Param("@v_" + Scope.Key(name), v.Value);
    }

    public string Expr(ScalarExpression e)
    {
        switch (e)
        {
            case null: return "NULL";
            case ColumnReferenceExpression c:
                if (c.ColumnType == ColumnType.Wildcard) return c.MultiPartIdentifier == null ? "*" : Quote(c.MultiPartIdentifier.Identifiers.Last().Value) + ".*";
                var ids = c.MultiPartIdentifier.Identifiers;
                return string.Join(".", ids.Skip(Math.Max(0, ids.Count - 2)).Select(i => Quote(i.Value)));
            case IntegerLiteral i: return i.Value;
            case NumericLiteral n: return n.Value;
            case RealLiteral r: return r.Value;
            case MoneyLiteral m: return m.Value;
            case StringLiteral s: return Literal(s.Value);
            case NullLiteral: return "NULL";
            case BinaryLiteral b: return "X'" + b.Value.Substring(2) + "'";
            case VariableReference v: return Var(v.Name);
            case GlobalVariableExpression g:
                return g.Name.ToUpperInvariant() switch
                {
                    "@@IDENTITY" => Param("@g_identity", scope.Session.Identity),
                    "@@ROWCOUNT" => Param("@g_rowcount", scope.Session.RowCount),
                    "@@TRANCOUNT" => Param("@g_trancount", (long)scope.Session.TranCount),
                    "@@ERROR" => "0",
                    _ => "NULL",
                };
            case BinaryExpression b:
                string l = Expr(b.FirstExpression), r2 = Expr(b.SecondExpression);
                return b.BinaryExpressionType switch
                {
                    BinaryExpressionType.Add => $"tsql_add({l}, {r2})",
                    BinaryExpressionType.Subtract => $"({l} - {r2})",
                    BinaryExpressionType.Multiply => $"({l} * {r2})",
                    BinaryExpressionType.Divide => $"({l} / {r2})",
                    BinaryExpressionType.Modulo => $"({l} % {r2})",
                    BinaryExpressionType.BitwiseAnd => $"({l} & {r2})",
                    BinaryExpressionType.BitwiseOr => $"({l} | {r2})",
                    _ => $"(({l} | {r2}) - ({l} & {r2}))",
                };
            case UnaryExpression u:
                return (u.UnaryExpressionType == UnaryExpressionType.Negative ? "-" : u.UnaryExpressionType == UnaryExpressionType.BitwiseNot ? "~" : "+") + "(" + Expr(u.Expression) + ")";
            case ParenthesisExpression p: return "(" + Expr(p.Expression) + ")";
            case ConvertCall cv: return $"tsql_convert({Literal(TypeName(cv.DataType))}, {Expr(cv.Parameter)}, {(cv.Style == null ? "NULL" : Expr(cv.Style))})";
            case CastCall cc: return $"tsql_convert({Literal(TypeName(cc.DataType))}, {Expr(cc.Parameter)}, NULL)";
            case LeftFunctionCall lf: return $"tsql_left({Expr(lf.Parameters[0])}, {Expr(lf.Parameters[1])})";
            case RightFunctionCall rf: return $"tsql_right({Expr(rf.Parameters[0])}, {Expr(rf.Parameters[1])})";
            case CoalesceExpression co: return "coalesce(" + string.Join(", ", co.Expressions.Select(Expr)) + ")";
            case NullIfExpression ni: return $"nullif({Expr(ni.FirstExpression)}, {Expr(ni.SecondExpression)})";
            case ParameterlessCall pc: return pc.ParameterlessCallType == ParameterlessCallType.CurrentTimestamp ? "tsql_getdate()" : "'dbo'";
            case ScalarSubquery sq: return "(" + Query(sq.QueryExpression) + ")";
            case SearchedCaseExpression sc:
                return "CASE " + string.Join(" ", sc.WhenClauses.Select(w => $"WHEN {Bool(w.WhenExpression)} THEN {Expr(w.ThenExpression)}"))
                    + (sc.ElseExpression == null ? "" : " ELSE " + Expr(sc.ElseExpression)) + " END";
            case SimpleCaseExpression sc2:
                return "CASE " + Expr(sc2.InputExpression) + " " + string.Join(" ", sc2.WhenClauses.Select(w => $"WHEN {Expr(w.WhenExpression)} THEN {Expr(w.ThenExpression)}"))
                    + (sc2.ElseExpression == null ? "" : " ELSE " + Expr(sc2.ElseExpression)) + " END";
            case FunctionCall f: return Function(f);
        }
        throw new TdsException(102, "Unsupported expression: " + e.GetType().Name);
    }

    string Function(FunctionCall f)
    {
        var a = f.Parameters;
        string P(int i) => i < a.Count ? Expr(a[i]) : "NULL";
        string Part(int i) => Literal(a[i] is ColumnReferenceExpression c ? c.MultiPartIdentifier.Identifiers.Last().Value : ((Literal)a[i]).Value);
        string name = f.FunctionName.Value.ToUpperInvariant();
        switch (name)
        {
            case "ISNULL": return $"ifnull({P(0)}, {P(1)})";
            case "GETDATE": return "tsql_getdate()";
            case "NEWID": return "tsql_newid()";
            case "DATEDIFF": return $"tsql_datediff({Part(0)}, {P(1)}, {P(2)})";
            case "DATEADD": return $"tsql_dateadd({Part(0)}, {P(1)}, {P(2)})";
            case "DATEPART": return $"tsql_datepart({Part(0)}, {P(1)})";
            case "YEAR": case "MONTH": case "DAY": return $"tsql_datepart('{name.ToLowerInvariant()}', {P(0)})";
            case "LEN": return $"tsql_len({P(0)})";
            case "SUBSTRING": return $"tsql_substring({P(0)}, {P(1)}, {P(2)})";
            case "CHARINDEX": return $"tsql_charindex({P(0)}, {P(1)}, {P(2)})";
            case "SCOPE_IDENTITY": return Param("@g_identity", scope.Session.Identity);
            case "DB_NAME": return Literal(scope.Session.Db.Name);
            // Derived columns that share no name with the outer query, so an outer [id] stays outer.
            case "OBJECT_ID": return $"(SELECT obj_id FROM (SELECT id AS obj_id, name AS obj_name FROM sysobjects) WHERE obj_name = {P(0)})";
            case "OBJECTPROPERTY":
                string type = ((StringLiteral)a[1]).Value.Equals("IsProcedure", StringComparison.OrdinalIgnoreCase) ? "P" : "U";
                return $"(SELECT COUNT(*) FROM (SELECT id AS obj_id, type AS obj_type FROM sysobjects) WHERE obj_id = {P(0)} AND obj_type = '{type}')";
            case "COUNT": case "SUM": case "MAX": case "MIN": case "AVG":
                return name.ToLowerInvariant() + "(" + (f.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "") + string.Join(", ", a.Select(Expr)) + ")";
            default: return name.ToLowerInvariant() + "(" + string.Join(", ", a.Select(Expr)) + ")";
        }
    }

    public string Bool(BooleanExpression b)
    {
        switch (b)
        {
            case BooleanComparisonExpression c:
                string op = c.ComparisonType switch
                {
                    BooleanComparisonType.GreaterThan => ">", BooleanComparisonType.LessThan => "<",
                    BooleanComparisonType.GreaterThanOrEqualTo or BooleanComparisonType.NotLessThan => ">=",
                    BooleanComparisonType.LessThanOrEqualTo or BooleanComparisonType.NotGreaterThan => "<=",
                    BooleanComparisonType.NotEqualToBrackets or BooleanComparisonType.NotEqualToExclamation => "<>",
                    _ => "=",
                };
                return $"{Expr(c.FirstExpression)} {op} {Expr(c.SecondExpression)}";
            case BooleanBinaryExpression bb:
                return Bool(bb.FirstExpression) + (bb.BinaryExpressionType == BooleanBinaryExpressionType.And ? " AND " : " OR ") + Bool(bb.SecondExpression);
            case BooleanNotExpression n: return "NOT (" + Bool(n.Expression) + ")";
            case BooleanParenthesisExpression p: return "(" + Bool(p.Expression) + ")";
            case BooleanIsNullExpression isn: return Expr(isn.Expression) + (isn.IsNot ? " IS NOT NULL" : " IS NULL");
            case LikePredicate lk:
                return Expr(lk.FirstExpression) + (lk.NotDefined ? " NOT LIKE " : " LIKE ") + Expr(lk.SecondExpression)
                    + (lk.EscapeExpression == null ? "" : " ESCAPE " + Expr(lk.EscapeExpression));
            case InPredicate ip:
                return Expr(ip.Expression) + (ip.NotDefined ? " NOT IN (" : " IN (")
                    + (ip.Subquery != null ? Query(ip.Subquery.QueryExpression) : string.Join(", ", ip.Values.Select(Expr))) + ")";
            case ExistsPredicate ep: return "EXISTS (" + Query(ep.Subquery.QueryExpression) + ")";
            case BooleanTernaryExpression t:
                return Expr(t.FirstExpression) + (t.TernaryExpressionType == BooleanTernaryExpressionType.NotBetween ? " NOT BETWEEN " : " BETWEEN ")
                    + Expr(t.SecondExpression) + " AND " + Expr(t.ThirdExpression);
        }
        throw new TdsException(102, "Unsupported condition: " + b.GetType().Name);
    }

    public string Query(QueryExpression q, IList<SelectElement> elements = null)
    {
        switch (q)
        {
            case QueryParenthesisExpression p: return Query(p.QueryExpression);
            case BinaryQueryExpression bq:
                string op = bq.BinaryQueryExpressionType switch
                {
                    BinaryQueryExpressionType.Union => bq.All ? " UNION ALL " : " UNION ",
                    BinaryQueryExpressionType.Except => " EXCEPT ",
                    _ => " INTERSECT ",
                };
                return Query(bq.FirstQueryExpression) + op + Query(bq.SecondQueryExpression) + OrderBy(bq.OrderByClause);
        }
        var qs = (QuerySpecification)q;
        if (StaticTypes == null && !qs.SelectElements.OfType<SelectStarExpression>().Any())
            StaticTypes = qs.SelectElements.Select(e => e is SelectScalarExpression se ? StaticType(se.Expression) : null).ToList();
        var sb = new System.Text.StringBuilder("SELECT ");
        if (qs.UniqueRowFilter == UniqueRowFilter.Distinct) sb.Append("DISTINCT ");
        sb.Append(string.Join(", ", (elements ?? qs.SelectElements).Select(SelectElement)));
        string where = null;
        if (qs.FromClause != null) sb.Append(" FROM ").Append(From(qs.FromClause, qs.WhereClause?.SearchCondition, out where));
        else if (qs.WhereClause != null) where = Bool(qs.WhereClause.SearchCondition);
        if (!string.IsNullOrEmpty(where)) sb.Append(" WHERE ").Append(where);
        if (qs.GroupByClause != null)
            sb.Append(" GROUP BY ").Append(string.Join(", ", qs.GroupByClause.GroupingSpecifications.Select(g => Expr(((ExpressionGroupingSpecification)g).Expression))));
        if (qs.HavingClause != null) sb.Append(" HAVING ").Append(Bool(qs.HavingClause.SearchCondition));
        sb.Append(OrderBy(qs.OrderByClause));
        if (qs.TopRowFilter != null) sb.Append(" LIMIT ").Append(Expr(qs.TopRowFilter.Expression));
        return sb.ToString();
    }

    ColType? StaticType(ScalarExpression e)
    {
        static ColType? Named(string type) => type.Contains("bigint") ? ColType.BigInt : type.Contains("int") ? ColType.Int
            : type.Contains("date") ? ColType.DateTime : type.Contains("char") || type.Contains("text") ? ColType.NVarChar
            : type is "float" or "real" or "money" || type.StartsWith("decimal") || type.StartsWith("numeric") ? ColType.Float : null;
        switch (e)
        {
            case IntegerLiteral: return ColType.Int;
            case NumericLiteral or RealLiteral or MoneyLiteral: return ColType.Float;
            case StringLiteral: return ColType.NVarChar;
            case ParenthesisExpression p: return StaticType(p.Expression);
            case ConvertCall cv: return Named(TypeName(cv.DataType));
            case CastCall cc: return Named(TypeName(cc.DataType));
            case VariableReference v: return Named(scope.Lookup(v.Name).Type ?? "");
            case SearchedCaseExpression sc: return StaticType(sc.WhenClauses[0].ThenExpression);
            case FunctionCall f:
                switch (f.FunctionName.Value.ToUpperInvariant())
                {
                    case "COUNT": case "LEN": case "DATEDIFF": case "CHARINDEX": case "YEAR": case "MONTH": case "DAY": case "DATEPART": return ColType.Int;
                    case "GETDATE": case "DATEADD": return ColType.DateTime;
                    case "ISNULL": return StaticType(f.Parameters[0]) ?? StaticType(f.Parameters[1]);
                    case "SUM": case "MAX": case "MIN": case "AVG": return StaticType(f.Parameters[0]);
                    case "SUBSTRING": case "REPLACE": case "LTRIM": case "RTRIM": case "UPPER": case "LOWER": return ColType.NVarChar;
                }
                break;
        }
        return null;
    }

    string OrderBy(OrderByClause o) => o == null ? "" :
        " ORDER BY " + string.Join(", ", o.OrderByElements.Select(e => Expr(e.Expression) + (e.SortOrder == SortOrder.Descending ? " DESC" : "")));

    string SelectElement(SelectElement e) => e switch
    {
        SelectStarExpression s => s.Qualifier == null ? "*" : Quote(s.Qualifier.Identifiers.Last().Value) + ".*",
        SelectScalarExpression s => Expr(s.Expression) + (s.ColumnName != null ? " AS " + Quote(s.ColumnName.Value) : s.Expression is ColumnReferenceExpression ? "" : " AS []"),
        SelectSetVariable v => Expr(v.Expression),
        _ => throw new TdsException(102, "Unsupported select element"),
    };

    public string TableRef(TableReference t)
    {
        switch (t)
        {
            case NamedTableReference n: return TableName(n.SchemaObject) + (n.Alias != null ? " AS " + Quote(n.Alias.Value) : "");
            case QueryDerivedTable d: return "(" + Query(d.QueryExpression) + ") AS " + Quote(d.Alias.Value);
            case QualifiedJoin j:
                string kind = j.QualifiedJoinType switch
                {
                    QualifiedJoinType.LeftOuter => " LEFT JOIN ", QualifiedJoinType.RightOuter => " RIGHT JOIN ",
                    QualifiedJoinType.FullOuter => " FULL JOIN ", _ => " JOIN ",
                };
                return TableRef(j.FirstTableReference) + kind + TableRef(j.SecondTableReference) + " ON " + Bool(j.SearchCondition);
            case UnqualifiedJoin u: return TableRef(u.FirstTableReference) + " CROSS JOIN " + TableRef(u.SecondTableReference);
            case JoinParenthesisTableReference jp: return "(" + TableRef(jp.Join) + ")";
        }
        throw new TdsException(102, "Unsupported table reference: " + t.GetType().Name);
    }

    // FROM a, b WHERE a.x *= b.y: b joins as LEFT JOIN ON its *= conditions and the conditions
    // on b alone, which the old outer join applies before joining.
    public string From(FromClause from, BooleanExpression whereCond, out string where)
    {
        var conj = new List<BooleanExpression>();
        Split(whereCond, conj);
        var joins = new Dictionary<string, List<BooleanExpression>>(StringComparer.OrdinalIgnoreCase);
        foreach (var c in conj)
            if (c is BooleanComparisonExpression cmp && cmp.ComparisonType is BooleanComparisonType.LeftOuterJoin or BooleanComparisonType.RightOuterJoin)
            {
                var inner = Qualifiers(cmp.ComparisonType == BooleanComparisonType.LeftOuterJoin ? cmp.SecondExpression : cmp.FirstExpression);
                if (inner.Count == 1) { var k = inner.First(); if (!joins.ContainsKey(k)) joins[k] = new(); joins[k].Add(c); }
            }
        if (joins.Count == 0)
        {
            where = whereCond == null ? null : Bool(whereCond);
            return string.Join(", ", from.TableReferences.Select(TableRef));
        }
        var rest = new List<string>();
        foreach (var c in conj)
        {
            if (joins.Values.Any(l => l.Contains(c))) continue;
            var qs = Qualifiers(c);
            if (qs.Count == 1 && joins.TryGetValue(qs.First(), out var list)) list.Add(c);
            else rest.Add(Bool(c));
        }
        string Key(TableReference t) => t switch
        {
            NamedTableReference n => n.Alias?.Value ?? n.SchemaObject.BaseIdentifier.Value,
            TableReferenceWithAlias a => a.Alias?.Value ?? "",
            _ => "",
        };
        var outer = from.TableReferences.Where(t => !joins.ContainsKey(Key(t))).Select(TableRef);
        var sql = string.Join(", ", outer);
        foreach (var t in from.TableReferences.Where(t => joins.ContainsKey(Key(t))))
            sql += " LEFT JOIN " + TableRef(t) + " ON " + string.Join(" AND ", joins[Key(t)].Select(Bool));
        where = rest.Count == 0 ? null : string.Join(" AND ", rest);
        return sql;
    }

    static void Split(BooleanExpression b, List<BooleanExpression> into)
    {
        if (b == null) return;
        if (b is BooleanBinaryExpression bb && bb.BinaryExpressionType == BooleanBinaryExpressionType.And) { Split(bb.FirstExpression, into); Split(bb.SecondExpression, into); }
        else into.Add(b);
    }

    static HashSet<string> Qualifiers(TSqlFragment f)
    {
        var v = new QualifierVisitor();
        f.Accept(v);
        return v.Names;
    }

    sealed class QualifierVisitor : TSqlFragmentVisitor
    {
        public readonly HashSet<string> Names = new(StringComparer.OrdinalIgnoreCase);
        public override void Visit(ColumnReferenceExpression node)
        {
            var ids = node.MultiPartIdentifier?.Identifiers;
            if (ids != null && ids.Count >= 2) Names.Add(ids[ids.Count - 2].Value);
        }
    }
}
