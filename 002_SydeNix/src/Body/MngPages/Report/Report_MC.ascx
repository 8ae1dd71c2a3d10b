<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.Report.Report_MC" %>
<div>
<asp:HyperLink id="hyp_mem_report" runat="server" NavigateUrl="BoardMng.aspx?pgc=Report/MemberReport.ascx" Text="회원 통계" /> |
<asp:HyperLink id="hyp_board_report" runat="server" NavigateUrl="BoardMng.aspx?pgc=Report/BoardReport.ascx" Text="게시판 통계" />
</div>
