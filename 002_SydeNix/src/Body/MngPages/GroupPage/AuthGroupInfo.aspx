<%@ Page Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.GroupPage.AuthGroupInfo1" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>권한 그룹 관리</title>
<script type="text/javascript">
function WinOpenSimple(sUrl, sName, sOpt) { window.open(sUrl, sName, sOpt); return false; }
</script>
</head>
<body>
<form id="AuthGroupInfo" method="post" runat="server">
<input type="hidden" id="hid_edit_mode" runat="server">
<b>권한 그룹 관리</b> <asp:Button id="btn_group_auth_set" runat="server" Text="그룹 권한 설정" />
<table>
<tr>
<td valign="top">권한 그룹<br><asp:ListBox id="lst_auth_group" runat="server" AutoPostBack="true" Rows="10" Width="180" /></td>
<td valign="top">
	<table>
	<tr><td>코드</td><td><asp:TextBox id="txt_auth_group_code" runat="server" Columns="5" ReadOnly="true" /></td></tr>
	<tr><td>이름</td><td><asp:TextBox id="txt_auth_group_name" runat="server" MaxLength="50" /></td></tr>
	</table>
	<asp:Button id="btn_auth_group_save" runat="server" Text="권한 그룹 추가" />
	<asp:Button id="btn_new_authgroup" runat="server" Text="새 권한 그룹" Visible="false" />
	<asp:Button id="btn_auth_group_del" runat="server" Text="권한 그룹 삭제" Visible="false" OnClientClick="return confirm('권한 그룹을 삭제하시겠습니까?');" />
</td>
</tr>
</table>
<table>
<tr><td>사용 가능한 권한</td><td></td><td>포함된 권한</td></tr>
<tr>
<td><asp:ListBox id="lst_enable_auth_code" runat="server" SelectionMode="Multiple" Rows="12" Width="200" /></td>
<td><asp:Button id="btn_auth_code_add" runat="server" Text="추가 &gt;" /><br><br><asp:Button id="btn_auth_code_del" runat="server" Text="&lt; 제거" /></td>
<td><asp:ListBox id="lst_sel_auth_code" runat="server" SelectionMode="Multiple" Rows="12" Width="200" /></td>
</tr>
</table>
<input type="button" value="닫기" onclick="window.close();">
</form>
</body>
</html>
