<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.GroupPage.BoardCreate" %>
<%@ Register TagPrefix="uc" TagName="GroupPage_MC" Src="GroupPage_MC.ascx" %>
<uc:GroupPage_MC id="GroupPage_MC1" runat="server" />
<table>
<tr><td>게시판 이름</td><td><asp:TextBox id="txt_board_name" runat="server" MaxLength="50" /></td></tr>
<tr><td>초기 설정</td><td>
	<asp:RadioButtonList id="rdo_init_cfg" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal">
		<asp:ListItem Value="0" Selected="True">기본 설정</asp:ListItem>
		<asp:ListItem Value="1">다른 게시판 설정 적용</asp:ListItem>
		<asp:ListItem Value="2">설정 XML 파일</asp:ListItem>
	</asp:RadioButtonList>
	<asp:DropDownList id="ddl_board_list" runat="server" />
	<asp:DropDownList id="ddl_cfg_xml" runat="server" />
</td></tr>
<tr><td colspan="2"><asp:ImageButton id="imgbtn_create" runat="server" AlternateText="게시판 생성" /></td></tr>
</table>
