// PelmeLorConfig.aspx saves the settings only after a real connection to the database server.
public class DbConnectionTests
{
    [Fact]
    public async Task ConfigPageSavesOnlyWithWorkingLogin()
    {
        string cfgFile = WebForm.SitePath("sydenix", "PelmeLorCfg", "PelmeLorCfg.aspx");
        // The settings file is deleted first, so the empty content checked later comes from this
        // run.
        File.Delete(cfgFile);
        var fields = new Dictionary<string, string>
        {
            ["txt_fileupload_path"] = Path.GetTempPath(), ["txt_dbsvr_name"] = "127.0.0.1," + Site.DbPort,
            ["txt_db_name"] = "PelmeLorTest", ["txt_db_uid"] = Site.DbUser, ["txt_db_upwd"] = Site.DbPassword + "x",
        };
        var web = new WebForm();
        await web.Get("/sydenix/PelmeLorUpgrade/PelmeLorConfig.aspx");
        await web.Post(fields, "imgbtn_start_proc");
        // The alert carries the database server's login failure message.
        Assert.Contains("Login failed for user", web.Alert());
        Assert.Equal("", File.ReadAllText(cfgFile));

        fields["txt_db_upwd"] = Site.DbPassword;
        await web.Post(fields, "imgbtn_start_proc");
        Assert.Equal("저장되었습니다.", web.Alert());
        Assert.Contains("<dbname value=\"PelmeLorTest\" />", File.ReadAllText(cfgFile));
    }
}
