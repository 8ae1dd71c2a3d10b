<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.Common.CmmtDel" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>코멘트 삭제</title>
<script type="text/javascript">
function NB_CmmtDelChk() {
	var o = document.getElementById("<%= WNTxtPwd.ClientID %>");
	if (o && o.value == "") { alert("비밀번호를 입력해 주세요."); o.focus(); return false; }
	return true;
}
</script>
</head>
<body>
<form id="CmmtDel" method="post" runat="server">
<div style="display:<%= dispNotLogin %>">
<% if (WNTxtPwd.Visible) { %>코멘트 비밀번호: <% } else { %>코멘트를 삭제하시겠습니까? <% } %><asp:TextBox id="WNTxtPwd" runat="server" TextMode="Password" />
<asp:ImageButton id="WBImgDelOk" runat="server" AlternateText="삭제" OnClientClick="return NB_CmmtDelChk();" />
<a href="javascript:self.close();">닫기</a>
</div>
<div style="display:<%= dispLogin %>">
코멘트가 삭제되었습니다. <a href="javascript:self.close();">닫기</a>
</div>
<script type="text/javascript">
if ("<%= dispLogin %>" == "") { if (window.opener) window.opener.location.reload(); self.close(); }
</script>
</form>
</body>
</html>
