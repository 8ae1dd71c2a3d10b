<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.CommonPage.TotalState" %>
<table>
<tr><td>DB 사용량</td><td><asp:Literal id="ltr_db_use_size" runat="server" /></td></tr>
<tr><td>파일 사용량</td><td><asp:Literal id="ltr_file_use_size" runat="server" /><asp:Literal id="ltr_file_up_path" runat="server" /></td></tr>
<tr><td>회원 (오늘 / 전체)</td><td><asp:Literal id="ltr_guest_join_cnt" runat="server" /></td></tr>
</table>
<asp:DataGrid id="dBoardState" runat="server" AutoGenerateColumns="false">
	<Columns>
		<asp:BoundColumn DataField="board_no" HeaderText="번호" />
		<asp:BoundColumn DataField="group_name" HeaderText="그룹" />
		<asp:BoundColumn DataField="board_name" HeaderText="게시판" />
		<asp:BoundColumn DataField="write_cnt" HeaderText="글 (오늘 / 전체)" />
		<asp:BoundColumn DataField="visit_cnt" HeaderText="방문 (오늘 / 전체)" />
	</Columns>
</asp:DataGrid>
