<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.BoardPage.BoardCategorySet" %>
<%@ Register TagPrefix="uc" TagName="BoardPage_MC" Src="BoardPage_MC.ascx" %>
<uc:BoardPage_MC id="BoardPage_MC1" runat="server" />
<%-- old in-page menu: declared in code, no handlers; BoardPage_MC is the menu --%>
<asp:LinkButton id="lnk_board_info" runat="server" Visible="false" />
<asp:LinkButton id="lnk_basic_set" runat="server" Visible="false" />
<asp:LinkButton id="lnk_display_set" runat="server" Visible="false" />
<asp:LinkButton id="lnk_design_set" runat="server" Visible="false" />
<asp:LinkButton id="lnk_level_set" runat="server" Visible="false" />
<asp:LinkButton id="lnk_category_mng" runat="server" Visible="false" />
<asp:DataGrid id="dGroupList" runat="server" AutoGenerateColumns="false" DataKeyField="cat_code" CellPadding="3">
	<Columns>
		<asp:BoundColumn DataField="cat_code" HeaderText="코드" ReadOnly="true" />
		<asp:TemplateColumn HeaderText="카테고리 이름">
			<ItemTemplate><%# Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem, "cat_name"))) %></ItemTemplate>
			<EditItemTemplate><asp:TextBox id="txt_cat_name_edit" runat="server" MaxLength="50" Text='<%# DataBinder.Eval(Container.DataItem, "cat_name") %>' /></EditItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="content_cnt" HeaderText="글 수" ReadOnly="true" />
		<asp:EditCommandColumn HeaderText="수정" EditText="수정" UpdateText="저장" CancelText="취소" />
		<asp:TemplateColumn HeaderText="삭제">
			<ItemTemplate><asp:LinkButton id="lnk_cat_del" runat="server" CommandName="Delete" Text="삭제" OnClientClick="return confirm('카테고리를 삭제하시겠습니까?');" /></ItemTemplate>
		</asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
미분류 글: <asp:Literal id="ltr_none_cat" runat="server" />
<br><br>
<b>카테고리 추가</b>
<table>
<tr><td>코드</td><td><asp:TextBox id="txt_cat_code" runat="server" Columns="4" ReadOnly="true" /></td></tr>
<tr><td>이름</td><td><asp:TextBox id="txt_cat_name" runat="server" MaxLength="50" /></td></tr>
<tr><td colspan="2"><asp:ImageButton id="imgbtn_cat_add" runat="server" AlternateText="카테고리 추가" /></td></tr>
</table>
<br>
<b>카테고리 글 이동</b>
<table>
<tr><td><asp:DropDownList id="ddl_src_cat" runat="server" /> 의 글을 <asp:DropDownList id="ddl_tar_cat" runat="server" /> 로
	<asp:ImageButton id="imgbtn_cat_move" runat="server" AlternateText="이동" /></td></tr>
</table>
