<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.MemberPage.PointCfg" %>
<%@ Register TagPrefix="uc" TagName="MemberPage_MC" Src="MemberPage_MC.ascx" %>
<uc:MemberPage_MC id="MemberPage_MC1" runat="server" />
<table>
<tr><td>글쓰기 포인트</td><td><asp:TextBox id="ntxt_write_point" runat="server" Columns="6" /> 점</td></tr>
<tr><td>댓글 쓰기 포인트</td><td><asp:TextBox id="ntxt_cmmt_write_point" runat="server" Columns="6" /> 점</td></tr>
<tr><td>답글 쓰기 포인트</td><td><asp:TextBox id="ntxt_reply_write_point" runat="server" Columns="6" /> 점</td></tr>
<tr><td colspan="2"><asp:ImageButton id="imgbtn_save" runat="server" AlternateText="저장" /></td></tr>
</table>
