<%@ Page Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.GroupPage.GroupLevelMng_Detail" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>그룹 회원 등급 관리</title>
</head>
<body>
<form id="GroupLevelMng_Detail" method="post" runat="server">
<input type="hidden" id="hid_edit_mode" runat="server">
<b>그룹 회원 등급 관리</b>
<table>
<tr>
<td valign="top"><asp:ListBox id="lst_parent_level" runat="server" AutoPostBack="true" Rows="12" Width="180" /><br>
	<asp:Button id="btn_move_top" runat="server" Text="위로" />
	<asp:Button id="btn_move_down" runat="server" Text="아래로" /></td>
<td valign="top">
	<table>
	<tr><td>코드</td><td><asp:TextBox id="txt_level_code" runat="server" Columns="4" ReadOnly="true" /></td></tr>
	<tr><td>이름</td><td><asp:TextBox id="txt_level_name" runat="server" MaxLength="50" /></td></tr>
	</table>
	<asp:Button id="btn_level_save" runat="server" Text="회원 등급 추가" />
	<asp:Button id="btn_new_level" runat="server" Text="새 등급" Visible="false" />
	<asp:Button id="btn_parent_level_del" runat="server" Text="삭제" Visible="false" OnClientClick="return confirm('회원 등급을 삭제하시겠습니까?');" />
</td>
</tr>
</table>
<input type="button" value="닫기" onclick="window.close();">
</form>
</body>
</html>
