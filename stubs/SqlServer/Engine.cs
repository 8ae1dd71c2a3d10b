using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;

sealed class Var
{
    public string Type;
    public object Value;
}

// The variables of one batch or procedure call.
sealed class Scope
{
    public readonly Session Session;
    readonly Dictionary<string, Var> vars = new(StringComparer.OrdinalIgnoreCase);
    public Scope(Session s) { Session = s; }

    public static string Key(string name) => Regex.Replace(name.TrimStart('@').ToLowerInvariant(), "[^a-z0-9_]", m => "_" + (int)m.Value[0]);

    public Var Lookup(string name) =>
        vars.TryGetValue(name, out var v) ? v : throw new TdsException(137, $"Must declare the scalar variable \"{name}\".");

    public void Declare(string name, string type, object value) => vars[name] = new Var { Type = type, Value = value };

    public void Assign(string name, object value)
    {
        var v = Lookup(name);
        v.Value = v.Type == null ? value : Values.Convert(v.Type, value);
    }
}

// One database: a SQLite file, with the procedures and sysobjects kept in it.
sealed class Database
{
    public readonly string Name, Path;
    public readonly SqliteConnection Conn;
    public readonly object Lock = new();
    public readonly Dictionary<string, TSqlFragment> ProcCache = new();

    public Database(string name, string path)
    {
        Name = name; Path = path;
        Conn = new SqliteConnection("Data Source=" + path + ";Pooling=False");
        Conn.Open();
        Values.Register(Conn);
        Run("CREATE TABLE IF NOT EXISTS sysobjects (name TEXT COLLATE NOCASE, id INTEGER PRIMARY KEY, xtype TEXT, type TEXT, crdate datetime, uid int DEFAULT 1)");
        Run("CREATE TABLE IF NOT EXISTS __procs (name TEXT PRIMARY KEY COLLATE NOCASE, body TEXT)");
    }

    public int Run(string sql, Dictionary<string, object> prms = null)
    {
        using var cmd = Command(sql, prms);
        return cmd.ExecuteNonQuery();
    }

    public SqliteCommand Command(string sql, Dictionary<string, object> prms)
    {
        var cmd = Conn.CreateCommand();
        cmd.CommandText = sql;
        if (prms != null) foreach (var p in prms) cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
        return cmd;
    }

    public object Scalar(string sql, Dictionary<string, object> prms = null)
    {
        using var cmd = Command(sql, prms);
        var v = cmd.ExecuteScalar();
        return v is DBNull ? null : v;
    }

    public void AddObject(string name, string type)
    {
        Run("DELETE FROM sysobjects WHERE name = @n", new() { ["@n"] = name });
        Run("INSERT INTO sysobjects (name, xtype, type, crdate) VALUES (@n, @t, @t, tsql_getdate())", new() { ["@n"] = name, ["@t"] = type });
    }

    public void DropObject(string name) => Run("DELETE FROM sysobjects WHERE name = @n", new() { ["@n"] = name });
}

sealed class ResultSet
{
    public List<Column> Columns = new();
    public List<object[]> Rows = new();
}

// Where a batch's results go: the TDS layer turns them into tokens.
interface IOutput
{
    void Result(ResultSet rs, bool inProc);
    void Count(long rows, bool inProc);
}

sealed class Session
{
    public readonly Server Server;
    public Database Db;
    public long Identity, RowCount;
    public int TranCount, Depth;
    public IOutput Out;
    public Session(Server server) { Server = server; }
}

sealed class ReturnSignal : Exception { public long Value; }
sealed class BreakSignal : Exception { public bool Continue; }

sealed class Engine
{
    readonly Session s;
    public Engine(Session session) { s = session; }

    public static TSqlScript Parse(string sql)
    {
        IList<ParseError> errors;
        var script = new TSql80Parser(false).Parse(new StringReader(sql), out errors) as TSqlScript;
        if (errors.Count == 0) return script;
        var script2 = new TSql160Parser(false).Parse(new StringReader(sql), out var errors2) as TSqlScript;
        if (errors2.Count == 0) return script2;
        throw new TdsException(102, $"Incorrect syntax near '{errors[0].Message}' (line {errors[0].Line}).");
    }

    public void RunBatch(string sql, Scope scope)
    {
        var script = Parse(sql);
        foreach (var batch in script.Batches)
            foreach (var st in batch.Statements)
                Exec(st, scope, sql);
    }

    bool InProc => s.Depth > 0;

