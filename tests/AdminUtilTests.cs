/*
 * Tests the admin utility and report pages on a signed-in admin session. The tests set up files or
 * rows directly on disk and in the database, run the page's action, and then check the file
 * system, the database or the page text. Text flattens the markup so that values sitting in
 * separate cells can be matched as one line.
 */
using System.Text.RegularExpressions;

// The admin's DB backup, DB state, attachment clean-up, search of all posts and reports.
public class AdminUtilTests
{
    const string Mng = "/sydenix/Body/BoardMng/BoardMng.aspx?pgc=";
    static string Unique(string prefix) => prefix + DateTime.Now.Ticks % 1000000;
    /// <summary>
    /// Replaces each tag with a space and collapses whitespace, for example
    /// "&lt;td&gt;NB_MemberData&lt;/td&gt;&lt;td&gt;5&lt;/td&gt;" becomes " NB_MemberData 5 ".
    /// </summary>
    static string Text(string html) => Regex.Replace(Regex.Replace(html, "<[^>]+>", " "), "\\s+", " ");

    [Fact]
    public async Task DatabaseBackupIsMadeListedAndDeleted()
    {
        var web = await Site.Admin();
        string dir = Path.Combine(Path.GetTempPath(), "pelmelor-backup"), name = Unique("bk");
        Directory.CreateDirectory(dir);
        await web.Get(Mng + "NBUtilAdmin/DBBackup.ascx");
        // The backup path is posted with backslashes, and the file's existence is then checked
        // through the normal path.
        await web.Post(new() { ["txt_backup_file"] = (dir + "/" + name + ".bak").Replace('/', '\\') }, "ibtn_backup_start");
        Assert.True(File.Exists(Path.Combine(dir, name + ".bak")));
        Assert.Contains(name, web.Html);
        // Finds the first postback target containing dBackupList after the backup's name. The
        // quotes around it are HTML-encoded as &#39;.
        string del = Regex.Match(web.Html, name + "[\\s\\S]*?__doPostBack\\(&#39;([^&]*dBackupList[^&]*)&#39;").Groups[1].Value;
        // Posting with only that event target fires the row's delete action.
        await web.Post(null, eventTarget: del);
        Assert.False(File.Exists(Path.Combine(dir, name + ".bak")));
        Assert.DoesNotContain(name, web.Html);
    }

    [Fact]
    public async Task DatabaseStateListsTablesWithRows()
    {
        var web = await Site.Admin();
        await web.Get(Mng + "NBUtilAdmin/DBState.ascx");
        Assert.Null(web.Alert());
        long members = Convert.ToInt64(Site.Scalar(Site.DbName, "SELECT COUNT(*) FROM NB_MemberData"));
        // The row must show the table name, a row count equal to the live COUNT(*), and a size in
        // KB.
        Assert.Matches($"NB_MemberData {members} \\d+ KB", Text(web.Html));
    }

    [Fact]
    public async Task AttachmentCleanUpRemovesUnnamedFilesAndClearsMissingOnes()
    {
        var web = await Site.Admin();
        string bno = await AdminGroupTests.NewBoard(web, await AdminGroupTests.NewGroup(web, Unique("그룹")), Unique("게시판"));
        await Posts.WriteAsGuest(bno, "첨부 글", "내용");
        string folder = Path.Combine(Site.UploadPath, "NB_BoardData_" + bno);
        File.WriteAllText(Path.Combine(folder, "kept.txt"), "kept");
        File.WriteAllText(Path.Combine(folder, "orphan.txt"), "orphan");
        // kept.txt has a file row, and orphan.txt has none. The second row, named "gone", points
        // to no file on disk.
        Site.Exec(Site.DbName, $"INSERT INTO NB_FileData_{bno} (idx_no, fidx_no, file_name, file_ext, file_size) VALUES (1, 0, 'kept', '.txt', 4)");
        Site.Exec(Site.DbName, $"INSERT INTO NB_FileData_{bno} (idx_no, fidx_no, file_name, file_ext, file_size) VALUES (1, 1, 'gone', '.txt', 4)");
        await web.Get(Mng + "NBUtilAdmin/FileArrange.ascx");
        await web.Post(null, "imgbtn_arrange_start");
        Assert.True(File.Exists(Path.Combine(folder, "kept.txt")));
        Assert.False(File.Exists(Path.Combine(folder, "orphan.txt")));
        // The clean-up keeps the row for the missing file but clears its file_name.
        Assert.Equal("", Site.Scalar(Site.DbName, $"SELECT file_name FROM NB_FileData_{bno} WHERE fidx_no = 1"));
    }

