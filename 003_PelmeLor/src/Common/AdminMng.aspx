<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.Common.AdminMng" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>관리자</title>
<script type="text/javascript">
function AdminLoginChk() {
	var oId = document.getElementById("WNTxtAdminID"), oPwd = document.getElementById("WNTxtAdminPwd");
	if (oId && oPwd && (oId.value == "" || oPwd.value == "")) { alert("아이디 / 비밀번호를 입력해 주세요."); return false; }
	return true;
}
</script>
</head>
<body>
<form id="AdminMng" method="post" runat="server">
<asp:Panel id="pnl_logined" runat="server">
<h3>관리자 로그인</h3>
<table>
<tr><td>아이디</td><td><asp:TextBox id="WNTxtAdminID" runat="server" /></td></tr>
<tr><td>비밀번호</td><td><asp:TextBox id="WNTxtAdminPwd" runat="server" TextMode="Password" /></td></tr>
<tr><td colspan="2"><asp:ImageButton id="WNIMGBtnLoginOK" runat="server" AlternateText="로그인" OnClientClick="return AdminLoginChk();" /></td></tr>
</table>
</asp:Panel>
<asp:Panel id="pnl_logouted" runat="server">
<table id="tbl_login_after" runat="server">
<tr><td>관리자로 로그인되어 있습니다.</td></tr>
<tr><td><asp:ImageButton id="WNIMGBtnAdminAccess" runat="server" AlternateText="관리 화면" /></td></tr>
</table>
</asp:Panel>
<input type="button" value="닫기" onclick="self.close();">
</form>
<script type="text/javascript">
<%= ClientScript %>
</script>
</body>
</html>