    public void Exec(TSqlStatement st, Scope sc, string text)
    {
        var db = s.Db;
        switch (st)
        {
            case SelectStatement sel: Select(sel, sc); break;
            case InsertStatement ins: Dml(InsertSql(ins.InsertSpecification, sc, out var p1), p1, true); break;
            case UpdateStatement upd: Dml(UpdateSql(upd.UpdateSpecification, sc, out var p2), p2, false); break;
            case DeleteStatement del: Dml(DeleteSql(del.DeleteSpecification, sc, out var p3), p3, false); break;
            case DeclareVariableStatement dv:
                foreach (var d in dv.Declarations)
                    sc.Declare(d.VariableName.Value, SqlGen.TypeName(d.DataType), d.Value == null ? null : Values.Convert(SqlGen.TypeName(d.DataType), Eval(d.Value, sc)));
                break;
            case SetVariableStatement sv:
                {
                    var val = Eval(sv.Expression, sc);
                    if (sv.AssignmentKind == AssignmentKind.AddEquals) val = Eval2("tsql_add(@a, @b)", sc.Lookup(sv.Variable.Name).Value, val);
                    sc.Assign(sv.Variable.Name, val);
                    break;
                }
            case IfStatement ifs:
                if (Test(ifs.Predicate, sc)) Exec(ifs.ThenStatement, sc, text);
                else if (ifs.ElseStatement != null) Exec(ifs.ElseStatement, sc, text);
                break;
            case WhileStatement ws:
                for (int guard = 0; Test(ws.Predicate, sc); guard++)
                {
                    if (guard > 1000000) throw new TdsException(50000, "WHILE loop did not end.");
                    try { Exec(ws.Statement, sc, text); }
                    catch (BreakSignal b) { if (!b.Continue) break; }
                }
                break;
            case BreakStatement: throw new BreakSignal();
            case ContinueStatement: throw new BreakSignal { Continue = true };
            case BeginEndBlockStatement be:
                foreach (var inner in be.StatementList.Statements) Exec(inner, sc, text);
                break;
            case ReturnStatement rs: throw new ReturnSignal { Value = rs.Expression == null ? 0 : Convert.ToInt64(Values.ToNumber(Eval(rs.Expression, sc))) };
            case ExecuteStatement ex: Execute(ex.ExecuteSpecification, sc); break;
            case BeginTransactionStatement:
                if (s.TranCount++ == 0) db.Run("BEGIN");
                break;
            case CommitTransactionStatement:
                if (s.TranCount > 0 && --s.TranCount == 0) db.Run("COMMIT");
                break;
            case RollbackTransactionStatement:
                if (s.TranCount > 0) { s.TranCount = 0; db.Run("ROLLBACK"); }
                break;
            case CreateTableStatement ct: Ddl.CreateTable(db, ct, new SqlGen(sc)); break;
            case AlterTableAddTableElementStatement at:
                foreach (var col in at.Definition.ColumnDefinitions)
                    db.Run($"ALTER TABLE {SqlGen.TableName(at.SchemaObjectName)} ADD COLUMN {Ddl.Column(col, new SqlGen(sc), false)}");
                break;
            case AlterTableDropTableElementStatement adt:
                foreach (var el in adt.AlterTableDropTableElements)
                    if (el.TableElementType == TableElementType.Column)
                        db.Run($"ALTER TABLE {SqlGen.TableName(adt.SchemaObjectName)} DROP COLUMN {SqlGen.Quote(el.Name.Value)}");
                break;
            case DropTableStatement dt:
                foreach (var o in dt.Objects)
                {
                    db.Run("DROP TABLE " + (dt.IsIfExists ? "IF EXISTS " : "") + SqlGen.TableName(o));
                    db.DropObject(o.BaseIdentifier.Value);
                }
                break;
            case ProcedureStatementBody pb:
                {
                    string name = pb.ProcedureReference.Name.BaseIdentifier.Value;
                    if (pb is CreateProcedureStatement && db.Scalar("SELECT COUNT(*) FROM __procs WHERE name = @n", new() { ["@n"] = name }) is long n && n > 0)
                        throw new TdsException(2714, $"There is already an object named '{name}' in the database.");
                    db.Run("INSERT OR REPLACE INTO __procs (name, body) VALUES (@n, @b)", new() { ["@n"] = name, ["@b"] = text.Substring(st.StartOffset, st.FragmentLength) });
                    db.AddObject(name, "P");
                    break;
                }
            case DropProcedureStatement dp:
                foreach (var o in dp.Objects)
                {
                    db.Run("DELETE FROM __procs WHERE name = @n", new() { ["@n"] = o.BaseIdentifier.Value });
                    db.DropObject(o.BaseIdentifier.Value);
                }
                break;
            case TruncateTableStatement tt: db.Run("DELETE FROM " + SqlGen.TableName(tt.TableName)); break;
            case BackupDatabaseStatement bk: SystemProcs.Backup(s, bk, sc); break;
            case PrintStatement: case PredicateSetStatement: case SetRowCountStatement: case UseStatement:
            case CreateIndexStatement: case DropIndexStatement: case SetCommandStatement:
                break;
            default: throw new TdsException(102, "Unsupported statement: " + st.GetType().Name);
        }
    }

