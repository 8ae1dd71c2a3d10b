<%@ Control Language="C#" AutoEventWireup="false" Inherits="PelmeLor.OutLogin" %>
<script type="text/javascript">
function NBOutLogout() { window.open("/PelmeLor/Common/NB_LogoutProc.aspx", "NBLogout", "width=200,height=100"); }
</script>
<div>
<% if (BoardLib.NBUtil.isLogin()) { %>
<b><%= Server.HtmlEncode(BoardLib.NBCmnUtil.GetCookieValue("MBNAME")) %></b> 님 |
<a href="javascript:NBOutLogout();">로그아웃</a>
<% } else { %>
<a href="/PelmeLor/NBBoardMain.aspx?bno=001001&amp;mode=LOGIN">로그인</a> |
<a href="/PelmeLor/NBBoardMain.aspx?bno=001001&amp;mode=JOIN">회원가입</a>
<% } %>
</div>
