<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.Report.MemberReport" %>
<%@ Register TagPrefix="uc" TagName="Report_MC" Src="Report_MC.ascx" %>
<uc:Report_MC id="Report_MC1" runat="server" />
<table>
<tr><td>전체 회원</td><td><asp:Literal id="ltrTotalMemCount" runat="server" /></td></tr>
<tr><td>오늘 가입 / 접속</td><td><asp:Literal id="ltrTodayJoin" runat="server" /> / <asp:Literal id="ltrTodayContact" runat="server" /></td></tr>
<tr><td>이번 달 가입 / 접속</td><td><asp:Literal id="ltrMonthJoin" runat="server" /> / <asp:Literal id="ltrMonthContact" runat="server" /></td></tr>
</table>
<p>
<asp:LinkButton id="lnkPrevMonth" runat="server" Text="&lt; 이전 달" />
<b><asp:Label id="lblCurrMonth" runat="server" /></b>
<asp:LinkButton id="lnkNextMonth" runat="server" Text="다음 달 &gt;" />
</p>
<table id="tblMonthView" runat="server" width="100%"></table>
