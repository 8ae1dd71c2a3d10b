<%@ Control Language="C#" AutoEventWireup="false" Inherits="PelmeLor.Delete" %>
<script type="text/javascript">
function NB_DeleteOk() {
	var o = document.getElementById("<%= txt_pwd.ClientID %>");
	if (o && o.value.replace(/\s/g, "") == "") { alert("비밀번호를 입력해 주세요."); o.focus(); return false; }
	return confirm("이 글을 삭제하시겠습니까?");
}
</script>
<div><%= BoardTitleContent %></div>
<table border="1" cellspacing="0" cellpadding="3">
<tr><td colspan="2">글을 삭제하려면 비밀번호를 입력해 주세요.</td></tr>
<tr><td>비밀번호</td><td><asp:TextBox id="txt_pwd" runat="server" TextMode="Password" /></td></tr>
<tr><td colspan="2">
<asp:ImageButton id="btn_del_ok" runat="server" AlternateText="삭제" />
<asp:HyperLink id="lnk_delete_cancel" runat="server" Text="취소" />
</td></tr>
</table>
