/*
 * Brings the site into a usable state and gives tests a direct SQL channel. Ready configures the
 * site when the settings file is missing or doesn't name DbName, and installs when the
 * NB_ApplicationCfg table is absent. Admin calls Ready before logging in, so any test that starts
 * from an admin session gets a prepared site. Scalar and Exec open a new connection for every
 * statement.
 */
using System.Data.SqlClient;

// The site as a user sets it up: the setup page, the install page, the admin login; and the database
// stand-in's login, as the start script gives it.
public static class Site
{
    /// <summary>
    /// Each setting falls back to its default only when the environment variable is unset. It must
    /// match the database server the site itself is configured against.
    /// </summary>
    public static readonly string DbPort = Environment.GetEnvironmentVariable("DB_PORT") ?? "1433";
    public static readonly string DbUser = Environment.GetEnvironmentVariable("DB_USER") ?? "sa";
    public static readonly string DbPassword = Environment.GetEnvironmentVariable("DB_PASSWORD") ?? "PelmeLor#1";
    public const string DbName = "PelmeLor";
    public static readonly string UploadPath = Path.Combine(Path.GetTempPath(), "pelmelor-upload");
    public static readonly string CfgFile = WebForm.SitePath("sydenix", "PelmeLorCfg", "PelmeLorCfg.aspx");

    public static async Task Configure(string dbName)
    {
        // The config page refuses a folder that doesn't exist, so the folder is created first.
        Directory.CreateDirectory(UploadPath);
        var web = new WebForm();
        await web.Get("/sydenix/PelmeLorUpgrade/PelmeLorConfig.aspx");
        await web.Post(new()
        {
            ["txt_fileupload_path"] = UploadPath, ["txt_dbsvr_name"] = "127.0.0.1," + DbPort,
            ["txt_db_name"] = dbName, ["txt_db_uid"] = DbUser, ["txt_db_upwd"] = DbPassword,
        }, "imgbtn_start_proc");
        Assert.Equal("저장되었습니다.", web.Alert());
    }

    // A configured site on an installed database (the install script run from SysInstall.aspx).
    public static async Task Ready()
    {
        // The database name is looked for in quotes inside the file. An empty file, like the one
        // SetupTests leaves, fails the check and triggers reconfiguration.
        if (!File.Exists(CfgFile) || !File.ReadAllText(CfgFile).Contains($"\"{DbName}\""))
            await Configure(DbName);
        // COUNT(*) comes back as a boxed int. Any value above zero means the install script
        // already ran on this database.
        if (Scalar(DbName, "SELECT COUNT(*) FROM sysobjects WHERE name = 'NB_ApplicationCfg'") is int n && n > 0)
            return;
        await Install(DbName);
    }

    public static async Task Install(string db)
    {
        // Configure runs first so that the install page works against the given database.
        await Configure(db);
        var web = new WebForm();
        await web.Get("/sydenix/PelmeLorUpgrade/SysInstall.aspx");
        await web.Post(null, "imgbtn_start_proc");
        Assert.Equal("DB 생성 작업이 성공 하였습니다.", web.Alert());
    }

    public static async Task<WebForm> Admin(string id = "admin", string password = "admin1234")
    {
        await Ready();
        var web = new WebForm();
        await web.Get("/sydenix/Login.aspx");
        await web.Post(new() { ["txt_mem_id"] = id, ["txt_mem_pwd"] = password }, "ibtn_login_ok");
        // The login answer redirects by script, not by HTTP, so the script's target has to be
        // fetched to reach the board admin page.
        await web.FollowScript();
        Assert.EndsWith("/Body/BoardMng/BoardMng.aspx", web.Url.AbsolutePath);
        return web;
    }

    public static object Scalar(string db, string sql)
    {
        // The using declaration disposes the connection when the method returns.
        using var conn = new SqlConnection($"server=127.0.0.1,{DbPort};database={db};uid={DbUser};pwd={DbPassword}");
        conn.Open();
        return new SqlCommand(sql, conn).ExecuteScalar();
    }

    /// <summary>
    /// Runs a statement and drops its result.
    /// </summary>
    public static void Exec(string db, string sql) => Scalar(db, sql);
}