    public object Eval(ScalarExpression e, Scope sc)
    {
        switch (e)
        {
            case NullLiteral: return null;
            case IntegerLiteral i: return long.Parse(i.Value);
            case StringLiteral str: return str.Value;
            case VariableReference v: return sc.Lookup(v.Name).Value;
        }
        var g = new SqlGen(sc);
        string sql = "SELECT " + g.Expr(e);
        return s.Db.Scalar(sql, g.Params);
    }

    object Eval2(string sql, object a, object b) => s.Db.Scalar("SELECT " + sql, new() { ["@a"] = a, ["@b"] = b });

    bool Test(BooleanExpression b, Scope sc)
    {
        var g = new SqlGen(sc);
        return s.Db.Scalar("SELECT CASE WHEN " + g.Bool(b) + " THEN 1 ELSE 0 END", g.Params) is long l && l == 1;
    }

    void Dml(string sql, Dictionary<string, object> prms, bool insert)
    {
        int n = s.Db.Run(sql, prms);
        if (insert) s.Identity = (long)s.Db.Scalar("SELECT last_insert_rowid()");
        s.RowCount = n;
        s.Out.Count(n, InProc);
    }

    void Select(SelectStatement sel, Scope sc)
    {
        var g = new SqlGen(sc);
        if (sel.Into != null)
        {
            string name = sel.Into.BaseIdentifier.Value;
            int n = s.Db.Run("CREATE TABLE " + SqlGen.Quote(name) + " AS " + g.Query(sel.QueryExpression), g.Params);
            s.Db.AddObject(name, "U");
            s.RowCount = (long)s.Db.Scalar("SELECT COUNT(*) FROM " + SqlGen.Quote(name));
            s.Out.Count(s.RowCount, InProc);
            return;
        }
        if (sel.QueryExpression is QuerySpecification qs && qs.SelectElements.Count > 0 && qs.SelectElements[0] is SelectSetVariable)
        {
            var rs0 = Query(g.Query(qs), g.Params);
            s.RowCount = rs0.Rows.Count;
            if (rs0.Rows.Count == 0) return;
            var last = rs0.Rows[^1];
            for (int i = 0; i < qs.SelectElements.Count; i++)
                sc.Assign(((SelectSetVariable)qs.SelectElements[i]).Variable.Name, last[i]);
            return;
        }
        var rs = Query(g.Query(sel.QueryExpression), g.Params, g.StaticTypes);
        s.RowCount = rs.Rows.Count;
        s.Out.Result(rs, InProc);
    }

