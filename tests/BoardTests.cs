/*
 * Tests the public board pages as an anonymous guest, a signed-up member and the board's built-in
 * admin account. Each test builds a fresh group and board through AdminGroupTests, so board
 * numbers and tables never overlap between tests. Posts are made with the Posts helpers, or
 * inserted or updated directly with Site.Exec when a setting has no page here. Subjects and Text
 * turn a rendered page into values the assertions can compare.
 */
using System.Text.RegularExpressions;

// The board site: list, write, view, comments, reply, modify and delete on Board.aspx. Its alerts stay
// behind the licence alert (no license.xml ships), so results are read from the pages and the data.
public class BoardTests
{
    static string Unique(string prefix) => prefix + DateTime.Now.Ticks % 1000000;
    /// <summary>
    /// Replaces every tag with a space and then collapses each run of whitespace to one space. For
    /// example "&lt;b&gt;전체&lt;/b&gt;\n 12건" becomes " 전체 12건", so a phrase split across tags can
    /// still be matched.
    /// </summary>
    static string Text(string html) => Regex.Replace(Regex.Replace(html, "<[^>]+>", " "), "\\s+", " ");

    static async Task<string> NewBoard()
    {
        var admin = await Site.Admin();
        return await AdminGroupTests.NewBoard(admin, await AdminGroupTests.NewGroup(admin, Unique("그룹")), Unique("게시판"));
    }

    /// <summary>
    /// After each subject marker comment, takes the text of the first anchor that follows it,
    /// trimmed. This gives the listed subjects in page order.
    /// </summary>
    static List<string> Subjects(string html) =>
        Regex.Matches(html, "<!--Item_Subject:S-->[\\s\\S]*?<a [^>]*>([^<]*)</a>").Select(m => m.Groups[1].Value.Trim()).ToList();

    /// <summary>
    /// Writes eleven guest posts, 글00 to 글10: number 03 goes into category 02, and number 05 has a
    /// writer name containing a quote. The admin then adds a notice. Page 1 holds ten rows, the
    /// notice plus the nine newest posts, out of 12 on 2 pages. Page 2 holds the last two posts,
    /// with any repeated notice filtered out. Search option 4 matches on content, and cat=02 leaves
    /// only 글03.
    /// </summary>
    [Fact]
    public async Task ListShowsNoticesAndNewestFirstPagesSearchesAndFiltersCategories()
    {
        string bno = await NewBoard();
        Site.Exec(Site.DbName, $"UPDATE NB_BoardCfg SET category_use = '1' WHERE board_no = '{bno}'");
        Site.Exec(Site.DbName, $"INSERT INTO NB_CategoryData (board_no, cat_code, cat_name) VALUES ('{bno}', '01', N'질문')");
        Site.Exec(Site.DbName, $"INSERT INTO NB_CategoryData (board_no, cat_code, cat_name) VALUES ('{bno}', '02', N'잡담')");
        for (int i = 0; i < 11; i++)
            await Posts.WriteAsGuest(bno, $"글{i:00}", $"내용{i:00}", more: i == 3 ? new() { ["WNDdlCatList"] = "02" } : i == 5 ? new() { ["WNTxtName"] = "O'Brien" } : null);
        var admin = await Members.Login(bno, "admin", "admin1234");
        await admin.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=WRITE");
        await admin.Post(new() { ["WNTxtSubject"] = "공지", ["WNTxtContent"] = "공지 내용", ["WNChkNotice"] = "on", ["WNTxtEmail"] = "a@example.com" }, "WBImgSave");

        var web = new WebForm();
        await web.Get($"/PelmeLor/Board.aspx?bno={bno}");
        Assert.Contains($"href=\"/PelmeLor/Board.aspx?bno={bno}&amp;mode=WRITE", web.Html);
        Assert.Equal(new[] { "공지", "글10", "글09", "글08", "글07", "글06", "글05", "글04", "글03", "글02" }, Subjects(web.Html));
        Assert.Contains("전체 12건 (1/2", Text(web.Html));
        // The writer's name reaches the name pop-up whole, quote and all.
        Assert.Contains("O'Brien", Regex.Matches(web.Html, "viewNamePopUp\\('\\d+', '((?:[^'\\\\]|\\\\.)*)'").Select(m => Regex.Unescape(m.Groups[1].Value)));
        await web.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=LIST&goto=2");
        Assert.Equal(new[] { "글01", "글00" }, Subjects(web.Html).Where(s => s != "공지"));
        await web.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=LIST&goto=1&srch_yn=1&srch_txt={Uri.EscapeDataString("내용07")}&srch_opt=4");
        Assert.Equal(new[] { "글07" }, Subjects(web.Html).Where(s => s != "공지"));
        await web.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=LIST&goto=1&cat=02");
        Assert.Equal(new[] { "글03" }, Subjects(web.Html).Where(s => s != "공지"));
    }

