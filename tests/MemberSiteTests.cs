/*
 * Drives the member pages of a running site and checks each effect either in the next page's HTML
 * or directly in the database through Site.Scalar. Each test starts from a new board that an admin
 * session creates through AdminGroupTests. Every WebForm keeps its own cookies, so the admin,
 * joiner, sender and receiver are separate sessions. Ids and names get a time-based suffix so that
 * repeated runs on one database mostly pick new values.
 */
using System.Text.RegularExpressions;

// The board site's member pages: sign-up, postal search, login, my info, logout, password find, memos.
public class MemberSiteTests
{
    /// <summary>
    /// The suffix is the last six digits of the tick count, without leading zeros: a remainder of
    /// 123456 gives "su123456", and a remainder of 42 gives "su42".
    /// </summary>
    static string Unique(string prefix) => prefix + DateTime.Now.Ticks % 1000000;

    /// <summary>
    /// Each call creates both a new group and a new board in it, so a test's members and settings
    /// don't land on a board left from another test.
    /// </summary>
    static async Task<string> NewBoard()
    {
        var admin = await Site.Admin();
        return await AdminGroupTests.NewBoard(admin, await AdminGroupTests.NewGroup(admin, Unique("그룹")), Unique("게시판"));
    }

    /// <summary>
    /// Reads the value of a hidden input rendered inside the NBUC user control. A failed match
    /// yields "", so a missing field and an empty value look the same here.
    /// </summary>
    static string Hidden(string html, string id) => Regex.Match(html, $"name=\"NBUC\\${id}\" id=\"NBUC_{id}\" type=\"hidden\" value=\"([^\"]*)\"").Groups[1].Value;

    [Fact]
    public async Task SignUpChecksTheIdAndPasswordsThenTheMemberLogsIn()
    {
        // The item name is unique so that the option found by its text below belongs to this run.
        string bno = await NewBoard(), id = Unique("su"), item = Unique("취미");
        var admin = await Site.Admin();
        await admin.Get("/sydenix/Body/BoardMng/BoardMng.aspx?pgc=MemberPage/AddItemCfg.ascx");
        // Adds a member field through the admin page. The option value read back from the
        // refreshed page becomes the code in the join form's field name, additem_{code}_01.
        await admin.Post(new() { ["txt_add_item_name"] = item, ["ddl_add_item_use"] = "1", ["ddl_add_item_type"] = "01", ["txt_add_item_len"] = "20", ["btn_add_item_save"] = "x" });
        string code = Regex.Match(admin.Html, "<option value=\"(\\d+)\">" + item + "<").Groups[1].Value;
        var join = new WebForm();
        await join.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=JOIN");
        // The LinkButton ID is turned into its __doPostBack target by WebForm.Name. The id "admin"
        // is taken, so the hidden check flag must stay empty.
        await join.Post(new() { ["WNTxtLoginId"] = "admin" }, eventTarget: "LnkCheckUserId");
        Assert.Equal("", Hidden(join.Html, "HNHidIDValidChk"));
        await join.Post(new() { ["WNTxtLoginId"] = id }, eventTarget: "LnkCheckUserId");
        // A free id sets the flag to "1", which the save then carries back with the rest of the
        // form.
        Assert.Equal("1", Hidden(join.Html, "HNHidIDValidChk"));
        // The code checks the password confirmation in the join skin's script only.
        Assert.Contains("!= NB_Val(\"NBUC_WNTxtPwdConfirm\")) { alert(\"비밀번호 확인이 일치하지 않습니다.\")", join.Html);

        // The extra field's name already contains '$', so WebForm.Name passes it through
        // unchanged. The second argument presses the WBBtnSave image button.
        await join.Post(new()
        {
            ["WNTxtLoginId"] = id, ["WNTxtLoginPwd"] = "pw1234", ["WNTxtPwdConfirm"] = "pw1234", ["WNTxtMbName"] = "가입자",
            ["WNTxtEmail"] = id + "@example.com", [$"NBUC$additem_{code}_01"] = "등산",
        }, "WBBtnSave");
        Assert.Equal("가입자", Site.Scalar(Site.DbName, $"SELECT mem_name FROM NB_MemberData WHERE mem_id = '{id}'"));
        // Joins the extra-field table to the member row by guest_no, which proves the sign-up
        // stored the extra value against that member.
        Assert.Equal("등산", Site.Scalar(Site.DbName, $"SELECT a.add_item_value FROM NB_AddMemberData a, NB_MemberData m WHERE a.guest_no = m.guest_no AND m.mem_id = '{id}' AND a.add_item_code = '{code}'"));
        var member = await Members.Login(bno, id, "pw1234");
        await member.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=LIST");
        // The logout link renders only for a logged-in session, so finding it proves the new
        // credentials work.
        Assert.Contains("NBUC_lnk_LogoutBtn", member.Html);
    }

