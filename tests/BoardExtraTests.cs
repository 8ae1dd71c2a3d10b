/*
 * Exercises board-side features from member, guest and board-admin sessions, each test on its own
 * fresh group and board. Features that are off by default, such as votes and the music board, are
 * switched on by updating NB_BoardCfg directly. Results are checked in the HTML, in XML from the
 * RSS and search pages, in the database, and in the upload folder.
 */
using System.Text.RegularExpressions;

// The board site's extras: votes, RSS, summaries, global search, list management, the async-update
// page and the music player.
public class BoardExtraTests
{
    static string Unique(string prefix) => prefix + DateTime.Now.Ticks % 1000000;

    /// <summary>
    /// Returns the admin session together with the new group code and board number, so a test can
    /// add a second board to the same group.
    /// </summary>
    static async Task<(WebForm Admin, string Gno, string Bno)> NewBoard()
    {
        var admin = await Site.Admin();
        string gno = await AdminGroupTests.NewGroup(admin, Unique("그룹"));
        return (admin, gno, await AdminGroupTests.NewBoard(admin, gno, Unique("게시판")));
    }

    /// <summary>
    /// Signs up a new member under a time-derived id and returns that member's logged-in session.
    /// </summary>
    static async Task<WebForm> Member(string bno)
    {
        string id = Unique("x");
        await Members.SignUp(bno, id, "pw1234");
        return await Members.Login(bno, id, "pw1234");
    }

    [Fact]
    public async Task VoteIsRecordedOnceReadAsXmlAndDrawn()
    {
        var (_, _, bno) = await NewBoard();
        // Turns the board into a vote board with a re-vote limit of 10, matching the revote=10
        // sent to NBVoteChk.aspx.
        Site.Exec(Site.DbName, $"UPDATE NB_BoardCfg SET voteboard_use = '1', revote_limit = 10 WHERE board_no = '{bno}'");
        var member = await Member(bno);
        await member.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=WRITE");
        await member.Post(new() { ["WNTxtSubject"] = "투표 글", ["WNTxtContent"] = "어느 쪽?--투표항목--찬성;반대", ["WNTxtEmail"] = "v@example.com", ["WNChkVote"] = "on" }, "WBImgSave");
        int idx = Posts.Idx(bno, "투표 글");
        await member.Get($"/PelmeLor/Common/NBVoteChk.aspx?bno={bno}&bidx={idx}&voteidx=0&revote=10");
        Assert.Equal("투표에 성공하였습니다.", member.Alert());
        // The same vote sent again is refused, so each member's vote counts once.
        await member.Get($"/PelmeLor/Common/NBVoteChk.aspx?bno={bno}&bidx={idx}&voteidx=0&revote=10");
        Assert.Equal("이미 참여한 투표 입니다.", member.Alert());
        await member.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=VIEW&idxno={idx}");
        // One vote on the first of two options shows as 100% with one person.
        Assert.Contains("100% (1명)", member.Html);
        await member.Get($"/PelmeLor/Common/NBVoteXML.aspx?bno={bno}&idxno={idx}");
        Assert.Contains("<title><![CDATA[찬성]]></title><title><![CDATA[반대]]></title>", member.Html);
        byte[] chart = await member.Bytes("/PelmeLor/Common/DrawVoteChart.aspx?vcnt=50&vclr=FF0000");
        // The first four bytes of a PNG file are 0x89 followed by the letters P, N and G.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, chart.Take(4));
    }

    [Fact]
    public async Task RssSummariesAndGlobalSearchListTheNewestPosts()
    {
        var (_, _, bno) = await NewBoard();
        string word = Unique("단어");
        await Posts.WriteAsGuest(bno, "첫 " + word, "본문");
        await Posts.WriteAsGuest(bno, "둘 " + word, "본문");
        var web = new WebForm();
        await web.Get($"/PelmeLor/Common/BoardRss.aspx?bno={bno}");
        // A leading byte-order mark is trimmed before XDocument.Parse reads the feed.
        var rss = System.Xml.Linq.XDocument.Parse(web.Html.TrimStart('\uFEFF'));
        // Items come newest first, and the " #NEW#" marker on fresh titles is removed before
        // comparing.
        Assert.Equal(new[] { "둘 " + word, "첫 " + word }, rss.Descendants("item").Select(i => i.Element("title").Value.Replace(" #NEW#", "")));

        await web.Get($"/PelmeLor/Common/GlobalSearch.aspx?type=CR&stype=2&stxt={Uri.EscapeDataString(word)}");
        Assert.Equal(2, System.Xml.Linq.XDocument.Parse(web.Html.TrimStart('\uFEFF')).Descendants("item").Count());

        // NBBoardSumPlace.aspx shows board 001001.
        if (Site.Scalar(Site.DbName, "SELECT COUNT(*) FROM NB_GroupInfo WHERE group_code = '001'") is 0)
            Site.Exec(Site.DbName, "INSERT INTO NB_GroupInfo (group_code, group_name) VALUES ('001', N'첫 그룹')");
        if (Site.Scalar(Site.DbName, "SELECT COUNT(*) FROM NB_BoardSet WHERE board_no = '001001'") is 0)
            Assert.Equal("001001", await AdminGroupTests.NewBoard(await Site.Admin(), "001", Unique("요약")));
        await Posts.WriteAsGuest("001001", "요약 " + word, "본문");
        await web.Get("/PelmeLor/NBBoardSumPlace.aspx");
        Assert.Contains("요약 " + word, web.Html);
        // A separate plain request to the same URL checks that the response header declares utf-8.
        Assert.Equal("utf-8", (await new HttpClient().GetAsync(web.Url)).Content.Headers.ContentType.CharSet);
        // The link's &amp; entities are decoded before it is requested.
        await web.Get(System.Net.WebUtility.HtmlDecode(Regex.Match(web.Html, "href=\"(NBBoardPlace.aspx\\?[^\"]*)\"").Groups[1].Value));
        Assert.Contains("본문", web.Html);
        await Posts.WriteAsGuest(bno, "홍길동 글", "본문", more: new() { ["WNTxtName"] = "홍길동" });
        await web.Get("/PelmeLor/NBGlobalSumPlace.aspx");
        Assert.Contains("홍길동 글", web.Html);
    }

