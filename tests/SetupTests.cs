// Setup of a new site: the admin login sends it to PelmeLorConfig.aspx, whose form checks each field.
public class SetupTests
{
    /// <summary>
    /// This is the same settings file Site.Ready checks. Deleting it here makes the next Site.Ready
    /// configure the site again.
    /// </summary>
    static readonly string CfgFile = WebForm.SitePath("sydenix", "PelmeLorCfg", "PelmeLorCfg.aspx");

    [Fact]
    public async Task NewSiteLoginLandsOnConfigPage()
    {
        // Without the settings file, the site treats itself as unconfigured, and the admin login
        // redirects to the config page.
        File.Delete(CfgFile);
        var web = new WebForm();
        await web.Get("/sydenix/Login.aspx");
        // Url is the final address after HttpClient followed the redirects.
        Assert.EndsWith("/sydenix/PelmeLorUpgrade/PelmeLorConfig.aspx", web.Url.AbsolutePath);
        Assert.Contains("txt_dbsvr_name", web.Html);
    }

    [Fact]
    public async Task ConfigPageRefusesEachEmptyFieldAndMissingFolder()
    {
        File.Delete(CfgFile);
        var filled = new Dictionary<string, string>
        {
            ["txt_fileupload_path"] = Path.GetTempPath(), ["txt_dbsvr_name"] = "127.0.0.1,1433",
            ["txt_db_name"] = "PelmeLor", ["txt_db_uid"] = "sa", ["txt_db_upwd"] = "pw",
        };
        // Each case blanks one field, except the last, which gives a folder that doesn't exist.
        // Every case must produce its own alert.
        var cases = new (string Field, string Value, string Alert)[]
        {
            ("txt_fileupload_path", "", "파일 업로드 디렉터리 경로를 입력해 주세요."),
            ("txt_dbsvr_name", "", "데이타베이스 서버를 입력해 주세요."),
            ("txt_db_name", "", "데이타베이스 이름을 입력해 주세요."),
            ("txt_db_uid", "", "데이타베이스 로그인 계정 아이디를 입력해 주세요."),
            ("txt_db_upwd", "", "데이타베이스 로그인 계정 비밀번호를 입력해 주세요."),
            ("txt_fileupload_path", "/no/such/folder", "입력하신 업로드 디렉터리를 찾을 수 없습니다."),
        };
        foreach (var c in cases)
        {
            var web = new WebForm();
            await web.Get("/sydenix/PelmeLorUpgrade/PelmeLorConfig.aspx");
            // Copies the fully filled set and overrides only the field under test, so the other
            // fields stay valid.
            await web.Post(new Dictionary<string, string>(filled) { [c.Field] = c.Value }, "imgbtn_start_proc");
            Assert.Equal(c.Alert, web.Alert());
        }
        // ReadAllText throws if the file is absent. The file must therefore exist again and hold
        // nothing after all refused posts.
        Assert.Equal("", File.ReadAllText(CfgFile));
    }
}
