<%@ Page Language="C#" %>
<%@ Import Namespace="BoardLib" %>
<script runat="server">
// Test page (copied into the site by BehindLicenceTests): calls what the board pages run only
// behind the licence stamp, which stays in force. ?bno=<board>&cut=<blocked addresses>
void Page_Load(object sender, EventArgs e) {
	string bno = Request.QueryString["bno"];
	NBLib.CurBoardCfg cfg = new NBLib.CurBoardCfg();
	NBUtil.GetData_BoardCfg(ref cfg, bno, "LIST", "0");
	cfg.bnc_memo_use = "1";
	EeekSoft.Web.PopupWin popup = new EeekSoft.Web.PopupWin();
	NBPreProc.ShowMemoPopup(cfg, bno, popup);
	Response.Write("memo:" + popup.Visible + "|" + popup.Title + "|" + popup.Message + "\n");
	cfg.bnc_cut_ip_use = "1";
	cfg.bnc_cut_ip = Request.QueryString["cut"];
	Response.Write("blocked:" + NBUtil.DoIPChk(cfg, bno) + "\n");
	Response.End();
}
</script>