    [Fact]
    public async Task PostalSearchListsCodesOrSaysNothingMatches()
    {
        var web = new WebForm();
        await web.Get("/PelmeLor/Common/ZipSearch.aspx?mode=HOME");
        // A known district lists its postal code as a select-address script call. An unknown one
        // shows the empty-result message instead.
        await web.Post(new() { ["WNTxtDong"] = "역삼" }, "WBImgSearch");
        Assert.Contains("NB_Zip_SelectAddr('HOME','135-080','서울특별시 강남구 역삼동')", web.Html);
        await web.Post(new() { ["WNTxtDong"] = "없는동네" }, "WBImgSearch");
        Assert.Contains("검색된 주소가 없습니다.", web.Html);
    }

    [Fact]
    public async Task LoginChecksThePasswordAddsPointsAndShowsMyInfoUntilLogout()
    {
        string bno = await NewBoard(), id = Unique("li");
        var admin = await Site.Admin();
        await admin.Get("/sydenix/Body/BoardMng/BoardMng.aspx?pgc=MemberPage/MemJoinForm.ascx");
        // Sets the points a login awards to 10 before the member exists, so the award applies to
        // this member's logins.
        await admin.Post(new() { ["ntxt_login_point"] = "10" }, "imgbtn_joinform_save");
        await Members.SignUp(bno, id, "pw1234");
        // This value is read before the failed login. Expecting exactly before + 10 after the
        // correct login therefore also shows that the wrong password added nothing.
        long before = Convert.ToInt64(Site.Scalar(Site.DbName, $"SELECT point_num FROM NB_MemberData WHERE mem_id = '{id}'"));

        var wrong = await Members.Login(bno, id, "nope");
        await wrong.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=LIST");
        Assert.DoesNotContain("NBUC_lnk_LogoutBtn", wrong.Html);

        var member = await Members.Login(bno, id, "pw1234");
        Assert.Equal(before + 10, Convert.ToInt64(Site.Scalar(Site.DbName, $"SELECT point_num FROM NB_MemberData WHERE mem_id = '{id}'")));
        await member.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=MYINFO");
        Assert.Contains(id + "@example.com", member.Html);
        // "회원" + id is the display name that Members.SignUp gives every member.
        Assert.Contains("회원" + id, member.Html);

        // A GET on the logout page is enough, and the same cookie session then shows the login
        // link again.
        await member.Get("/PelmeLor/Common/NB_LogoutProc.aspx");
        await member.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=LIST");
        Assert.DoesNotContain("NBUC_lnk_LogoutBtn", member.Html);
        Assert.Contains("NBUC_lnk_LoginBtn", member.Html);
    }

