<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.Common.PrivateWin" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>비밀글</title>
<script type="text/javascript">
function NB_PrivateChk() {
	var o = document.getElementById("<%= txtPwd.ClientID %>");
	if (o.value == "") { alert("비밀번호를 입력해 주세요."); o.focus(); return false; }
	return true;
}
</script>
</head>
<body>
<form id="PrivateWin" method="post" runat="server">
<div>비밀글입니다. 비밀번호를 입력해 주세요.</div>
<asp:TextBox id="txtPwd" runat="server" TextMode="Password" />
<asp:Button id="btnSend" runat="server" Text="확인" OnClientClick="return NB_PrivateChk();" />
<asp:LinkButton id="lnk_go_back" runat="server" Text="목록으로" />
</form>
</body>
</html>
