<%@ Control Language="C#" %>
<%@ Register TagPrefix="uc" TagName="GroupPage_MC" Src="GroupPage_MC.ascx" %>
<uc:GroupPage_MC id="GroupPage_MC1" runat="server" />
<a href="../MngPages/GroupPage/GroupLevelMng_Detail.aspx?gc=<%= HttpUtility.UrlEncode(Request.QueryString["gno"]) %>" onclick="window.open(this.href, 'GroupLevelMng', 'width=500,height=450'); return false;">그룹 회원 등급 관리</a>
