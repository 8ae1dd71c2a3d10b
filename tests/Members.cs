// Members as the board's sign-up page makes them.
public static class Members
{
    public static async Task<WebForm> SignUp(string bno, string id, string password)
    {
        var web = new WebForm();
        await web.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=JOIN");
        await web.Post(new()
        {
            ["WNTxtLoginId"] = id, ["WNTxtLoginPwd"] = password, ["WNTxtPwdConfirm"] = password,
            ["WNTxtMbName"] = "회원" + id, ["WNTxtEmail"] = id + "@example.com", ["HNHidIDValidChk"] = "1",
        }, "WBBtnSave");
        return web;
    }
}
