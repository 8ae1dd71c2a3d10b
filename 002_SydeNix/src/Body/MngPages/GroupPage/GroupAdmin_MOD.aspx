<%@ Page Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.GroupPage.GroupAdmin_MOD" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>그룹 관리자 수정</title>
</head>
<body>
<form id="GroupAdmin_MOD" method="post" runat="server">
<b>그룹 관리자 수정</b>
<table>
<tr><td colspan="2"><asp:CheckBox id="chk_group_admin" runat="server" Text="그룹 관리자" /></td></tr>
<tr><td>허용 권한</td><td><asp:DropDownList id="ddl_allow_authgroup" runat="server" /></td></tr>
<tr><td>거부 권한</td><td><asp:DropDownList id="ddl_deny_authgroup" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Button id="btn_save" runat="server" Text="저장" /> <input type="button" value="닫기" onclick="window.close();"></td></tr>
</table>
</form>
</body>
</html>
