<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.GroupPage.GroupMng" %>
<asp:DataGrid id="dGroupList" runat="server" AutoGenerateColumns="false" DataKeyField="group_code" CellPadding="3">
	<Columns>
		<asp:BoundColumn DataField="group_code" HeaderText="코드" ReadOnly="true" />
		<asp:TemplateColumn HeaderText="그룹 이름">
			<ItemTemplate><a href='BoardMng.aspx?pgc=GroupPage/GroupBoardCfg.ascx&amp;gno=<%# Server.UrlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem, "group_code"))) %>'><%# Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem, "group_name"))) %></a></ItemTemplate>
			<EditItemTemplate><asp:TextBox id="txt_group_name_edit" runat="server" MaxLength="50" Text='<%# DataBinder.Eval(Container.DataItem, "group_name") %>' /></EditItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="board_cnt" HeaderText="게시판 수" ReadOnly="true" />
		<asp:EditCommandColumn HeaderText="수정" EditText="수정" UpdateText="저장" CancelText="취소" />
		<asp:TemplateColumn HeaderText="삭제">
			<ItemTemplate><asp:LinkButton id="lnk_group_del" runat="server" CommandName="Delete" Text="삭제" OnClientClick="return confirm('그룹을 삭제하시겠습니까?');" /></ItemTemplate>
		</asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
<asp:DropDownList id="ddl_group_open_edit" runat="server" Visible="false" />
<asp:PlaceHolder id="plc_GroupAdd" runat="server">
<br>
<b>그룹 추가</b>
<table>
<tr><td>그룹 코드</td><td><asp:TextBox id="txt_group_code" runat="server" Columns="5" ReadOnly="true" /></td></tr>
<tr><td>그룹 이름</td><td><asp:TextBox id="txt_group_name" runat="server" MaxLength="50" /></td></tr>
<tr><td colspan="2"><asp:ImageButton id="ibtn_group_add" runat="server" AlternateText="그룹 추가" /></td></tr>
</table>
</asp:PlaceHolder>
