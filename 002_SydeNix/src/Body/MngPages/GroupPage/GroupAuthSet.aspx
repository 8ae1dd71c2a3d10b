<%@ Page Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.GroupPage.GroupAuthSet1" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>그룹 권한 설정</title>
</head>
<body>
<form id="GroupAuthSet" method="post" runat="server">
<b>그룹 권한 설정</b>
<table>
<tr><td>사용 가능한 권한</td><td></td><td>허용된 권한</td></tr>
<tr>
<td><asp:ListBox id="lst_enable_auth_code" runat="server" SelectionMode="Multiple" Rows="12" Width="200" /></td>
<td><asp:Button id="btn_in_auth" runat="server" Text="추가 &gt;" /><br><br><asp:Button id="btn_out_aith" runat="server" Text="&lt; 제거" /></td>
<td><asp:ListBox id="lst_sel_auth_code" runat="server" SelectionMode="Multiple" Rows="12" Width="200" /></td>
</tr>
<tr><td colspan="3"><input type="button" value="닫기" onclick="window.close();"></td></tr>
</table>
</form>
</body>
</html>
