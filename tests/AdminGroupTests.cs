/*
 * Drives the admin pages through WebForm sessions, then checks each effect in the returned HTML,
 * in the database through Site.Scalar and Site.Exec, and in the upload folders. NewGroup and
 * NewBoard are public so the other test classes can build a fresh group and board the same way.
 * They post the admin forms and read the new number from the list links: a group gets three
 * digits, and a board gets six. Every test starts from the logged-in session that Site.Admin
 * returns, and it makes its own groups and boards so tests share no rows.
 */
using System.Text.RegularExpressions;

// The admin's group, board, level and authority pages (SydeNix, loaded in BoardMng.aspx).
public class AdminGroupTests
{
    const string Mng = "/sydenix/Body/BoardMng/BoardMng.aspx";
    /// <summary>
    /// Appends the clock ticks modulo 1000000, so the suffix has at most six digits; ticks ending
    /// in 123456 turn "그룹" into "그룹123456".
    /// </summary>
    static string Unique(string prefix) => prefix + DateTime.Now.Ticks % 1000000;

    /// <summary>
    /// Posts the name with the add button, then finds the link whose text is exactly that name and
    /// returns its gno digits. The name goes into the pattern unescaped, and the result is an empty
    /// string when no link matches.
    /// </summary>
    public static async Task<string> NewGroup(WebForm web, string name)
    {
        await web.Get(Mng + "?pgc=GroupPage/GroupMng.ascx");
        await web.Post(new() { ["txt_group_name"] = name }, "ibtn_group_add");
        return Regex.Match(web.Html, "gno=(\\d{3})\">" + name + "<").Groups[1].Value;
    }

    /// <summary>
    /// Creates a board in the group given, then reads the six-digit bno from the list link that
    /// carries the board's name. The pattern requires "&amp;bnm=" to follow the number.
    /// </summary>
    public static async Task<string> NewBoard(WebForm web, string gno, string name)
    {
        await web.Get($"{Mng}?pgc=GroupPage/BoardCreate.ascx&gno={gno}");
        await web.Post(new() { ["txt_board_name"] = name }, "imgbtn_create");
        return Regex.Match(web.Html, "bno=(\\d{6})&bnm=[^\"]*\">" + name + "<").Groups[1].Value;
    }

    /// <summary>
    /// Finds the input named UserPageControl$ plus the id, then takes its value attribute. Both `is
    /// var` patterns always match and only bind names. If the tag or its value attribute is
    /// missing, the second match fails and the result is null.
    /// </summary>
    static string Value(string html, string id) =>
        Regex.Match(html, "<input[^>]*name=\"UserPageControl\\$" + id + "\"[^>]*>").Value is var tag && Regex.Match(tag, "value=\"([^\"]*)\"") is var m && m.Success ? m.Groups[1].Value : null;

    /// <summary>
    /// Covers the group grid: a blank name is refused with an alert, then a group is added, renamed
    /// through the grid's edit command and deleted through its delete link.
    /// </summary>
    [Fact]
    public async Task GroupsAreAddedRenamedAndDeleted()
    {
        var web = await Site.Admin();
        await web.Get(Mng + "?pgc=GroupPage/GroupMng.ascx");
        await web.Post(new() { ["txt_group_name"] = " " }, "ibtn_group_add");
        Assert.Equal("그룹 이름이 없습니다.", web.Alert());

        string name = Unique("그룹"), gno = await NewGroup(web, name);
        Assert.Matches("^\\d{3}$", gno);
        // The lazy match runs from the cell holding the group's number to the nearest following
        // ctl00 command. That gives the grid row's control id, and later posts use it as their
        // event target.
        var rows = Regex.Matches(web.Html, "<td>" + gno + "</td>[\\s\\S]*?dGroupList\\$(ctl\\d+)\\$ctl00");
        string ctl = rows[0].Groups[1].Value;
        // The first post to the row's command puts the row into edit mode. The second post to the
        // same target carries the edited text, and that one saves it.
        await web.Post(null, eventTarget: $"UserPageControl$dGroupList${ctl}$ctl00");
        await web.Post(new() { [$"UserPageControl$dGroupList${ctl}$txt_group_name_edit"] = name + "수정" }, eventTarget: $"UserPageControl$dGroupList${ctl}$ctl00");
        await web.Get(Mng);
        Assert.Contains($"gno={gno}\">{name}수정</a>", web.Html);

        // Loads the group page again, so that the delete post goes back from a page showing the
        // grid's current rows.
        await web.Get(Mng + "?pgc=GroupPage/GroupMng.ascx");
        await web.Post(null, eventTarget: $"UserPageControl$dGroupList${ctl}$lnk_group_del");
        await web.Get(Mng);
        Assert.DoesNotContain($"gno={gno}\"", web.Html);
    }