    public ResultSet Query(string sql, Dictionary<string, object> prms, List<ColType?> staticTypes = null)
    {
        var rs = new ResultSet();
        using var cmd = s.Db.Command(sql, prms);
        using var r = cmd.ExecuteReader();
        var decl = new string[r.FieldCount];
        for (int i = 0; i < r.FieldCount; i++)
        {
            rs.Columns.Add(new Column { Name = r.GetName(i) });
            try { decl[i] = r.GetDataTypeName(i); } catch { decl[i] = ""; }
        }
        while (r.Read())
        {
            var row = new object[r.FieldCount];
            for (int i = 0; i < row.Length; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
            rs.Rows.Add(row);
        }
        for (int i = 0; i < rs.Columns.Count; i++)
            rs.Columns[i].Type = Declared(decl[i]) ?? (staticTypes != null && i < staticTypes.Count ? staticTypes[i] : null) ?? TypeOf(decl[i], rs.Rows.Select(x => x[i]));
        return rs;
    }

    // The SQL Server type a column's declared type gives (SQLite's own storage names give none).
    static ColType? Declared(string decl)
    {
        decl = (decl ?? "").ToLowerInvariant();
        if (decl is "integer" or "real" or "text" or "blob" or "") return null;
        if (decl.Contains("bigint")) return ColType.BigInt;
        if (decl.Contains("int")) return ColType.Int;
        if (decl == "bit") return ColType.Bit;
        if (decl.Contains("date")) return ColType.DateTime;
        if (decl.Contains("char") || decl.Contains("text")) return ColType.NVarChar;
        if (decl.Contains("image") || decl.Contains("binary")) return ColType.VarBinary;
        if (decl.Contains("float") || decl.Contains("real") || decl.Contains("dec") || decl.Contains("num") || decl.Contains("money")) return ColType.Float;
        return null;
    }

    // A column's SQL Server type: from its declared type, else from the values it holds.
    public static ColType TypeOf(string decl, IEnumerable<object> values)
    {
        if (Declared(decl) is ColType declared) return declared;
        var vals = values.Where(v => v != null).ToList();
        if (vals.Count == 0) return ColType.NVarChar;
        if (vals.All(v => v is long)) return vals.All(v => (long)v is >= int.MinValue and <= int.MaxValue) ? ColType.Int : ColType.BigInt;
        if (vals.All(v => v is long or double)) return ColType.Float;
        if (vals.All(v => v is byte[])) return ColType.VarBinary;
        if (vals.All(Values.LooksLikeDate)) return ColType.DateTime;
        return ColType.NVarChar;
    }

    string InsertSql(InsertSpecification ins, Scope sc, out Dictionary<string, object> prms)
    {
        var g = new SqlGen(sc);
        prms = g.Params;
        var target = (NamedTableReference)ins.Target;
        string sql = "INSERT INTO " + SqlGen.TableName(target.SchemaObject);
        if (ins.Columns.Count > 0) sql += " (" + string.Join(", ", ins.Columns.Select(c => SqlGen.Quote(c.MultiPartIdentifier.Identifiers.Last().Value))) + ")";
        switch (ins.InsertSource)
        {
            case ValuesInsertSource v:
                if (v.IsDefaultValues) return sql + " DEFAULT VALUES";
                return sql + " VALUES " + string.Join(", ", v.RowValues.Select(r => "(" + string.Join(", ", r.ColumnValues.Select(g.Expr)) + ")"));
            case SelectInsertSource si: return sql + " " + g.Query(si.Select);
        }
        throw new TdsException(102, "Unsupported INSERT source");
    }

    string UpdateSql(UpdateSpecification upd, Scope sc, out Dictionary<string, object> prms)
    {
        var g = new SqlGen(sc);
        prms = g.Params;
        var target = (NamedTableReference)upd.Target;
        string targetName = target.SchemaObject.BaseIdentifier.Value, alias = null, from = null, where = null;
        if (upd.FromClause != null)
        {
            // UPDATE t SET ... FROM t a, u WHERE ...: t (or the table aliased so) is the target, the rest the FROM.
            var refs = upd.FromClause.TableReferences.ToList();
            var self = refs.OfType<NamedTableReference>().FirstOrDefault(n =>
                string.Equals(n.Alias?.Value, targetName, StringComparison.OrdinalIgnoreCase) || string.Equals(n.SchemaObject.BaseIdentifier.Value, targetName, StringComparison.OrdinalIgnoreCase));
            if (self != null)
            {
                refs.Remove(self);
                targetName = self.SchemaObject.BaseIdentifier.Value;
                alias = self.Alias?.Value;
            }
            var fc = new FromClause();
            foreach (var r in refs) fc.TableReferences.Add(r);
            if (refs.Count > 0) from = g.From(fc, upd.WhereClause?.SearchCondition, out where);
            else if (upd.WhereClause != null) where = g.Bool(upd.WhereClause.SearchCondition);
        }
        else if (upd.WhereClause != null) where = g.Bool(upd.WhereClause.SearchCondition);
        var sets = new List<string>();
        foreach (AssignmentSetClause a in upd.SetClauses)
        {
            string val = a.NewValue == null ? "NULL" : g.Expr(a.NewValue);
            if (a.Column == null) { sc.Assign(a.Variable.Name, Eval(a.NewValue, sc)); continue; }
            string col = SqlGen.Quote(a.Column.MultiPartIdentifier.Identifiers.Last().Value);
            if (a.AssignmentKind == AssignmentKind.AddEquals) val = $"tsql_add({col}, {val})";
            sets.Add(col + " = " + val);
        }
        string sql = "UPDATE " + SqlGen.Quote(targetName) + (alias != null ? " AS " + SqlGen.Quote(alias) : "") + " SET " + string.Join(", ", sets);
        if (from != null) sql += " FROM " + from;
        if (where != null) sql += " WHERE " + where;
        return sql;
    }

    string DeleteSql(DeleteSpecification del, Scope sc, out Dictionary<string, object> prms)
    {
        var g = new SqlGen(sc);
        prms = g.Params;
        var target = (NamedTableReference)del.Target;
        string name = SqlGen.TableName(target.SchemaObject);
        if (del.FromClause != null)
        {
            string from = g.From(del.FromClause, del.WhereClause?.SearchCondition, out var w);
            return $"DELETE FROM {name} WHERE rowid IN (SELECT {name}.rowid FROM {from}" + (w != null ? " WHERE " + w : "") + ")";
        }
        return "DELETE FROM " + name + (del.WhereClause != null ? " WHERE " + g.Bool(del.WhereClause.SearchCondition) : "");
    }

    void Execute(ExecuteSpecification spec, Scope sc)
    {
        if (spec.ExecutableEntity is ExecutableStringList strings)
        {
            string sql = string.Concat(strings.Strings.Select(x => Values.ToText(Eval(x, sc))));
            RunBatch(sql, new Scope(s));
            return;
        }
        var proc = (ExecutableProcedureReference)spec.ExecutableEntity;
        string name = proc.ProcedureReference.ProcedureReference.Name.BaseIdentifier.Value;
        var args = new List<ProcArg>();
        foreach (var p in proc.Parameters)
        {
            var arg = new ProcArg { Name = p.Variable?.Name, Output = p.IsOutput };
            if (p.ParameterValue is ColumnReferenceExpression c && c.MultiPartIdentifier.Count == 1) arg.Value = c.MultiPartIdentifier.Identifiers[0].Value;
            else arg.Value = Eval(p.ParameterValue, sc);
            arg.OutVar = p.IsOutput ? (p.ParameterValue as VariableReference)?.Name : null;
            args.Add(arg);
        }
        long status = Call(name, args);
        foreach (var a in args) if (a.OutVar != null) sc.Assign(a.OutVar, a.Value);
        if (spec.Variable != null) sc.Assign(spec.Variable.Name, status);
    }

    public sealed class ProcArg
    {
        public string Name, OutVar;
        public bool Output;
        public object Value;
        public ColType Type = ColType.NVarChar;
    }

    // Runs a procedure, system or stored; output values are written back into args.
    public long Call(string name, List<ProcArg> args)
    {
        if (SystemProcs.TryRun(s, this, name, args)) return 0;
        string body = s.Db.Scalar("SELECT body FROM __procs WHERE name = @n", new() { ["@n"] = name }) as string
            ?? throw new TdsException(2812, $"Could not find stored procedure '{name}'.");
        if (!s.Db.ProcCache.TryGetValue(body, out var frag))
        {
            frag = Parse(body).Batches[0].Statements[0];
            s.Db.ProcCache[body] = frag;
        }
        var proc = (ProcedureStatementBody)frag;
        var sc = new Scope(s);
        var bound = new Dictionary<string, ProcArg>(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < proc.Parameters.Count; i++)
        {
            var p = proc.Parameters[i];
            string pname = p.VariableName.Value, type = SqlGen.TypeName(p.DataType);
            var arg = args.FirstOrDefault(a => string.Equals(a.Name, pname, StringComparison.OrdinalIgnoreCase))
                ?? (i < args.Count && args[i].Name == null ? args[i] : null);
            object val;
            if (arg != null) { val = arg.Value; bound[pname] = arg; }
            else if (p.Value != null) val = Eval(p.Value, sc);
            else throw new TdsException(201, $"Procedure or function '{name}' expects parameter '{pname}', which was not supplied.");
            sc.Declare(pname, type, Values.Convert(type, val));
        }
        long status = 0;
        s.Depth++;
        try
        {
            foreach (var st in proc.StatementList.Statements) Exec(st, sc, body);
        }
        catch (ReturnSignal r) { status = r.Value; }
        finally { s.Depth--; }
        foreach (var kv in bound)
            if (kv.Value.Output)
            {
                var v = sc.Lookup(kv.Key);
                kv.Value.Value = v.Value;
                kv.Value.Type = Engine.TypeOf(v.Type, new[] { v.Value });
            }
        return status;
    }
}
