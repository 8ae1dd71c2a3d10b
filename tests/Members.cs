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

// Posts as the board's write page makes them.
public static class Posts
{
    public static async Task<WebForm> WriteAsGuest(string bno, string subject, string content)
    {
        var web = new WebForm();
        await web.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=WRITE");
        await web.Post(new()
        {
            ["WNTxtName"] = "손님", ["WNTxtPwd"] = "1111", ["WNTxtEmail"] = "guest@example.com",
            ["WNTxtSubject"] = subject, ["WNTxtContent"] = content,
        }, "WBImgSave");
        return web;
    }
}
