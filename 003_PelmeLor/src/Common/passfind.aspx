<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.Common.PassFind" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>비밀번호 찾기</title>
<script type="text/javascript">
function NB_PassFindChk() {
	var oId = document.getElementById("<%= txt_mem_id.ClientID %>"), oA = document.getElementById("<%= txt_passfind_a.ClientID %>");
	if (oId.value.replace(/\s/g, "") == "") { alert("아이디를 입력해 주세요."); oId.focus(); return false; }
	if (oA.value.replace(/\s/g, "") == "") { alert("답을 입력해 주세요."); oA.focus(); return false; }
	return true;
}
</script>
</head>
<body>
<form id="passfind" method="post" runat="server">
<h3>비밀번호 찾기</h3>
<table>
<tr><td>아이디</td><td><asp:TextBox id="txt_mem_id" runat="server" /></td></tr>
<tr><td>질문</td><td><asp:DropDownList id="ddl_passfind_q" runat="server" /></td></tr>
<tr><td>답</td><td><asp:TextBox id="txt_passfind_a" runat="server" /></td></tr>
<tr><td colspan="2"><asp:ImageButton id="btn_start_find" runat="server" AlternateText="찾기" OnClientClick="return NB_PassFindChk();" /> <a href="javascript:self.close();">닫기</a></td></tr>
</table>
<div><asp:Literal id="ltr_result" runat="server" /></div>
</form>
</body>
</html>
