<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.Report.BoardReport" %>
<%@ Register TagPrefix="uc" TagName="Report_MC" Src="Report_MC.ascx" %>
<uc:Report_MC id="Report_MC1" runat="server" />
<p>게시판 <asp:DropDownList id="ddlBoardList" runat="server" AutoPostBack="true" /></p>
<table>
<tr><td>전체 글</td><td><asp:Literal id="ltrTotalCount" runat="server" /></td></tr>
<tr><td>오늘 작성 / 조회</td><td><asp:Literal id="ltrTodayWrite" runat="server" /> / <asp:Literal id="ltrTodayRead" runat="server" /></td></tr>
<tr><td>이번 달 작성 / 조회</td><td><asp:Literal id="ltrMonthWrite" runat="server" /> / <asp:Literal id="ltrMonthRead" runat="server" /></td></tr>
</table>
<p>
<asp:LinkButton id="lnkPrevMonth" runat="server" Text="&lt; 이전 달" />
<b><asp:Label id="lblCurrMonth" runat="server" /></b>
<asp:LinkButton id="lnkNextMonth" runat="server" Text="다음 달 &gt;" />
</p>
<table id="tblMonthView" runat="server" width="100%"></table>
