// Install and upgrade of the database, the admin login and the admin main page.
public class InstallTests
{
    [Fact]
    public async Task SysInstallRunsTheInstallScriptOnAnEmptyDatabase()
    {
        string db = "PelmeLorInstall" + DateTime.Now.Ticks;
        await Site.Configure(db);
        var web = new WebForm();
        await web.Get("/sydenix/Login.aspx");
        Assert.EndsWith("/sydenix/PelmeLorUpgrade/SysInstall.aspx", web.Url.AbsolutePath);
        Assert.Contains("CREATE TABLE NB_MemberData", web.Html);
        await web.Post(null, "imgbtn_start_proc");
        Assert.Equal("DB 생성 작업이 성공 하였습니다.", web.Alert());
        await web.FollowScript();
        Assert.EndsWith("/sydenix/Login.aspx", web.Url.AbsolutePath);
        Assert.Equal("2.7.000", Site.Scalar(db, "SELECT db_ver FROM NB_ApplicationCfg WHERE app_id = 1"));

        await web.Get("/sydenix/PelmeLorUpgrade/SysInstall.aspx");
        Assert.Equal("이미 DB가 설치되어 있습니다.", web.Alert());
    }
}
