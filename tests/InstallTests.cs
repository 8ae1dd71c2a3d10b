// Install and upgrade of the database, the admin login and the admin main page.
public class InstallTests
{
    [Fact]
    public async Task SysInstallRunsTheInstallScriptOnAnEmptyDatabase()
    {
        // The full tick count names a new, empty database.
        string db = "PelmeLorInstall" + DateTime.Now.Ticks;
        await Site.Configure(db);
        var web = new WebForm();
        await web.Get("/sydenix/Login.aspx");
        // Login.aspx redirects to the install page while the database is empty.
        Assert.EndsWith("/sydenix/PelmeLorUpgrade/SysInstall.aspx", web.Url.AbsolutePath);
        Assert.Contains("CREATE TABLE NB_MemberData", web.Html);
        await web.Post(null, "imgbtn_start_proc");
        Assert.Equal("DB 생성 작업이 성공 하였습니다.", web.Alert());
        // FollowScript follows the script redirect that comes after the success alert.
        await web.FollowScript();
        Assert.EndsWith("/sydenix/Login.aspx", web.Url.AbsolutePath);
        Assert.Equal("2.7.000", Site.Scalar(db, "SELECT db_ver FROM NB_ApplicationCfg WHERE app_id = 1"));

        await web.Get("/sydenix/PelmeLorUpgrade/SysInstall.aspx");
        // A second install on the same database is refused.
        Assert.Equal("이미 DB가 설치되어 있습니다.", web.Alert());
    }
}

public class UpgradeAndAdminTests
{
    [Fact]
    public async Task SysUpgradeBringsAnOldDatabaseToTheAppVersion()
    {
        string db = "PelmeLorUpgrade" + DateTime.Now.Ticks;
        await Site.Install(db);
        // The stored version is set back and old group and board rows are added, so the upgrade
        // has legacy data to convert.
        Site.Exec(db, "UPDATE NB_ApplicationCfg SET db_ver = '1.5.000' WHERE app_id = 1");
        Site.Exec(db, "INSERT INTO NB_GroupInfo (group_code, group_name) VALUES ('901', 'old group')");
        Site.Exec(db, "INSERT INTO NB_BoardSet (board_no, board_name) VALUES ('901001', 'old board')");
        var web = new WebForm();
        await web.Get("/sydenix/Login.aspx");
        Assert.EndsWith("/sydenix/PelmeLorUpgrade/SysUpgrade.aspx", web.Url.AbsolutePath);
        // Single quotes are rewritten to &#39; so the check matches whichever quoting the page
        // uses.
        Assert.Contains("db_ver = &#39;2.7.000&#39;", web.Html.Replace("'", "&#39;"));
        await web.Post(null, "imgbtn_start_proc");
        Assert.Equal("DB 업그레이드에 성공 하였습니다.", web.Alert());
        Assert.Equal("2.7.000", Site.Scalar(db, "SELECT db_ver FROM NB_ApplicationCfg WHERE app_id = 1"));
        // The upgrade creates ten user level rows for the old group.
        Assert.Equal(10, Site.Scalar(db, "SELECT COUNT(*) FROM NB_GroupUserLevel WHERE group_code = '901'"));
    }

    [Fact]
    public async Task AdminLoginChecksItsFieldsAndRemembersTheId()
    {
        await Site.Ready();
        var web = new WebForm();
        await web.Get("/sydenix/Login.aspx");
        await web.Post(new() { ["txt_mem_id"] = "", ["txt_mem_pwd"] = "" }, "ibtn_login_ok");
        Assert.Contains("아이디 / 비밀번호를 입력해 주세요.", web.Html);
        await web.Post(new() { ["txt_mem_id"] = "admin", ["txt_mem_pwd"] = "wrong" }, "ibtn_login_ok");
        Assert.Contains("아이디 / 비밀번호가 틀리거나, 관리자로 등록된 사용자가 아닙니다.", web.Html);
        await web.Post(new() { ["txt_mem_id"] = "admin", ["txt_mem_pwd"] = "admin1234", ["chk_id_save"] = "on" }, "ibtn_login_ok");
        await web.FollowScript();
        Assert.EndsWith("/sydenix/Body/BoardMng/BoardMng.aspx", web.Url.AbsolutePath);
        await web.Post(null, eventTarget: "btnSignOut");
        await web.FollowScript();
        Assert.Matches("<input[^>]*value=\"admin\"[^>]*txt_mem_id", web.Html);
    }

    [Fact]
    public async Task AdminMainPageShowsStateAndVersions()
    {
        var web = await Site.Admin();
        Assert.Contains("2.7.000", web.Html);
        Assert.Contains("admin(Administrator)", web.Html);
        Assert.Matches("회원 \\(오늘 / 전체\\)</td><td>\\d+ / \\d+", web.Html);
        Assert.Null(web.Alert());

        string name = "그룹" + DateTime.Now.Ticks % 100000;
        // The relative address resolves against the admin page that the session is already on.
        await web.Get("BoardMng.aspx?pgc=GroupPage/GroupMng.ascx");
        await web.Post(new() { ["txt_group_name"] = name }, "ibtn_group_add");
        Assert.Matches("<table id=\"tbl_board_list\"[\\s\\S]*" + name + "[\\s\\S]*</table>", web.Html);
    }
}
