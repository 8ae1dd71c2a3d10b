// The memo pop-up and the IP block run only behind the licence stamp, which stays in force; a test
// page in the site calls them directly, as the board pages would behind it.
public class BehindLicenceTests
{
    [Fact]
    public async Task MemoPopupShowsTheNewestUnreadMemoAndIpBlockMatchesPatterns()
    {
        string page = WebForm.SitePath("PelmeLor", "BehindLicenceTest.aspx");
        File.Copy(Path.Combine(AppContext.BaseDirectory, "BehindLicence.aspx"), page, true);
        try
        {
            var admin = await Site.Admin();
            string bno = await AdminGroupTests.NewBoard(admin, await AdminGroupTests.NewGroup(admin, "그룹" + DateTime.Now.Ticks % 100000), "게시판" + DateTime.Now.Ticks % 100000);
            string from = "mf" + DateTime.Now.Ticks % 100000, to = "mt" + DateTime.Now.Ticks % 100000;
            await Members.SignUp(bno, from, "pw1234");
            await Members.SignUp(bno, to, "pw1234");
            var sender = await Members.Login(bno, from, "pw1234");
            await sender.Get("/PelmeLor/Common/MemoSend.aspx");
            await sender.Post(new() { ["txtSendTarID"] = to, ["txtSendMsgTitle"] = "팝업 제목", ["txtSendMsgCont"] = "팝업 내용" }, "btnMemoSend");

            var receiver = await Members.Login(bno, to, "pw1234");
            await receiver.Get($"/PelmeLor/BehindLicenceTest.aspx?bno={bno}&cut=192.168.100.*");
            Assert.Contains($"memo:True|<b>{from}</b>님이 보낸 쪽지|제목 : 팝업 제목<br><br>팝업 내용<br>", receiver.Html);
            Assert.Contains("blocked:False", receiver.Html);
            await receiver.Get($"/PelmeLor/BehindLicenceTest.aspx?bno={bno}&cut=10.0.0.1;127.0.0.*");
            Assert.Contains("blocked:True", receiver.Html);
        }
        finally { File.Delete(page); }
    }
}
