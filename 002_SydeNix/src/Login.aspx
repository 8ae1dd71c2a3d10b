<%@ Page Language="C#" AutoEventWireup="false" Inherits="SydeNix.Login" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>관리자 로그인</title>
<script type="text/javascript">
function Validation(oId, oPwd) {
	if (oId.value == "" || oPwd.value == "") { alert("아이디 / 비밀번호를 입력해 주세요."); return false; }
	return true;
}
function ErrInputProc(oId) { if (oId && oId.value == "") oId.focus(); }
</script>
</head>
<body id="body_login_form" runat="server">
<form id="Login" method="post" runat="server">
<h3>관리자 로그인</h3>
<table>
<tr><td>아이디</td><td><asp:TextBox id="txt_mem_id" runat="server" Enabled="false" /></td></tr>
<tr><td>비밀번호</td><td><asp:TextBox id="txt_mem_pwd" runat="server" TextMode="Password" Enabled="false" /></td></tr>
<tr><td colspan="2"><asp:CheckBox id="chk_id_save" runat="server" Text="아이디 저장" /></td></tr>
<tr><td colspan="2"><asp:ImageButton id="ibtn_login_ok" runat="server" AlternateText="로그인" /></td></tr>
</table>
<asp:Label id="lbl_login_msg" runat="server" />
</form>
</body>
</html>
