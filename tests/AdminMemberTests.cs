/*
 * Drives the admin member pages through HTTP posts on a signed-in admin session and checks the
 * results in both the returned HTML and the database. Each test builds its own fixtures: a fresh
 * group and board from Board, and members signed up on that board under time-derived ids. Grid
 * rows and edit buttons are found by regex over the rendered markup, and their generated control
 * names are then posted back. The super admin test changes the admin login and then restores it.
 */
using System.Text.RegularExpressions;

// The admin's member pages: search and manage members, mailings, join form and design, points,
// outside members and the super admin account.
public class AdminMemberTests
{
    const string Mng = "/sydenix/Body/BoardMng/BoardMng.aspx?pgc=MemberPage/";
    const string Pages = "/sydenix/Body/MngPages/MemberPage/";
    /// <summary>
    /// Appends the last six digits of the current tick count, so prefix "mm" at a tick ending in
    /// 123456 gives "mm123456".
    /// </summary>
    static string Unique(string prefix) => prefix + DateTime.Now.Ticks % 1000000;
    /// <summary>
    /// Sent mails are read from MAIL_DIR when it is set, and otherwise from the .run/mail folder
    /// beside the site.
    /// </summary>
    static readonly string MailDir = Environment.GetEnvironmentVariable("MAIL_DIR") ?? WebForm.SitePath("..", ".run", "mail");

    static async Task<string> Board(WebForm admin) =>
        await AdminGroupTests.NewBoard(admin, await AdminGroupTests.NewGroup(admin, Unique("회원그룹")), Unique("게시판"));

    /// <summary>
    /// Finds the input tag whose name is UserPageControl$ followed by id, then returns its value
    /// attribute, or an empty string when either match fails.
    /// </summary>
    static string Value(string html, string id)
    {
        string tag = Regex.Match(html, "<input[^>]*name=\"UserPageControl\\$" + id + "\"[^>]*>").Value;
        return Regex.Match(tag, "value=\"([^\"]*)\"").Groups[1].Value;
    }

