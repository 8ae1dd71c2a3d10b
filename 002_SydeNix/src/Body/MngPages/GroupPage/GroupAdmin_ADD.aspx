<%@ Page Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.GroupPage.GroupAdmin_ADD" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>그룹 관리자 추가</title>
</head>
<body>
<form id="GroupAdmin_ADD" method="post" runat="server">
<b>그룹 관리자 추가</b>
<table>
<tr><td>아이디/이름 <asp:TextBox id="txt_mem_search" runat="server" Columns="12" /> <asp:Button id="btn_mem_search" runat="server" Text="검색" /></td></tr>
<tr><td><asp:ListBox id="lst_mem_list" runat="server" Rows="8" Width="240" /></td></tr>
<tr><td><asp:Button id="btn_admin_add" runat="server" Text="추가" /> <input type="button" value="닫기" onclick="window.close();"></td></tr>
</table>
</form>
</body>
</html>