    /// <summary>
    /// With write_alert on and an email set on the admin member (guest number 000000), a new post
    /// must add a mail file under .run/mail. The files counted before posting are compared with the
    /// files after. Uploaded bytes must reach the board's upload folder unchanged, including a zero
    /// byte and 255.
    /// </summary>
    [Fact]
    public async Task WriteAndModifyStoreThePostAndItsFilesButNotAnEmptySubject()
    {
        string bno = await NewBoard(), id = Unique("w");
        Site.Exec(Site.DbName, $"UPDATE NB_BoardCfg SET write_alert = '1' WHERE board_no = '{bno}'");
        Site.Exec(Site.DbName, "UPDATE NB_MemberData SET mem_email = 'admin@example.com' WHERE guest_no = '000000'");
        string mailDir = WebForm.SitePath("..", ".run", "mail");
        int mails = Directory.Exists(mailDir) ? Directory.GetFiles(mailDir).Length : 0;
        await Members.SignUp(bno, id, "pw1234");
        var member = await Members.Login(bno, id, "pw1234");
        await member.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=WRITE");
        byte[] doc = { 1, 2, 3, 0, 255, 65 }, gif = File.ReadAllBytes(WebForm.SitePath("blank.gif"));
        await Posts.WithFiles(member, "첨부 글", "첨부 내용", "", ("doc.bin", doc), ("pic.gif", gif));
        string folder = Path.Combine(Site.UploadPath, "NB_BoardData_" + bno);
        Assert.Equal(doc, File.ReadAllBytes(Path.Combine(folder, "doc.bin")));
        Assert.Equal(gif, File.ReadAllBytes(Path.Combine(folder, "pic.gif")));
        Assert.Equal(2, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM NB_FileData_{bno} WHERE file_name <> ''"));
        var list = new WebForm();
        await list.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=LIST");
        Assert.Equal("첨부 글", Subjects(list.Html)[0]);
        Assert.True(Directory.GetFiles(mailDir).Length > mails);

        // Modifying the post replaces its attachment. The first file slot (fidx_no 0) then stores
        // the name "new" without its extension, the new file is written and the old doc.bin is
        // removed.
        int idx = Posts.Idx(bno, "첨부 글");
        await member.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=MODIFY&idxno={idx}");
        // The textarea's content is expected to begin with a newline, which browsers drop from the
        // start of a textarea.
        Assert.Contains("\n첨부 내용</textarea>", member.Html);
        await Posts.WithFiles(member, "고친 첨부 글", "고친 내용", "", ("new.bin", new byte[] { 7, 7 }));
        Assert.Equal("고친 첨부 글", Site.Scalar(Site.DbName, $"SELECT subject FROM NB_BoardData_{bno} WHERE idx_no = {idx}"));
        Assert.Equal("new", Site.Scalar(Site.DbName, $"SELECT file_name FROM NB_FileData_{bno} WHERE idx_no = {idx} AND fidx_no = 0"));
        Assert.True(File.Exists(Path.Combine(folder, "new.bin")));
        Assert.False(File.Exists(Path.Combine(folder, "doc.bin")));

        // A subject of a single space is refused, so the count stays at the one post with
        // attachments.
        await Posts.WriteAsGuest(bno, " ", "제목 없음");
        Assert.Equal(1, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM NB_BoardData_{bno}"));

        // Only the listed tags are taken, each of them.
        Site.Exec(Site.DbName, $"UPDATE NB_BoardCfg SET html_use = '2', use_htmltag = 'b;i' WHERE board_no = '{bno}'");
        await Posts.WriteAsGuest(bno, "태그 글", "<b>굵게</b> <i>기울여</i>", more: new() { ["WNChkHtml"] = "on" });
        await Posts.WriteAsGuest(bno, "표 글", "<table></table>", more: new() { ["WNChkHtml"] = "on" });
        // Two posts now: the attachment post and the post using only b and i. The post using table
        // was not stored.
        Assert.Equal(2, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM NB_BoardData_{bno}"));
        Assert.Equal(1, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM NB_BoardData_{bno} WHERE subject = N'태그 글'"));
    }

    /// <summary>
    /// Three posts are written in order, so the viewed post's neighbours have idx one below and one
    /// above it. A single guest view sets hit_cnt to 1, and the download increments file_down. The
    /// thumbnail must come out at the requested 20 by 15 pixels. The member can vote once, after
    /// which the vote button is gone and good_cnt is 1.
    /// </summary>
    [Fact]
    public async Task ViewCountsReadsServesFilesDrawsImagesAndRecommendsOnce()
    {
        string bno = await NewBoard(), id = Unique("v");
        await Posts.WriteAsGuest(bno, "앞 글", "앞");
        await Members.SignUp(bno, id, "pw1234");
        var member = await Members.Login(bno, id, "pw1234");
        await member.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=WRITE");
        byte[] doc = { 9, 8, 7, 0, 1 }, gif = File.ReadAllBytes(WebForm.SitePath("blank.gif"));
        await Posts.WithFiles(member, "본 글", "본문 내용", "", ("doc.bin", doc), ("pic.gif", gif));
        await Posts.WriteAsGuest(bno, "뒷 글", "뒤");
        int idx = Posts.Idx(bno, "본 글");

        var guest = new WebForm();
        await guest.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=VIEW&idxno={idx}");
        Assert.Contains("본문 내용", guest.Html);
        Assert.Contains($"idxno={idx - 1}&", guest.Html);
        Assert.Contains($"idxno={idx + 1}&", guest.Html);
        Assert.Equal(1, Site.Scalar(Site.DbName, $"SELECT hit_cnt FROM NB_BoardData_{bno} WHERE idx_no = {idx}"));
        // The link is read from HTML, so "&amp;" is turned back into "&" before the request.
        string down = Regex.Match(guest.Html, "Common/NB_FileDown.aspx\\?[^\"']*fname=doc.bin").Value.Replace("&amp;", "&");
        Assert.Equal(doc, await guest.Bytes("/PelmeLor/" + down));
        Assert.Equal(1, Site.Scalar(Site.DbName, $"SELECT file_down FROM NB_FileData_{bno} WHERE file_name = 'doc'"));
        byte[] thumb = await guest.Bytes($"/PelmeLor/Common/DrawImage.aspx?bno={bno}&img=pic.gif&tf=1&iw=20&ih=15");
        // In a GIF file, bytes 6 to 9 hold the logical screen width and height as little-endian
        // 16-bit values.
        Assert.Equal((20, 15), (thumb[6] | thumb[7] << 8, thumb[8] | thumb[9] << 8));
        await guest.Get($"/PelmeLor/Common/FullSizeImg.aspx?bno={bno}&img=pic.gif");
        Assert.Contains($"DrawImage.aspx?bno={bno}&amp;img=pic.gif&amp;tf=0", guest.Html);

        await member.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=VIEW&idxno={idx}");
        await member.Post(null, "WBImgVote");
        await member.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=VIEW&idxno={idx}");
        Assert.DoesNotContain("WBImgVote", member.Html);
        Assert.Equal(1, Site.Scalar(Site.DbName, $"SELECT good_cnt FROM NB_BoardData_{bno} WHERE idx_no = {idx}"));
    }

    /// <summary>
    /// Two comments with different passwords are added. A wrong password is refused and both rows
    /// stay; the first comment's own password deletes only that comment.
    /// </summary>
    [Fact]
    public async Task CommentsAreAddedListedAndDeletedWithTheirPassword()
    {
        string bno = await NewBoard();
        await Posts.WriteAsGuest(bno, "댓글 글", "내용");
        int idx = Posts.Idx(bno, "댓글 글");
        var web = new WebForm();
        await web.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=VIEW&idxno={idx}");
        await web.Post(new() { ["WNTxtCmtName"] = "댓글러", ["WNTxtCmtPwd"] = "2222", ["WNTxtCmtContent"] = "첫 댓글" }, "WBImgCmtOk");
        await web.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=VIEW&idxno={idx}");
        await web.Post(new() { ["WNTxtCmtName"] = "댓글러", ["WNTxtCmtPwd"] = "3333", ["WNTxtCmtContent"] = "둘째 댓글" }, "WBImgCmtOk");
        await web.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=VIEW&idxno={idx}");
        Assert.Matches("첫 댓글[\\s\\S]*둘째 댓글", web.Html);
        // Takes the comment index from the delete link that comes just before the first comment's
        // text, so the right row is chosen.
        string cidx = Regex.Match(web.Html, $"NB_Cmt_Del\\('{bno}', '{idx}', '(\\d+)'\\);\">[^<]*</a></td></tr>\\s*<tr><td>첫 댓글").Groups[1].Value;

        var del = new WebForm();
        await del.Get($"/PelmeLor/Common/CmmtDel.aspx?bno={bno}&idxno={idx}&cmmtidx={cidx}");
        await del.Post(new() { ["WNTxtPwd"] = "9999" }, "WBImgDelOk");
        Assert.NotNull(del.Alert());
        Assert.Equal(2, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM NB_CommentData_{bno}"));
        await del.Get($"/PelmeLor/Common/CmmtDel.aspx?bno={bno}&idxno={idx}&cmmtidx={cidx}");
        await del.Post(new() { ["WNTxtPwd"] = "2222" }, "WBImgDelOk");
        await web.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=VIEW&idxno={idx}");
        Assert.DoesNotContain("첫 댓글", web.Html);
        Assert.Contains("둘째 댓글", web.Html);

        // A signed-in admin needs no password, but opening the page alone deletes nothing.
        cidx = Regex.Match(web.Html, $"NB_Cmt_Del\\('{bno}', '{idx}', '(\\d+)'\\);\">[^<]*</a></td></tr>\\s*<tr><td>둘째 댓글").Groups[1].Value;
        var admin = await Members.Login(bno, "admin", "admin1234");
        await admin.Get($"/PelmeLor/Common/CmmtDel.aspx?bno={bno}&idxno={idx}&cmmtidx={cidx}");
        Assert.Equal(1, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM NB_CommentData_{bno}"));
        await admin.Post(null, "WBImgDelOk");
        Assert.Equal(0, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM NB_CommentData_{bno}"));
    }

    /// <summary>
    /// The reply is written with reply=1 against the original's idx. It is listed right after the
    /// original, even though the other post is newer and comes first. Deleting the original with
    /// its password 1111 must leave it in place while it has a reply.
    /// </summary>
    [Fact]
    public async Task ReplyIsListedUnderItsPostAndBlocksItsDeletion()
    {
        string bno = await NewBoard();
        await Posts.WriteAsGuest(bno, "원글", "원");
        await Posts.WriteAsGuest(bno, "다른 글", "다른");
        int idx = Posts.Idx(bno, "원글");
        await Posts.WriteAsGuest(bno, "답글", "답", $"mode=WRITE&idxno={idx}&reply=1");
        var web = new WebForm();
        await web.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=LIST");
        Assert.Equal(new[] { "다른 글", "원글", "답글" }, Subjects(web.Html));

        await web.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=DELETE&idxno={idx}");
        await web.Post(new() { ["txt_pwd"] = "1111" }, "btn_del_ok");
        Assert.Equal(1, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM NB_BoardData_{bno} WHERE idx_no = {idx}"));
    }

    /// <summary>
    /// A modify post with the wrong password 0000 leaves the subject unchanged. The guest default
    /// password works, and 739 shows it is 1111. Delete behaves the same way.
    /// </summary>
    [Fact]
    public async Task ModifyAndDeleteNeedThePostPassword()
    {
        string bno = await NewBoard();
        await Posts.WriteAsGuest(bno, "고칠 글", "처음");
        int idx = Posts.Idx(bno, "고칠 글");
        await Posts.WriteAsGuest(bno, "고친 글", "틀린 비밀번호", $"mode=MODIFY&idxno={idx}", new() { ["WNTxtPwd"] = "0000" });
        Assert.Equal("고칠 글", Site.Scalar(Site.DbName, $"SELECT subject FROM NB_BoardData_{bno} WHERE idx_no = {idx}"));
        await Posts.WriteAsGuest(bno, "고친 글", "고친 내용", $"mode=MODIFY&idxno={idx}");
        Assert.Equal("고친 글", Site.Scalar(Site.DbName, $"SELECT subject FROM NB_BoardData_{bno} WHERE idx_no = {idx}"));

        var web = new WebForm();
        await web.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=DELETE&idxno={idx}");
        await web.Post(new() { ["txt_pwd"] = "0000" }, "btn_del_ok");
        Assert.Equal(1, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM NB_BoardData_{bno}"));
        await web.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=DELETE&idxno={idx}");
        await web.Post(new() { ["txt_pwd"] = "1111" }, "btn_del_ok");
        Assert.Equal(0, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM NB_BoardData_{bno}"));
    }

    [Fact]
    public async Task PrivatePostAsksForItsPassword()
    {
        string bno = await NewBoard(), id = Unique("p");
        await Members.SignUp(bno, id, "pw1234");
        var member = await Members.Login(bno, id, "pw1234");
        await member.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=WRITE");
        // Posting back through the secret checkbox first makes the page render the password field.
        // The save then sends it with 5555.
        await member.Post(new() { ["WNChkSecret"] = "on" }, eventTarget: "WNChkSecret");
        await member.Post(new() { ["WNTxtSubject"] = "비밀 글", ["WNTxtContent"] = "비밀 내용", ["WNTxtEmail"] = id + "@example.com", ["WNChkSecret"] = "on", ["WNTxtPwd"] = "5555" }, "WBImgSave");
        int idx = Posts.Idx(bno, "비밀 글");

        var guest = new WebForm();
        await guest.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=VIEW&idxno={idx}");
        // A guest asking for the private post is sent to PrivateWin.aspx, and the content appears
        // only after the right password. A vote post back afterwards must still show it.
        Assert.EndsWith("/PelmeLor/Common/PrivateWin.aspx", guest.Url.AbsolutePath);
        Assert.DoesNotContain("비밀 내용", guest.Html);
        await guest.Post(new() { ["txtPwd"] = "0000", ["btnSend"] = "x" });
        Assert.Equal("비밀번호가 일치하지 않습니다.", guest.Alert());
        await guest.Post(new() { ["txtPwd"] = "5555", ["btnSend"] = "x" });
        Assert.Contains("비밀 내용", guest.Html);
        await guest.Post(null, "WBImgVote");
        Assert.Contains("비밀 내용", guest.Html);

        // A post back that never passed the password shows nothing.
        var stranger = await new HttpClient().PostAsync($"{WebForm.Site}/PelmeLor/Board.aspx?bno={bno}&mode=VIEW&idxno={idx}",
            new FormUrlEncodedContent(new Dictionary<string, string> { ["__EVENTTARGET"] = "" }));
        Assert.DoesNotContain("비밀 내용", await stranger.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task PrintPreviewAndTheEmbeddedBoardShowTheBoard()
    {
        string bno = await NewBoard();
        await Posts.WriteAsGuest(bno, "보일 글", "보일 내용");
        int idx = Posts.Idx(bno, "보일 글");
        var web = new WebForm();
        await web.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=VIEW&idxno={idx}");
        // The print link is relative, so it resolves against the board page's folder. The print
        // page must render the content label.
        await web.Get(Regex.Match(web.Html, "href=\"(NBDocPrint.aspx[^\"]*)\"").Groups[1].Value);
        Assert.Contains("\"NBUC_WNLblContent\"", web.Html);
        await web.Get($"/PelmeLor/BoardPreview.aspx?bno={bno}&mode=LIST");
        Assert.Equal("보일 글", Subjects(web.Html).Single());
        // The embedded board page must render both the list and a single post. In WRITE mode it
        // must show the save button.
        foreach (var mode in new[] { "LIST", $"VIEW&idxno={idx}" })
        {
            await web.Get($"/PelmeLor/NBBoardPlace.aspx?bno={bno}&mode={mode}");
            Assert.Contains(mode == "LIST" ? "보일 글" : "보일 내용", web.Html);
        }
        await web.Get($"/PelmeLor/NBBoardPlace.aspx?bno={bno}&mode=WRITE");
        Assert.Contains("WBImgSave", web.Html);
    }
}