    [Fact]
    public async Task SearchOfAllPostsFindsAndOpensAHit()
    {
        var web = await Site.Admin();
        string bno = await AdminGroupTests.NewBoard(web, await AdminGroupTests.NewGroup(web, Unique("그룹")), Unique("게시판"));
        string word = Unique("찾을말");
        await Posts.WriteAsGuest(bno, word + " 제목", "본문 " + word);
        await web.Get(Mng + "NBUtilAdmin/FindAll.ascx");
        await web.Post(new() { ["txt_subject"] = word }, "imgbtn_start_find");
        var hits = Regex.Matches(web.Html, "<a href='([^']*)' target='_blank'>" + word);
        // Exactly one result link is expected, because the search word is unique to this post.
        Assert.Single(hits);
        var view = new WebForm();
        await view.Get(hits[0].Groups[1].Value);
        Assert.Contains("본문 " + word, view.Html);

        string id = Unique("fa");
        await Members.SignUp(bno, id, "pw1234");
        var member = await Members.Login(bno, id, "pw1234");
        await member.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=WRITE");
        await member.Post(new() { ["WNTxtSubject"] = word + " 회원글", ["WNTxtContent"] = "회원 본문", ["WNTxtEmail"] = id + "@example.com" }, "WBImgSave");
        await web.Get(Mng + "NBUtilAdmin/FindAll.ascx");
        // A search by member id must return only the member's post, not the guest post that shares
        // the word.
        await web.Post(new() { ["txt_mem_id"] = id }, "imgbtn_start_find");
        Assert.Equal(new[] { word + " 회원글" }, Regex.Matches(web.Html, "target='_blank'>(" + word + "[^<]*)").Select(m => m.Groups[1].Value));
    }

    [Fact]
    public async Task ReportsCountTodaysPostsAndMembers()
    {
        var web = await Site.Admin();
        string bno = await AdminGroupTests.NewBoard(web, await AdminGroupTests.NewGroup(web, Unique("그룹")), Unique("게시판"));
        await Posts.WriteAsGuest(bno, "하나", "1");
        await Posts.WriteAsGuest(bno, "둘", "2");
        await web.Get(Mng + "Report/BoardReport.ascx");
        // Choosing the board as the event target refreshes the report for that board.
        await web.Post(new() { ["ddlBoardList"] = bno }, eventTarget: "ddlBoardList");
        Assert.Contains("전체 글 2 오늘 작성 / 조회 2 / 0 이번 달 작성 / 조회 2 / 0", Text(web.Html));
        // Today's date row shows a bar at full width whose title is 2개, matching the two posts.
        Assert.Contains($"{DateTime.Now:yyyy.MM.dd}</td><td align=\"center\" width=\"80\" class=\"graph_title_font\">작성 글</td><td align=\"left\" class=\"graph_font\"><div style='width : 100%' class='graph_color' title='2개'>", web.Html);

        // The expected total excludes the row whose guest_no is '000000'.
        long members = Convert.ToInt64(Site.Scalar(Site.DbName, "SELECT COUNT(*) FROM NB_MemberData WHERE guest_no <> '000000'"));
        await web.Get(Mng + "Report/MemberReport.ascx");
        Assert.Contains($"전체 회원 {members}", Text(web.Html));
    }
}