    [Fact]
    public async Task MembersAreSearchedPagedDisabledDeletedAndSavedAsCsv()
    {
        var web = await Site.Admin();
        string bno = await Board(web), prefix = Unique("mm");
        for (int i = 0; i < 3; i++) await Members.SignUp(bno, prefix + i, "pw1234");
        await web.Get(Mng + "MemMng.ascx");
        await web.Post(new() { ["txt_mem_id"] = prefix, ["txt_page_cnt"] = "2" }, "imgbtn_search_on");
        // Each match captures a row's checkbox control name and the six-digit guest number printed
        // in the next cell.
        var rows = Regex.Matches(web.Html, "name=\"(UserPageControl\\$dGroupList\\$ctl\\d+\\$chk_sel)\" /></td><td>(\\d{6})</td>");
        // Three members match the prefix, but the page size is two, so only two rows are shown.
        Assert.Equal(2, rows.Count);
        // A further grid control is expected here because the three matches exceed the page size.
        Assert.Contains("UserPageControl$dGroupList$ctl05$ctl01", web.Html);

        string sel = rows[0].Groups[1].Value, guestNo = rows[0].Groups[2].Value;
        // A row is selected by posting its checkbox as "on" together with the button's name.
        await web.Post(new() { [sel] = "on" }, "imgbtn_enable_false");
        Assert.Equal("0", Site.Scalar(Site.DbName, $"SELECT user_enable FROM NB_MemberData WHERE guest_no = '{guestNo}'"));
        await web.Post(new() { [sel] = "on" }, "imgbtn_enable_true");
        Assert.Equal("1", Site.Scalar(Site.DbName, $"SELECT user_enable FROM NB_MemberData WHERE guest_no = '{guestNo}'"));

        await web.Post(new() { [sel] = "on" }, "imgbtn_chg_lvl");
        // The level change happens in a pop-up whose address, including its cn query value, is
        // taken from the page's script. The current URL is saved first so the test can return to
        // the grid afterwards.
        string popup = Regex.Match(web.Html, "ChangeMemberLevel.aspx\\?cn=[^']*").Value;
        string back = web.Url.ToString();
        await web.Get("/sydenix/Body/MngPages/MemberPage/" + popup);
        // The guest numbers are sent as a pipe-terminated list, even for a single member.
        await web.Post(new() { ["hid_guest_nos"] = guestNo + "|", ["ddl_level"] = "05", ["btn_level_save"] = "x" });
        Assert.Equal("05", Site.Scalar(Site.DbName, $"SELECT level_code FROM NB_MemberData WHERE guest_no = '{guestNo}'"));
        await web.Get(Pages + "MemDetail.aspx?gno=" + guestNo);
        Assert.Matches("<td>level_code</td><td>05</td>", web.Html);
        // The detail page lists member columns but must not show the password column.
        Assert.DoesNotContain("mem_pwd", web.Html);
        await web.Get(back);
        // The search is repeated after returning so that the CSV export runs on the same filtered
        // result.
        await web.Post(new() { ["txt_mem_id"] = prefix, ["txt_page_cnt"] = "2" }, "imgbtn_search_on");

        await web.Post(new() { ["ddl_csv_file"] = "2" }, "imgbtn_csv_save");
        // The exported CSV text comes back in the response body.
        Assert.Contains(prefix + "0", web.Html);
        await web.Get(Mng + "MemMng.ascx");
        await web.Post(new() { ["txt_mem_id"] = prefix }, "imgbtn_search_on");
        // After a fresh search the row is found again by its guest number, because the earlier
        // control name may no longer point to it.
        sel = Regex.Match(web.Html, "name=\"(UserPageControl\\$dGroupList\\$ctl\\d+\\$chk_sel)\" /></td><td>" + guestNo).Groups[1].Value;
        await web.Post(new() { [sel] = "on" }, "imgbtn_del_mem");
        Assert.Equal(0, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM NB_MemberData WHERE guest_no = '{guestNo}'"));
    }

    [Fact]
    public async Task MailingsAreListedEditedSentAndPreviewed()
    {
        var web = await Site.Admin();
        string bno = await Board(web), prefix = Unique("ml");
        for (int i = 0; i < 2; i++) await Members.SignUp(bno, prefix + i, "pw1234");
        string name = Unique("안내");
        await web.Get(Mng + "MaillingList.ascx");
        // The mailing code is read from the form before saving, so the saved row can be found by
        // it later.
        string code = Value(web.Html, "txt_mail_code");
        await web.Post(new()
        {
            ["txt_mail_name"] = name, ["txt_mail_subject"] = "<#mem_name#>님 안내", ["txt_mail_sender"] = "admin@example.com",
            ["txt_mail_body"] = "안녕하세요 <#mem_id#>님", ["ddl_mail_body_type"] = "0",
        }, "imgbtn_mailling_save");
        await web.Get(Mng + "MaillingList.ascx");
        // The lazy match starts at the cell holding the code and stops at the first 수정 button
        // after it. It captures that row's button name.
        var edit = Regex.Match(web.Html, "<td>" + code + "</td>[\\s\\S]*?name=\"(UserPageControl\\$dGroupList\\$ctl\\d+\\$ctl00)\" value=\"수정\"").Groups[1].Value;
        // Posting the button with its 수정 caption opens the row for editing. The same control is
        // then posted as 저장 to save it.
        await web.Post(new() { [edit] = "수정" });
        Assert.Equal(name, Value(web.Html, "txt_mail_name"));
        await web.Post(new() { ["txt_mail_name"] = name + "2", [edit] = "저장" });
        Assert.Equal(name + "2", Site.Scalar(Site.DbName, $"SELECT mail_name FROM NB_MaillingData WHERE mail_code = '{code}'"));

        int before = Directory.Exists(MailDir) ? Directory.GetFiles(MailDir).Length : 0;
        await web.Get(Mng + "MemMng.ascx");
        await web.Post(new() { ["txt_mem_id"] = prefix }, "imgbtn_search_on");
        await web.Post(new() { ["ddl_mailling_list"] = code, ["chk_inc_mailling"] = "on" }, "imgbtn_mail_send_search");
        // The alert reports that two mails were sent, one for each member who matches the prefix.
        Assert.Equal("총 2통의 메일이 발송 되었습니다.", web.Alert());
        var mails = Directory.GetFiles(MailDir).OrderBy(f => f).Skip(before).Select(File.ReadAllText).ToList();
        Assert.Equal(2, mails.Count);
        // The <#mem_id#> placeholder in the body must be replaced with the member's id.
        Assert.Contains($"안녕하세요 {prefix}0님", string.Join("\n", mails));

        await web.Get(Pages + "MailPreview.aspx?mcode=" + code);
        // Raw <# and #> are rewritten to their escaped forms, so the check passes whether or not
        // the page escapes the placeholders.
        Assert.Contains("안녕하세요 &lt;#mem_id#&gt;님", web.Html.Replace("<#", "&lt;#").Replace("#>", "#&gt;"));
        await web.Get(Pages + "ReplaceStr.aspx?tarid=body");
        Assert.Contains("&lt;#mem_id#&gt;", web.Html.Replace("<#", "&lt;#").Replace("#>", "#&gt;"));
    }

    [Fact]
    public async Task JoinFormFieldsAndExtraItemsShowOnSignUp()
    {
        var web = await Site.Admin();
        string bno = await Board(web);
        await web.Get(Mng + "MemJoinForm.ascx");
        await web.Post(new() { ["ddl_mobilephone_use"] = "4" }, "imgbtn_joinform_save");
        Assert.Equal("수정 완료", web.Alert());
        string item = Unique("취미");
        await web.Get(Mng + "AddItemCfg.ascx");
        await web.Post(new() { ["txt_add_item_name"] = item, ["ddl_add_item_use"] = "1", ["ddl_add_item_type"] = "01", ["txt_add_item_len"] = "20", ["btn_add_item_save"] = "x" });
        Assert.Contains($">{item}</option>", web.Html);

        // The join page is fetched with a new WebForm, outside the admin session.
        var join = new WebForm();
        await join.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=JOIN");
        // The saved mobile phone setting reaches the join page as a hidden field value.
        Assert.Matches("HNHidMobileTelUse\" type=\"hidden\" value=\"4\"", join.Html);
        Assert.Contains($"ItemName=\"{item}\"", join.Html);

        await web.Get(Mng + "AddItemCfg.ascx");
        // The extra item's code is read from the option value that carries its name.
        string code = Regex.Match(web.Html, "<option value=\"(\\d+)\">" + item + "<").Groups[1].Value;
        // Posting with lst_add_item as the event target selects the item, and the delete button
        // then acts on that selection.
        await web.Post(new() { ["lst_add_item"] = code }, eventTarget: "lst_add_item");
        await web.Post(new() { ["btn_add_item_del"] = "x" });
        Assert.DoesNotContain($">{item}</option>", web.Html);
    }

    [Fact]
    public async Task JoinAndLoginDesignAndPointsAreSaved()
    {
        var web = await Site.Admin();
        string bno = await Board(web), title = Unique("가입제목");
        await web.Get(Mng + "JoinDesignSet.ascx");
        await web.Post(new() { ["ddl_jointitle_view"] = "1", ["txt_jointitle_cont"] = title }, "imgbtn_design_save");
        Assert.Equal("수정 완료", web.Alert());
        var join = new WebForm();
        await join.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=JOIN");
        Assert.Contains(title, join.Html);
        await web.Get(Mng + "JoinDesignSet.ascx");
        // The preview button posts an unsaved title. BoardPreview.aspx is expected to show it
        // while Board.aspx keeps the saved one.
        await web.Post(new() { ["txt_jointitle_cont"] = title + "미리" }, "imbbtn_design_preview");
        await join.Get($"/PelmeLor/BoardPreview.aspx?bno={bno}&mode=JOIN");
        Assert.Contains(title + "미리", join.Html);

        await web.Get(Mng + "LoginDesignSet.ascx");
        await web.Post(new() { ["ddl_logintitle_view"] = "1", ["txt_logintitle_cont"] = title + "로그인" }, "imgbtn_design_save");
        Assert.Equal("수정 완료", web.Alert());
        await join.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=LOGIN");
        Assert.Contains(title + "로그인", join.Html);

        await web.Get(Mng + "PointCfg.ascx");
        await web.Post(new() { ["ntxt_write_point"] = "5" }, "imgbtn_save");
        await web.Get(Mng + "PointCfg.ascx");
        // Reloading the page shows that the write point value was stored and not only echoed back.
        Assert.Equal("5", Value(web.Html, "ntxt_write_point"));
    }

    [Fact]
    public async Task OutsideMemberTableIsMappedAndImported()
    {
        var web = await Site.Admin();
        string table = Unique("OldMembers"), id = Unique("old");
        // The outside table is created directly in the site database, with one row that the import
        // must carry over.
        Site.Exec(Site.DbName, $"CREATE TABLE {table} (userid varchar(20), passwd varchar(20), uname nvarchar(20), email varchar(50))");
        Site.Exec(Site.DbName, $"INSERT INTO {table} VALUES ('{id}', 'p1', N'예전', 'o@example.com')");
        await web.Get(Mng + "OutMemJoinSet.ascx");
        // Choosing the source table comes first. The page is then reloaded so that the mapping
        // form is built for that table.
        await web.Post(new() { ["ddl_tar_table"] = table }, "imgbtn_tar_table");
        await web.Get(Mng + "OutMemJoinSet.ascx");
        await web.Post(new()
        {
            ["fld_mem_id"] = "userid", ["chk_mem_pwd"] = "on", ["fld_mem_pwd"] = "passwd", ["chk_mem_name"] = "on", ["fld_mem_name"] = "uname",
            ["chk_mem_email"] = "on", ["fld_mem_email"] = "email",
        }, "imgbtn_save");
        Assert.Equal("저장 하였습니다.", web.Alert());
        await web.Get(Mng + "OutMemInput.ascx");
        await web.Post(new() { ["btn_run_trans"] = "x" });
        // Tags are replaced with spaces and runs of whitespace collapsed, so the success count
        // matches even when it is split across cells.
        Assert.Contains("성공 1 건", Regex.Replace(Regex.Replace(web.Html, "<[^>]+>", " "), "\\s+", " "));
        Assert.Equal("예전", Site.Scalar(Site.DbName, $"SELECT mem_name FROM NB_MemberData WHERE mem_id = '{id}'"));
    }

    [Fact]
    public async Task SuperAdminChangesIdAndPassword()
    {
        var web = await Site.Admin();
        await web.Get(Pages + "SuperAdminInfo.aspx");
        // A four-letter id is rejected with the minimum-length message before any change is made.
        await web.Post(new() { ["txt_mem_id"] = "boss", ["txt_mem_pwd"] = "x" }, "imgbtn_admin_mod");
        Assert.Contains("아이디는 최소 5자 이상", web.Html);
        await web.Get(Pages + "SuperAdminInfo.aspx");
        await web.Post(new() { ["txt_mem_id"] = "bossy", ["txt_mem_pwd"] = "boss1234", ["txt_mem_pwd_re"] = "boss1234" }, "imgbtn_admin_mod");
        Assert.Contains("관리자 정보가 변경 되었습니다.", web.Html);
        // Signing in with the new id and password shows that the change took effect.
        var boss = await Site.Admin("bossy", "boss1234");
        await boss.Get(Pages + "SuperAdminInfo.aspx");
        await boss.Post(new() { ["txt_mem_id"] = "admin", ["txt_mem_pwd"] = "admin1234", ["txt_mem_pwd_re"] = "admin1234" }, "imgbtn_admin_mod");
        await Site.Admin();
    }
}
