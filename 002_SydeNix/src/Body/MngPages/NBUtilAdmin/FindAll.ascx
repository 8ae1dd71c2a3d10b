<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.NBUtilAdmin.FindAll" %>
<table>
<tr><td>작성자</td><td><asp:TextBox id="txt_writer" runat="server" /></td>
	<td>아이디</td><td><asp:TextBox id="txt_mem_id" runat="server" /></td></tr>
<tr><td>이메일</td><td><asp:TextBox id="txt_email" runat="server" /></td>
	<td>IP</td><td><asp:TextBox id="txt_writer_ip" runat="server" /></td></tr>
<tr><td>제목</td><td><asp:TextBox id="txt_subject" runat="server" /></td>
	<td>내용</td><td><asp:TextBox id="txt_content" runat="server" /></td></tr>
<tr><td>게시판별 개수</td><td>
	<asp:DropDownList id="ddl_top_limit" runat="server">
		<asp:ListItem Value="10">10</asp:ListItem>
		<asp:ListItem Value="50">50</asp:ListItem>
		<asp:ListItem Value="100">100</asp:ListItem>
		<asp:ListItem Value="0">전체</asp:ListItem>
	</asp:DropDownList></td>
	<td colspan="2"><asp:ImageButton id="imgbtn_start_find" runat="server" AlternateText="검색" /></td></tr>
</table>
<asp:DataGrid id="dFindAll" runat="server" AutoGenerateColumns="false">
	<Columns>
		<asp:BoundColumn DataField="board_name" HeaderText="게시판" />
		<asp:BoundColumn DataField="subject" HeaderText="제목" />
		<asp:BoundColumn DataField="write_date" HeaderText="작성일" />
	</Columns>
</asp:DataGrid>
