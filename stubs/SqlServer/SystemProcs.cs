/*
 * Answers a few SQL Server system procedures by name from the SQLite database and the server's
 * device list, returning false for any other name, and carries out BACKUP DATABASE as a SQLite
 * file copy.
 */
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;

// The system procedures the project calls, and BACKUP DATABASE to a backup device.
static class SystemProcs
{
    static ResultSet Set(string[] names, ColType[] types, params object[][] rows)
    {
        var rs = new ResultSet();
        for (int i = 0; i < names.Length; i++) rs.Columns.Add(new Column { Name = names[i], Type = types[i] });
        rs.Rows.AddRange(rows);
        return rs;
    }

    static readonly ColType S = ColType.NVarChar, I = ColType.Int;

    public static bool TryRun(Session s, Engine e, string name, List<Engine.ProcArg> args)
    {
        string Arg(int i) => i < args.Count ? Values.ToText(args[i].Value) : null;
        var db = s.Db;
        switch (name.ToLowerInvariant())
        {
            case "sp_executesql":
                {
                    var sc = new Scope(s);
                    foreach (var a in args.Skip(2)) sc.Declare(a.Name, null, a.Value);
                    if (args.Count > 1 && args[1].Value is string decl)
                        foreach (Match m in Regex.Matches(decl, @"(@\w+)\s+([a-zA-Z]+)"))
                            if (!args.Skip(2).Any(a => string.Equals(a.Name, m.Groups[1].Value, StringComparison.OrdinalIgnoreCase)))
                                sc.Declare(m.Groups[1].Value, m.Groups[2].Value, null);
                    e.RunBatch(Arg(0), sc);
                    foreach (var a in args.Skip(2)) if (a.Output) { a.Value = sc.Lookup(a.Name).Value; a.Type = Engine.TypeOf(null, new[] { a.Value }); }
                    return true;
                }
            case "sp_help":
                {
                    string table = Arg(0);
                    var cols = e.Query("SELECT name, type, \"notnull\" FROM pragma_table_info(@t)", new() { ["@t"] = table });
                    if (cols.Rows.Count == 0) throw new TdsException(15009, $"The object '{table}' does not exist in database '{db.Name}'.");
                    // Only these two result sets are returned here, whereas SQL Server's sp_help
                    // on a table also lists identity, index and constraint details.
                    s.Out.Result(Set(new[] { "Name", "Owner", "Type", "Created_datetime" }, new[] { S, S, S, ColType.DateTime },
                        new object[] { table, "dbo", "user table", db.Scalar("SELECT crdate FROM sysobjects WHERE name = @t", new() { ["@t"] = table }) }), true);
                    var rows = cols.Rows.Select(r =>
                    {
                        var m = Regex.Match((string)r[1], @"^(\w+)(?:\((\d+))?");
                        string type = m.Success ? m.Groups[1].Value : "int";
                        int n = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0;
                        int len = type switch
                        {
                            "nvarchar" or "nchar" => n * 2, "varchar" or "char" or "binary" or "varbinary" => n,
                            "integer" or "int" => 4, "smallint" => 2, "tinyint" or "bit" => 1, "text" or "ntext" or "image" => 16, _ => 8,
                        };
                        return new object[] { r[0], type == "integer" ? "int" : type, "no", len, (long)r[2] == 1 ? "no" : "yes" };
                    }).ToArray();
                    s.Out.Result(Set(new[] { "Column_name", "Type", "Computed", "Length", "Nullable" }, new[] { S, S, S, I, S }, rows), true);
                    return true;
                }
            case "sp_spaceused":
                {
                    long kb = new FileInfo(db.Path).Length / 1024;
                    if (args.Count == 0)
                    {
                        // Unallocated space, index_size and unused are fixed at zero and reserved
                        // equals data in this stub, where SQL Server reports real page use.
                        s.Out.Result(Set(new[] { "database_name", "database_size", "unallocated space" }, new[] { S, S, S }, new object[] { db.Name, $"{kb / 1024.0:0.00} MB", "0.00 MB" }), true);
                        s.Out.Result(Set(new[] { "reserved", "data", "index_size", "unused" }, new[] { S, S, S, S }, new object[] { $"{kb} KB", $"{kb} KB", "0 KB", "0 KB" }), true);
                        return true;
                    }
                    string table = Arg(0);
                    long rows = (long)db.Scalar("SELECT COUNT(*) FROM " + SqlGen.Quote(table));
                    var cols = e.Query("SELECT name FROM pragma_table_info(@t)", new() { ["@t"] = table }).Rows.Select(r => $"ifnull(length([{r[0]}]), 0)");
                    long bytes = Convert.ToInt64(db.Scalar($"SELECT ifnull(SUM({string.Join(" + ", cols)}), 0) FROM {SqlGen.Quote(table)}") ?? 0L);
                    long data = bytes / 1024;
                    s.Out.Result(Set(new[] { "name", "rows", "reserved", "data", "index_size", "unused" }, new[] { S, S, S, S, S, S },
                        new object[] { table, rows.ToString(), $"{data} KB", $"{data} KB", "0 KB", "0 KB" }), true);
                    return true;
                }
            case "sp_helpdevice":
                {
                    var devices = s.Server.Devices();
                    s.Out.Result(Set(new[] { "device_name", "physical_name", "description", "status", "cntrltype", "size" }, new[] { S, S, S, I, I, I },
                        devices.Select(d => new object[] { d.Key, d.Value, "disk, backup device", 16, 2, 0 }).ToArray()), true);
                    return true;
                }
            case "sp_addumpdevice":
                s.Server.AddDevice(Arg(1), Arg(2));
                return true;
            case "sp_dropdevice":
                {
                    string path = s.Server.DropDevice(Arg(0)) ?? throw new TdsException(15012, $"The device '{Arg(0)}' does not exist. Use sp_helpdevice to show available devices.");
                    if (string.Equals(Arg(1), "DELFILE", StringComparison.OrdinalIgnoreCase)) File.Delete(Server.LocalPath(path));
                    return true;
                }
        }
        return false;
    }

    public static void Backup(Session s, BackupDatabaseStatement bk, Scope sc)
    {
        foreach (var dev in bk.Devices)
        {
            var logical = dev.LogicalDevice;
            string name = logical?.Identifier?.Value ?? (logical?.ValueExpression != null ? Values.ToText(new Engine(s).Eval(logical.ValueExpression, sc)) : null);
            string target = name != null ? s.Server.Devices().GetValueOrDefault(name) : Values.ToText(new Engine(s).Eval(dev.PhysicalDevice, sc));
            if (target == null) throw new TdsException(3201, "Cannot open backup device. The device does not exist.");
            string path = Server.LocalPath(target);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            // The backup is a SQLite copy made by VACUUM INTO, not a SQL Server backup set.
            s.Db.Run("VACUUM INTO @p", new() { ["@p"] = path + ".tmp" });
            File.Move(path + ".tmp", path, true);
        }
    }
}
