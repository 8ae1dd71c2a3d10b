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

    public static async Task<WebForm> Login(string bno, string id, string password)
    {
        var web = new WebForm();
        await web.Get($"/PelmeLor/Board.aspx?bno={bno}&mode=LOGIN");
        await web.Post(new() { ["WNTxtId"] = id, ["WNTxtPwd"] = password }, "WBImgLoginOk");
        return web;
    }
}

// Posts as the board's write page makes them.
public static class Posts
{
    public static async Task<WebForm> WriteAsGuest(string bno, string subject, string content, string query = "mode=WRITE",
        Dictionary<string, string> more = null)
    {
        var web = new WebForm();
        await web.Get($"/PelmeLor/Board.aspx?bno={bno}&" + query);
        var fields = new Dictionary<string, string>
        {
            ["WNTxtName"] = "손님", ["WNTxtPwd"] = "1111", ["WNTxtEmail"] = "guest@example.com",
            ["WNTxtSubject"] = subject, ["WNTxtContent"] = content,
        };
        foreach (var f in more ?? new()) fields[f.Key] = f.Value;
        await web.Post(fields, "WBImgSave");
        return web;
    }

    // A member's post with attachments, on the page web is at (the write or modify page); the form has
    // two upload rows, so two descriptions go with it.
    public static async Task WithFiles(WebForm web, string subject, string content, string desc, params (string FileName, byte[] Data)[] files) =>
        await web.Post(new() { ["WNTxtSubject"] = subject, ["WNTxtContent"] = content, ["WNTxtEmail"] = "member@example.com", ["NBFileUp_Desc"] = WebForm.Many(desc, "") },
            "WBImgSave", null, files.Select(f => ("NBFileUp_File", f.FileName, f.Data)).ToArray());

    public static int Idx(string bno, string subject) =>
        Convert.ToInt32(Site.Scalar(Site.DbName, $"SELECT MAX(idx_no) FROM NB_BoardData_{bno} WHERE subject = N'{subject}'"));
}