    /// <summary>
    /// The first board in a group is numbered as the group number plus "001". Creating it must also
    /// add a user table and a procedure named after the board (sysobjects type U and P), and an
    /// upload folder. Its public list page must render the search box.
    /// </summary>
    [Fact]
    public async Task BoardCreatedInAGroupHasItsTablesFolderAndList()
    {
        var web = await Site.Admin();
        string gno = await NewGroup(web, Unique("그룹")), name = Unique("게시판");
        string bno = await NewBoard(web, gno, name);
        Assert.Equal(gno + "001", bno);
        Assert.Equal(1, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM sysobjects WHERE name = 'NB_BoardData_{bno}' AND type = 'U'"));
        Assert.Equal(1, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM sysobjects WHERE name = 'nbsp_sel_boardlist_{bno}' AND type = 'P'"));
        Assert.True(Directory.Exists(Path.Combine(Site.UploadPath, "NB_BoardData_" + bno)));
        var board = new WebForm();
        await board.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=LIST");
        Assert.Contains("NB_SrchText", board.Html);
    }

    /// <summary>
    /// Turns on five feature checkboxes, each posted as "on", and sets the list row count to 17,
    /// then reloads the page to see that both were kept. The same board then gets categories, which
    /// are renamed, moved and deleted, and finally the board moves to another group.
    /// </summary>
    [Fact]
    public async Task BoardSettingsCategoriesAndMoveToAnotherGroup()
    {
        var web = await Site.Admin();
        string gno = await NewGroup(web, Unique("그룹")), name = Unique("게시판");
        string bno = await NewBoard(web, gno, name), q = $"&bno={bno}&bnm={Uri.EscapeDataString(name)}";

        await web.Get(Mng + "?pgc=BoardPage/BoardBasicSet.ascx" + q);
        string[] features = { "memo_use", "rssbtn_use", "category_use", "write_alert", "async_update_use" };
        var fields = features.ToDictionary(f => "chk_" + f, f => "on");
        fields["ntxt_listrow_cnt"] = "17";
        await web.Post(fields, "imgbtn_basicset_save");
        Assert.Equal("수정 완료", web.Alert());
        await web.Get(Mng + "?pgc=BoardPage/BoardBasicSet.ascx" + q);
        Assert.Equal("17", Value(web.Html, "ntxt_listrow_cnt"));
        Assert.All(features, f => Assert.Matches($"name=\"UserPageControl\\$chk_{f}\" checked", web.Html));

        // Categories get codes 01 and 02 in the order they are added. In this grid the first data
        // row's controls are named ctl01 and the second row's ctl02.
        string cat = Mng + "?pgc=BoardPage/BoardCategorySet.ascx" + q;
        await web.Get(cat);
        await web.Post(new() { ["txt_cat_name"] = "공지" }, "imgbtn_cat_add");
        await web.Get(cat);
        await web.Post(new() { ["txt_cat_name"] = "잡담" }, "imgbtn_cat_add");
        await web.Get(cat);
        Assert.Matches("<td>01</td><td>\\s*공지[\\s\\S]*<td>02</td><td>\\s*잡담", web.Html);
        await web.Post(null, eventTarget: "UserPageControl$dGroupList$ctl01$ctl00");
        await web.Post(new() { ["UserPageControl$dGroupList$ctl01$txt_cat_name_edit"] = "공지사항" }, eventTarget: "UserPageControl$dGroupList$ctl01$ctl00");
        await web.Get(cat);
        Assert.Matches("<td>01</td><td>\\s*공지사항", web.Html);
        // The board admin sees the memo and RSS links because memo_use and rssbtn_use were
        // switched on above. The write page lists the renamed category.
        var boardAdmin = await Members.Login(bno, "admin", "admin1234");
        await boardAdmin.Get($"/PelmeLor/Board.aspx?bno={bno}");
        Assert.Contains(">쪽지함</a>", boardAdmin.Html);
        Assert.Contains(">RSS</a>", boardAdmin.Html);
        await boardAdmin.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=WRITE");
        Assert.Contains(">공지사항</option>", boardAdmin.Html);
        // Inserts a post directly with category 01. The move post then goes back from the category
        // page, which is still loaded, and must change the post's cat_code to 02.
        Site.Exec(Site.DbName, $"INSERT INTO NB_BoardData_{bno} (idx_no, ref_no, writer, subject, content, cat_code) VALUES (1, 1, 'w', 's', 'c', '01')");
        await web.Post(new() { ["ddl_src_cat"] = "01", ["ddl_tar_cat"] = "02" }, "imgbtn_cat_move");
        Assert.Equal("02", Site.Scalar(Site.DbName, $"SELECT cat_code FROM NB_BoardData_{bno} WHERE idx_no = 1"));
        await web.Get(cat);
        await web.Post(null, eventTarget: "UserPageControl$dGroupList$ctl02$lnk_cat_del");
        await web.Get(cat);
        Assert.DoesNotContain("잡담", web.Html);

        // After the move the board is renumbered under the target group as its first board, "001".
        // The old number disappears from the menu, and the upload folder exists under the new
        // number.
        string other = await NewGroup(web, Unique("그룹"));
        await web.Get(Mng + "?pgc=BoardPage/BoardSet.ascx" + q);
        await web.Post(new() { ["ddlGroupList"] = other }, "imgBtnBoardTrans");
        Assert.Equal("이동 완료", web.Alert());
        await web.Get(Mng);
        Assert.Contains($"bno={other}001&", web.Html);
        Assert.DoesNotContain($"bno={bno}&", web.Html);
        Assert.True(Directory.Exists(Path.Combine(Site.UploadPath, $"NB_BoardData_{other}001")));
    }

    /// <summary>
    /// Each tuple names a settings page, one input on it, a value and the save button. Every page
    /// must answer the save with the same alert and show the value again when reloaded.
    /// </summary>
    [Fact]
    public async Task GroupBoardConfigAndPointsAreSavedAndAppConfigToo()
    {
        var web = await Site.Admin();
        string gno = await NewGroup(web, Unique("그룹"));
        foreach (var (page, field, value, button) in new[]
        {
            ($"GroupPage/GroupBoardCfg.ascx&gno={gno}", "ntxt_listrow_cnt", "15", "imgbtn_basicset_save"),
            ($"GroupPage/GroupPointCfg.ascx&gno={gno}", "ntxt_write_point", "7", "imgbtn_save"),
            ("AppCfg/BoardSetEdit.ascx", "txt_smtp_server", "127.0.0.1", "imgbtn_design_save"),
        })
        {
            await web.Get(Mng + "?pgc=" + page);
            await web.Post(new() { [field] = value }, button);
            Assert.Equal("수정 완료", web.Alert());
            await web.Get(Mng + "?pgc=" + page);
            Assert.Equal(value, Value(web.Html, field));
        }
    }

    /// <summary>
    /// Levels joins the text of every option on the current page. The assertions therefore look
    /// only at its end, where a new level is appended after "Level 10".
    /// </summary>
    [Fact]
    public async Task GroupLevelsAreAddedRenamedMovedAndDeleted()
    {
        var web = await Site.Admin();
        string gno = await NewGroup(web, Unique("그룹"));
        string page = $"/sydenix/Body/MngPages/GroupPage/GroupLevelMng_Detail.aspx?gc={gno}";
        string Levels() => string.Join(",", Regex.Matches(web.Html, "<option[^>]*>([^<]*)</option>").Select(m => m.Groups[1].Value));
        await web.Get(page);
        await web.Post(new() { ["txt_level_name"] = "VIP", ["btn_level_save"] = "x" });
        Assert.Equal("저장 되었습니다.", web.Alert());
        Assert.EndsWith("Level 10,VIP", Levels());
        string code = Regex.Match(web.Html, "<option value=\"(\\d+)\">VIP<").Groups[1].Value;
        // Selecting the level posts back through the list itself, and this loads the level into
        // the form. A save after that renames the level rather than adding another.
        await web.Post(new() { ["lst_parent_level"] = code }, eventTarget: "lst_parent_level");
        await web.Post(new() { ["txt_level_name"] = "VVIP", ["btn_level_save"] = "x" });
        Assert.EndsWith("Level 10,VVIP", Levels());
        await web.Post(new() { ["lst_parent_level"] = code }, eventTarget: "lst_parent_level");
        await web.Post(new() { ["btn_move_top"] = "x" });
        Assert.EndsWith("VVIP,Level 10", Levels());
        await web.Post(new() { ["lst_parent_level"] = code }, eventTarget: "lst_parent_level");
        await web.Post(new() { ["btn_parent_level_del"] = "x" });
        Assert.Equal("삭제 되었습니다.", web.Alert());
        Assert.DoesNotContain("VVIP", Levels());
    }

    /// <summary>
    /// A member is made admin of two groups and given an authority group built from codes 002 and
    /// 009. A second member is added and marked as the group's own administrator. Logged in on the
    /// admin login page, the first member sees only their two groups, can create boards only in
    /// their own group, and cannot delete admins. The site admin can then remove that member from
    /// the group.
    /// </summary>
    [Fact]
    public async Task GroupAdminSeesOnlyTheirGroupAndActsOnlyThere()
    {
        var web = await Site.Admin();
        string gno = await NewGroup(web, Unique("관리그룹")), other = await NewGroup(web, Unique("남의그룹")), second = await NewGroup(web, Unique("둘째그룹"));
        string bno = await NewBoard(web, gno, Unique("게시판"));
        string id = Unique("adm");
        await Members.SignUp(bno, id, "pw1234");
        string pages = "/sydenix/Body/MngPages/GroupPage/";

        await web.Get(pages + $"GroupAdmin_ADD.aspx?gc={gno}");
        await web.Post(new() { ["txt_mem_search"] = id, ["btn_mem_search"] = "x" });
        // Reads the six-digit guest number from the search result option that starts with the
        // member id.
        string guestNo = Regex.Match(web.Html, "<option value=\"(\\d{6})\">" + id).Groups[1].Value;
        await web.Post(new() { ["lst_mem_list"] = guestNo, ["btn_admin_add"] = "x" });
        Assert.Equal("저장 되었습니다.", web.Alert());
        await web.Get(pages + $"GroupAdmin_ADD.aspx?gc={second}");
        await web.Post(new() { ["txt_mem_search"] = id, ["btn_mem_search"] = "x" });
        await web.Post(new() { ["lst_mem_list"] = guestNo, ["btn_admin_add"] = "x" });

        await web.Get(pages + $"GroupAuthSet.aspx?gc={gno}");
        // WebForm.Many sends both codes under one field, which selects two items in the list box.
        await web.Post(new() { ["lst_enable_auth_code"] = WebForm.Many("002", "009"), ["btn_in_auth"] = "x" });
        await web.Get(pages + $"AuthGroupInfo.aspx?gc={gno}");
        await web.Post(new() { ["txt_auth_group_name"] = "게시판관리", ["btn_auth_group_save"] = "x" });
        string ag = Regex.Match(web.Html, "<option value=\"(\\d+)\">게시판관리<").Groups[1].Value;
        await web.Post(new() { ["lst_auth_group"] = ag }, eventTarget: "lst_auth_group");
        await web.Post(new() { ["lst_enable_auth_code"] = WebForm.Many("002", "009"), ["btn_auth_code_add"] = "x" });
        Assert.Matches("lst_sel_auth_code[\\s\\S]*value=\"002\"[\\s\\S]*value=\"009\"", web.Html);
        await web.Get(pages + $"GroupAdmin_MOD.aspx?gc={gno}&gno={guestNo}");
        await web.Post(new() { ["ddl_allow_authgroup"] = ag, ["btn_save"] = "x" });
        Assert.Equal("저장 하였습니다.", web.Alert());

        // Another member is the group's own administrator; the admin above is not.
        string boss = Unique("boss");
        await Members.SignUp(bno, boss, "pw1234");
        await web.Get(pages + $"GroupAdmin_ADD.aspx?gc={gno}");
        await web.Post(new() { ["txt_mem_search"] = boss, ["btn_mem_search"] = "x" });
        string bossNo = Regex.Match(web.Html, "<option value=\"(\\d{6})\">" + boss).Groups[1].Value;
        await web.Post(new() { ["lst_mem_list"] = bossNo, ["btn_admin_add"] = "x" });
        await web.Get(pages + $"GroupAdmin_MOD.aspx?gc={gno}&gno={bossNo}");
        await web.Post(new() { ["chk_group_admin"] = "on", ["btn_save"] = "x" });

        var admin = new WebForm();
        await admin.Get("/sydenix/Login.aspx");
        await admin.Post(new() { ["txt_mem_id"] = id, ["txt_mem_pwd"] = "pw1234" }, "ibtn_login_ok");
        // Login answers with a script redirect, and FollowScript loads its target before the menu
        // is checked.
        await admin.FollowScript();
        Assert.Contains($"gno={gno}\"", admin.Html);
        Assert.Contains($"gno={second}\"", admin.Html);
        Assert.DoesNotContain($"gno={other}\"", admin.Html);
        await admin.Get($"{Mng}?pgc=GroupPage/BoardCreate.ascx&gno={gno}");
        Assert.Contains("imgbtn_create", admin.Html);
        await admin.Get($"{Mng}?pgc=GroupPage/BoardCreate.ascx&gno={other}");
        Assert.DoesNotContain("imgbtn_create", admin.Html);
        await admin.Get($"{Mng}?pgc=GroupPage/GroupAdminInfo.ascx&gno={gno}");
        Assert.Contains(boss + "(", admin.Html);
        // The delete button is rendered disabled for this member, who is not the group's own
        // administrator.
        Assert.Matches("name=\"UserPageControl\\$btn_del_admin\"[^>]*disabled", admin.Html);

        await web.Get($"{Mng}?pgc=GroupPage/GroupAdminInfo.ascx&gno={gno}");
        await web.Post(new() { ["btn_del_admin"] = "x" });
        Assert.Equal("삭제할 관리자를 선택해 주세요.", web.Alert());
        // The radio group is named ga_ plus the group number, and its value adds the guest number.
        // Choosing that value picks this one admin to delete.
        await web.Post(new() { [$"UserPageControl$ga_{gno}"] = $"ga_{gno}_{guestNo}", ["btn_del_admin"] = "x" });
        await web.Get($"{Mng}?pgc=GroupPage/GroupAdminInfo.ascx&gno={gno}");
        Assert.DoesNotContain(id + "(", web.Html);
    }

    /// <summary>
    /// Inserts one post whose display end date has passed and one with no end date. A visitor
    /// without a session is refused and both posts remain; the admin's removal leaves exactly one.
    /// Board removal must then drop every database object whose name ends with the board number,
    /// along with its upload folder.
    /// </summary>
    [Fact]
    public async Task BoardRemovalAndExpiredPostRemoval()
    {
        var web = await Site.Admin();
        string bno = await NewBoard(web, await NewGroup(web, Unique("그룹")), Unique("게시판"));
        Site.Exec(Site.DbName, $"INSERT INTO NB_BoardData_{bno} (idx_no, ref_no, writer, subject, content, disp_end_date) VALUES (1, 1, 'w', 'old', 'c', '2000-01-01 00:00')");
        Site.Exec(Site.DbName, $"INSERT INTO NB_BoardData_{bno} (idx_no, ref_no, writer, subject, content) VALUES (2, 2, 'w', 'keep', 'c')");
        var visitor = new WebForm();
        await visitor.Get($"/sydenix/Body/MngPages/CommonPage/EndDataRemove.aspx?bno={bno}");
        await visitor.Post(null, "imgbtn_remove_start");
        Assert.Equal("해당 게시판의 삭제 권한이 없습니다.", visitor.Alert());
        Assert.Equal(2, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM NB_BoardData_{bno}"));
        await web.Get($"/sydenix/Body/MngPages/CommonPage/EndDataRemove.aspx?bno={bno}");
        await web.Post(null, "imgbtn_remove_start");
        Assert.Equal(1, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM NB_BoardData_{bno}"));

        await web.Get($"/sydenix/Body/MngPages/CommonPage/BoardRemove.aspx?bno={bno}");
        await web.Post(null, "imgbtn_remove_start");
        Assert.Equal("게시판 삭제가 성공적으로 이루어 졌습니다.", web.Alert());
        Assert.Equal(0, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM sysobjects WHERE name LIKE '%{bno}'"));
        Assert.False(Directory.Exists(Path.Combine(Site.UploadPath, "NB_BoardData_" + bno)));
    }
}