    [Fact]
    public async Task PasswordFindNeedsTheRightAnswer()
    {
        string bno = await NewBoard(), id = Unique("pf");
        var admin = await Site.Admin();
        await admin.Get("/sydenix/Body/BoardMng/BoardMng.aspx?pgc=MemberPage/MemJoinForm.ascx");
        // The two questions are separated by CRLF, one per line. The join form then offers them in
        // its question list.
        await admin.Post(new() { ["chk_passfind_use"] = "on", ["txt_passfind_desc"] = "보물 1호는?\r\n고향은?" }, "imgbtn_joinform_save");
        var join = new WebForm();
        await join.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=JOIN");
        // This posts the id-check flag as "1" instead of pressing the check link. Name resolves
        // HNHidIDValidChk to its NBUC-prefixed field.
        await join.Post(new()
        {
            ["WNTxtLoginId"] = id, ["WNTxtLoginPwd"] = "pw1234", ["WNTxtPwdConfirm"] = "pw1234", ["WNTxtMbName"] = "찾기",
            ["WNTxtEmail"] = id + "@example.com", ["HNHidIDValidChk"] = "1", ["WNDdlPassFind_Q"] = "고향은?", ["WNTxtPassFind_A"] = "부산",
        }, "WBBtnSave");

        var find = new WebForm();
        await find.Get("/PelmeLor/Common/passfind.aspx");
        // A wrong answer to the chosen question must fail before the right one succeeds. Both
        // posts reuse the same page.
        await find.Post(new() { ["txt_mem_id"] = id, ["ddl_passfind_q"] = "고향은?", ["txt_passfind_a"] = "서울" }, "btn_start_find");
        Assert.Contains("해당 조건에 해당하는 결과가 없습니다.", find.Html);
        await find.Post(new() { ["txt_mem_id"] = id, ["ddl_passfind_q"] = "고향은?", ["txt_passfind_a"] = "부산" }, "btn_start_find");
        // A successful find shows the member's password in the page.
        Assert.Contains("pw1234", find.Html);
    }

    [Fact]
    public async Task MemosAreSentListedReadAndDeleted()
    {
        string bno = await NewBoard(), from = Unique("ms"), to = Unique("mr");
        await Members.SignUp(bno, from, "pw1234");
        await Members.SignUp(bno, to, "pw1234");
        var sender = await Members.Login(bno, from, "pw1234");
        await sender.Get("/PelmeLor/Common/MemoSend.aspx");
        // An unknown recipient id must raise an alert. The retry on the same page then sends to
        // the real member.
        await sender.Post(new() { ["txtSendTarID"] = "nobody-" + to, ["txtSendMsgTitle"] = "안녕", ["txtSendMsgCont"] = "쪽지 내용" }, "btnMemoSend");
        Assert.NotNull(sender.Alert());
        await sender.Post(new() { ["txtSendTarID"] = to, ["txtSendMsgTitle"] = "안녕", ["txtSendMsgCont"] = "쪽지 내용" }, "btnMemoSend");

        var receiver = await Members.Login(bno, to, "pw1234");
        await receiver.Get("/PelmeLor/Common/MemoRcv.aspx");
        Assert.Contains("쪽지 내용", receiver.Html);
        // Takes the read link's postback target from the memo list. The quotes are HTML-encoded as
        // &#39; in the rendered href.
        string read = Regex.Match(receiver.Html, "__doPostBack\\(&#39;([^&]*ReadChk_[^&]*)&#39;").Groups[1].Value;
        // No fields are passed, so the postback sends only the page's own fields plus the event
        // target.
        await receiver.Post(null, eventTarget: read);
        await receiver.Get("/PelmeLor/Common/MemoRcv.aspx");
        // After reading, no memo on the list offers the read link any more.
        Assert.DoesNotContain("ReadChk_", receiver.Html);
        // The delete link is found by ChgState in its target. After that postback, the memo text
        // must be gone from the list.
        string del = Regex.Match(receiver.Html, "__doPostBack\\(&#39;([^&]*ChgState[^&]*)&#39;").Groups[1].Value;
        await receiver.Post(null, eventTarget: del);
        await receiver.Get("/PelmeLor/Common/MemoRcv.aspx");
        Assert.DoesNotContain("쪽지 내용", receiver.Html);
    }
}
