<%@ Page Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.MemberPage.ReplaceStr" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>치환 문자열</title>
<script type="text/javascript">
function SetReplaceStr(sTarId, sStr) {
	if (!opener || opener.closed) { alert("입력할 창이 없습니다."); return; }
	var o = opener.document.getElementById(sTarId);
	if (!o) { alert("입력할 항목을 찾을 수 없습니다."); return; }
	if (typeof o.selectionStart == "number") {
		var p = o.selectionStart;
		o.value = o.value.substring(0, p) + sStr + o.value.substring(o.selectionEnd);
	} else {
		o.value += sStr;
	}
	o.focus();
}
</script>
</head>
<body>
<form id="ReplaceStr" method="post" runat="server">
<h4>치환 문자열 넣기</h4>
<table>
<tr><td>회원번호</td><td><asp:LinkButton id="lnk_guest_no" runat="server" Text="<#guest_no#>" /></td></tr>
<tr><td>아이디</td><td><asp:LinkButton id="lnk_mem_id" runat="server" Text="<#mem_id#>" /></td></tr>
<tr><td>비밀번호</td><td><asp:LinkButton id="lnk_mem_pwd" runat="server" Text="<#mem_pwd#>" /></td></tr>
<tr><td>이름</td><td><asp:LinkButton id="lnk_mem_name" runat="server" Text="<#mem_name#>" /></td></tr>
<tr><td>이메일</td><td><asp:LinkButton id="lnk_mem_email" runat="server" Text="<#mem_email#>" /></td></tr>
<tr><td>닉네임</td><td><asp:LinkButton id="lnk_nick_name" runat="server" Text="<#nick_name#>" /></td></tr>
</table>
<input type="button" value="닫기" onclick="self.close();">
</form>
<script type="text/javascript"><%# ClientScriptCode %></script>
</body>
</html>
