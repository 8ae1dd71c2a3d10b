<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.MemberPage.MemEtcForm" %>
<%@ Register TagPrefix="uc" TagName="MemberPage_MC" Src="MemberPage_MC.ascx" %>
<uc:MemberPage_MC id="MemberPage_MC1" runat="server" />
<table>
<tr><td>그룹 코드</td><td><asp:TextBox id="txt_group_code" runat="server" Columns="5" /></td></tr>
<tr><td>그룹 이름</td><td><asp:TextBox id="txt_group_name" runat="server" Columns="30" /></td></tr>
<tr><td colspan="2"><asp:ImageButton id="ibtn_group_add" runat="server" AlternateText="그룹 추가" /></td></tr>
</table>
<asp:DataGrid id="dGroupList" runat="server" AutoGenerateColumns="false">
	<Columns>
		<asp:BoundColumn DataField="group_code" HeaderText="코드" />
		<asp:BoundColumn DataField="group_name" HeaderText="그룹 이름" />
	</Columns>
</asp:DataGrid>
