using Microsoft.SqlServer.TransactSql.ScriptDom;

// CREATE TABLE in SQLite terms: declared types stay the T-SQL names (results report them), strings
// compare without case, an IDENTITY column becomes the table's INTEGER PRIMARY KEY.
static class Ddl
{
    const string Now = "(strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";

    public static void CreateTable(Database db, CreateTableStatement ct, SqlGen g)
    {
        string name = ct.SchemaObjectName.BaseIdentifier.Value;
        if (db.Scalar("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @n COLLATE NOCASE", new() { ["@n"] = name }) is long n && n > 0)
            throw new TdsException(2714, $"There is already an object named '{name}' in the database.");
        var def = ct.Definition;
        bool identity = def.ColumnDefinitions.Any(c => c.IdentityOptions != null);
        var parts = def.ColumnDefinitions.Select(c => Column(c, g, identity)).ToList();
        foreach (var con in def.TableConstraints.OfType<UniqueConstraintDefinition>())
            parts.Add((con.IsPrimaryKey && !identity ? "PRIMARY KEY (" : "UNIQUE (") + string.Join(", ", con.Columns.Select(c => SqlGen.Quote(c.Column.MultiPartIdentifier.Identifiers.Last().Value))) + ")");
        db.Run("CREATE TABLE " + SqlGen.Quote(name) + " (" + string.Join(", ", parts) + ")");
        db.AddObject(name, "U");
    }

    public static string Column(ColumnDefinition c, SqlGen g, bool tableHasIdentity)
    {
        string type = SqlGen.TypeName(c.DataType);
        if (c.IdentityOptions != null) return SqlGen.Quote(c.ColumnIdentifier.Value) + " INTEGER PRIMARY KEY AUTOINCREMENT";
        string sql = SqlGen.Quote(c.ColumnIdentifier.Value) + " " + type;
        if (type.Contains("char") || type.Contains("text")) sql += " COLLATE NOCASE";
        foreach (var con in c.Constraints)
        {
            if (con is NullableConstraintDefinition nc && !nc.Nullable) sql += " NOT NULL";
            if (con is UniqueConstraintDefinition u) sql += u.IsPrimaryKey && !tableHasIdentity ? " PRIMARY KEY" : " UNIQUE";
        }
        if (c.DefaultConstraint != null) sql += " DEFAULT " + Default(c.DefaultConstraint.Expression, g);
        return sql;
    }

    static string Default(ScalarExpression e, SqlGen g)
    {
        while (e is ParenthesisExpression p) e = p.Expression;
        if (e is FunctionCall f && f.FunctionName.Value.Equals("getdate", StringComparison.OrdinalIgnoreCase)) return Now;
        return "(" + g.Expr(e) + ")";
    }
}
