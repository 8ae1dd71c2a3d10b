<%@ Page Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.MemberPage.SuperAdminInfo" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>최고 관리자 정보</title>
<script type="text/javascript">
function AdminInfoChk() {
	var id = document.getElementById("txt_mem_id"), pw = document.getElementById("txt_mem_pwd");
	var pw2 = document.getElementById("txt_mem_pwd_re"), nm = document.getElementById("txt_mem_name");
	if (!(id.value.replace(/\s/g, "").length >= 5)) { alert("아이디는 최소 5자 이상이어야 합니다."); id.focus(); return false; }
	if (pw.value != pw2.value) { alert("입력하신 비밀번호가 서로 틀립니다."); pw.focus(); return false; }
	if (nm.value.replace(/\s/g, "") == "") { alert("이름을 입력해 주세요."); nm.focus(); return false; }
	return true;
}
</script>
</head>
<body>
<form id="SuperAdminInfo" method="post" runat="server">
<h4>최고 관리자 정보</h4>
<table>
<tr><td>아이디</td><td><asp:TextBox id="txt_mem_id" runat="server" /></td></tr>
<tr><td>비밀번호</td><td><asp:TextBox id="txt_mem_pwd" runat="server" TextMode="Password" /> (바꿀 때만 입력)</td></tr>
<tr><td>비밀번호 확인</td><td><asp:TextBox id="txt_mem_pwd_re" runat="server" TextMode="Password" /></td></tr>
<tr><td>이름</td><td><asp:TextBox id="txt_mem_name" runat="server" /></td></tr>
<tr><td>이메일</td><td><asp:TextBox id="txt_mem_email" runat="server" /></td></tr>
<tr><td colspan="2"><asp:ImageButton id="imgbtn_admin_mod" runat="server" AlternateText="수정" OnClientClick="return AdminInfoChk();" />
	<input type="button" value="닫기" onclick="self.close();"></td></tr>
</table>
</form>
<script type="text/javascript"><%# ClientScript %></script>
</body>
</html>
