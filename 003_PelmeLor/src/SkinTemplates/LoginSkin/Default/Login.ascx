<%@ Control Language="C#" AutoEventWireup="false" Inherits="PelmeLor.Login" %>
<script type="text/javascript">
function Login_ValidationChk() {
	var oId = document.getElementById("<%= WNTxtId.ClientID %>"), oPwd = document.getElementById("<%= WNTxtPwd.ClientID %>");
	if (oId.value.replace(/\s/g, "") == "") { alert("아이디를 입력해 주세요."); oId.focus(); return false; }
	if (oPwd.value == "") { alert("비밀번호를 입력해 주세요."); oPwd.focus(); return false; }
	return true;
}
function NB_PassFind() { window.open("Common/passfind.aspx", "NBPassFind", "width=400,height=300"); }
</script>
<div><%= BoardTitleContent %></div>
<table border="1" cellspacing="0" cellpadding="3">
<tr><td>아이디</td><td><asp:TextBox id="WNTxtId" runat="server" /></td></tr>
<tr><td>비밀번호</td><td><asp:TextBox id="WNTxtPwd" runat="server" TextMode="Password" /></td></tr>
<tr><td colspan="2"><asp:CheckBox id="WNChkIDSave" runat="server" Text="아이디 저장" /></td></tr>
<tr><td colspan="2">
<asp:ImageButton id="WBImgLoginOk" runat="server" AlternateText="로그인" />
<asp:HyperLink id="lnk_login_cancel" runat="server" Text="취소" />
<a href="<%= MemJoinLink %>">회원가입</a>
<asp:Label id="lbl_passfind" runat="server"><a href="javascript:NB_PassFind();">비밀번호 찾기</a></asp:Label>
</td></tr>
</table>
