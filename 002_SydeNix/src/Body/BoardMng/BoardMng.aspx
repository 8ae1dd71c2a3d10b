<%@ Page Language="C#" AutoEventWireup="false" EnableEventValidation="false" Inherits="SydeNix.Body.BoardMng.BoardMng" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>PelmeLor 관리자</title>
<style type="text/css">.graph_color { background-color: #5b7fc7; height: 10px; } .graph_color2 { background-color: #e0913a; height: 10px; }</style>
<script type="text/javascript">
function AdminInfoWinOpen() { window.open("../MngPages/MemberPage/SuperAdminInfo.aspx", "AdminInfo", "width=500,height=400"); }
</script>
</head>
<body>
<form id="BoardMng" method="post" runat="server">
<input type="hidden" id="hid_mem_url" runat="server">
<input type="hidden" id="hid_group_url" runat="server">
<input type="hidden" id="hid_board_url" runat="server">
<table width="100%">
<tr><td colspan="2">
	<b>PelmeLor 관리자</b> | <asp:Literal id="ltr_now_date" runat="server" /> |
	<asp:Label id="lbl_admin_id" runat="server" /> (<asp:Label id="lbl_admin_level" runat="server" />)
	<asp:LinkButton id="btnSignOut" runat="server" Text="로그아웃" /><br>
	<asp:HyperLink id="hyp_mem_mng" runat="server" Text="회원 관리" /> |
	<asp:HyperLink id="hyp_group_add" runat="server" NavigateUrl="BoardMng.aspx?pgc=GroupPage/GroupMng.ascx" Text="그룹 관리" /> |
	<asp:HyperLink id="hyp_board_create" runat="server" NavigateUrl="BoardMng.aspx?pgc=GroupPage/BoardCreate.ascx" Text="게시판 생성" /> |
	<asp:HyperLink id="hyp_level_mng" runat="server" NavigateUrl="BoardMng.aspx?pgc=GroupPage/GroupMng.ascx" Text="레벨 관리" /> |
	<asp:HyperLink id="hyp_db_backup" runat="server" NavigateUrl="BoardMng.aspx?pgc=NBUtilAdmin/DBBackup.ascx" Text="DB 백업" /> |
	<asp:HyperLink id="hyp_db_state" runat="server" NavigateUrl="BoardMng.aspx?pgc=NBUtilAdmin/DBState.ascx" Text="DB 상태" /> |
	<asp:HyperLink id="hyp_file_arrange" runat="server" NavigateUrl="BoardMng.aspx?pgc=NBUtilAdmin/FileArrange.ascx" Text="첨부파일 정리" /> |
	<asp:HyperLink id="hyp_find_all" runat="server" NavigateUrl="BoardMng.aspx?pgc=NBUtilAdmin/FindAll.ascx" Text="전체 검색" /> |
	<asp:HyperLink id="hyp_report" runat="server" Text="통계" /> |
	<asp:HyperLink id="hyp_pelmelor_cfg" runat="server" Text="환경 설정" /> |
	<asp:HyperLink id="hyp_board_manual" runat="server" Target="_blank" Text="도움말" /> <a href="<%= ManualPageUrl %>" target="_blank">매뉴얼</a>
	<br>버전: 프로그램 <asp:Literal id="ltr_appversion_info" runat="server" /> / DB <asp:Literal id="ltr_dbversion_info" runat="server" />
</td></tr>
<tr>
<td valign="top" width="200" <%= pbVisibleStyle %>>
	<asp:Table id="tbl_board_list" runat="server" />
</td>
<td valign="top">
	<h3><asp:Label id="lbl_page_name" runat="server" /></h3>
	<asp:Panel id="pnl_auth_deny" runat="server" Visible="false">권한이 없습니다.</asp:Panel>
	<asp:PlaceHolder id="plc_page_cont" runat="server" />
</td>
</tr>
</table>
</form>
</body>
</html>