    [Fact]
    public async Task BoardAdminCopiesMovesAndDeletesSelectedPosts()
    {
        var (admin, gno, bno) = await NewBoard();
        string target = await AdminGroupTests.NewBoard(admin, gno, Unique("대상"));
        var member = await Member(bno);
        await member.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=WRITE");
        await Posts.WithFiles(member, "옮길 글", "내용", "", ("move.txt", new byte[] { 1, 2, 3 }));
        await Posts.WriteAsGuest(bno, "지울 글", "내용");
        int moved = Posts.Idx(bno, "옮길 글"), deleted = Posts.Idx(bno, "지울 글");

        var boardAdmin = await Members.Login(bno, "admin", "admin1234");
        string page = $"/PelmeLor/Common/BoardListMng.aspx?bno={bno}&chkid={moved}";
        await boardAdmin.Get(page);
        // Posting the group as the event target fills the board list, which must come before the
        // copy or move post.
        await boardAdmin.Post(new() { ["WNDdlGroupList"] = gno }, eventTarget: "WNDdlGroupList");
        await boardAdmin.Post(new() { ["WNDdlBoardList"] = target, ["WNRdoMCStart"] = "x" });
        Assert.Equal(1, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM NB_BoardData_{target} WHERE subject = N'옮길 글'"));
        await boardAdmin.Get(page);
        await boardAdmin.Post(new() { ["WNDdlGroupList"] = gno }, eventTarget: "WNDdlGroupList");
        await boardAdmin.Post(new() { ["WNDdlBoardList"] = target, ["WNRdoMMStart"] = "x" });
        Assert.Equal(2, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM NB_BoardData_{target} WHERE subject = N'옮길 글'"));
        Assert.Equal(0, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM NB_BoardData_{bno} WHERE idx_no = {moved}"));
        // The attachment moves with the post into the target board's upload folder.
        Assert.True(File.Exists(Path.Combine(Site.UploadPath, "NB_BoardData_" + target, "move.txt")));

        await boardAdmin.Get($"/PelmeLor/Common/BoardListMng.aspx?bno={bno}&chkid={deleted}");
        await boardAdmin.Post(new() { ["WNBtnDelete"] = "x" });
        // The source board ends up empty, since the moved post has already left and the remaining
        // one is deleted here.
        Assert.Equal(0, Site.Scalar(Site.DbName, $"SELECT COUNT(*) FROM NB_BoardData_{bno}"));

        await boardAdmin.Get($"/PelmeLor/Common/AdminMng.aspx?bno={bno}&admurl=/sydenix/Default.aspx");
        await boardAdmin.Post(null, "WNIMGBtnAdminAccess");
        // Board-admin access opens the admurl address in a new window.
        Assert.Contains("window.open('/sydenix/Default.aspx');", boardAdmin.Html);
    }

    [Fact]
    public async Task AsyncUpdatePageAndMusicPlayerListTheirItems()
    {
        var web = new WebForm();
        await web.Get("/PelmeLor/Common/ASyncTimer.aspx?chkid=c1&inid=i1&delid=d1");
        Assert.Contains("c1", web.Html);
        Assert.Contains("i1", web.Html);

        var (_, _, bno) = await NewBoard();
        Site.Exec(Site.DbName, $"UPDATE NB_BoardCfg SET musicboard_use = '1' WHERE board_no = '{bno}'");
        var member = await Member(bno);
        await member.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=WRITE");
        await Posts.WithFiles(member, "노래", "들어요", "봄노래|가수", ("song.mp3", new byte[] { 0xFF, 0xFB, 0x90 }));
        int idx = Posts.Idx(bno, "노래");
        await member.Get($"/PelmeLor/Board.aspx?bno={bno}");
        Assert.Contains(", true);\">랜덤듣기</a>", member.Html);
        // %23 encodes '#', so mfile is the post number followed by #0.
        await web.Get($"/PelmeLor/PelmeLorPlayer.aspx?bno={bno}&mfile={idx}%230");
        Assert.Contains($"value=\"{idx}|0|song.mp3\"", web.Html);
        Assert.Contains("value=\"봄노래\"", web.Html);
        await web.Get("/PelmeLor/PelmeLorPlayList.aspx");
        // 랜덤듣기: the player posts its files in the order it plays them, and hidMusicIdx names each row's song.
        await web.Post(new() { ["hidBoardNo"] = bno, ["hidSongFile"] = $"{idx + 1}|0|b.mp3;{idx}|0|song.mp3", ["hidSongName"] = "봄노래;여름노래",
            ["hidSinger"] = "가수;", ["hidMusicIdx"] = "1;0", ["hidPlayIdx"] = "1" });
        // The assertion expects row 0 to take song 1: 여름노래 has an empty singer, shown as 어떤 가수.
        // Row 1 takes song 0, 봄노래 by 가수, and hidPlayIdx 1 marks it with ♬.
        Assert.Matches("&nbsp;&nbsp;&nbsp;여름노래 - .*어떤 가수.*PlayMusic\\('0'\\)[\\s\\S]*♬.*봄노래 - .*가수.*PlayMusic\\('1'\\)", web.Html);
    }
}
