<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.GroupPage.GroupPointCfg" %>
<%@ Register TagPrefix="uc" TagName="GroupPage_MC" Src="GroupPage_MC.ascx" %>
<uc:GroupPage_MC id="GroupPage_MC1" runat="server" />
<table>
<tr><td>전체 설정 따르기</td><td><asp:CheckBox id="xchk_inherit_point" runat="server" Text="전체 포인트 설정 사용" /></td></tr>
<tr><td>글 쓰기 포인트</td><td><asp:TextBox id="ntxt_write_point" runat="server" Columns="6" /></td></tr>
<tr><td>코멘트 쓰기 포인트</td><td><asp:TextBox id="ntxt_cmmt_write_point" runat="server" Columns="6" /></td></tr>
<tr><td>답글 쓰기 포인트</td><td><asp:TextBox id="ntxt_reply_write_point" runat="server" Columns="6" /></td></tr>
<tr><td colspan="2"><asp:ImageButton id="imgbtn_save" runat="server" AlternateText="저장" /></td></tr>
</table>
<%-- chk_inherit_point: declared in code, not a column of the loaded row; kept out of the top-level control scan --%>
<asp:PlaceHolder id="plh_unused" runat="server" Visible="false"><asp:CheckBox id="chk_inherit_point" runat="server" /></asp:PlaceHolder>
