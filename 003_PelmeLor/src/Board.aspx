<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.NBBoardMain" %>
<%@ Register TagPrefix="ew" Namespace="EeekSoft.Web" Assembly="EeekSoft.Web.PopupWin" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title><%= Server.HtmlEncode(BrowserTitle) %></title>
<% if (ScrollBarStyle != null) { %><style type="text/css"><%= ScrollBarStyle %></style><% } %>
</head>
<body style="background-color:<%= PageBackColor %>;<%= (PageBackImg != null && !PageBackImg.EndsWith("/")) ? " background-image:url('" + PageBackImg + "');" : "" %>">
<form id="Board" method="post" enctype="multipart/form-data" runat="server">
<ew:PopupWin id="popupWin" runat="server" />
<div><%= PageHeaderContent %></div>
<asp:PlaceHolder id="ControlHolder" runat="server" />
<div><%= PageCopyRightContent %></div>
<table id="HTTblRightStamp" runat="server"><tr><td><asp:Literal id="LtrRightStamp" runat="server" /></td></tr></table>
<div><%= PageTailContent %></div>
</form>
</body>
</html>
