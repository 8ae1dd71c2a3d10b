<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.BoardPreview" %>
<%@ Register TagPrefix="ew" Namespace="EeekSoft.Web" Assembly="EeekSoft.Web.PopupWin" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title><%= Server.HtmlEncode(BrowserTitle) %></title>
<% if (ScrollBarStyle != null) { %><style type="text/css"><%= ScrollBarStyle %></style><% } %>
<script type="text/javascript">
function PreviewModeAlert() { alert("미리보기에서는 사용할 수 없습니다."); return false; }
</script>
</head>
<body style="background-color:<%= PageBackColor %>;<%= (PageBackImg != null && !PageBackImg.EndsWith("/")) ? " background-image:url('" + PageBackImg + "');" : "" %>">
<form id="NBBoardPreview" method="post" enctype="multipart/form-data" runat="server">
<ew:PopupWin id="popupWin" runat="server" />
<div><%= PageHeaderContent %></div>
<asp:PlaceHolder id="ControlHolder" runat="server" />
<div><%= PageCopyRightContent %></div>
<table id="HTTblRightStamp" runat="server"><tr><td><asp:Literal id="LtrRightStamp" runat="server" /></td></tr></table>
<div><%= PageTailContent %></div>
</form>
</body>
</html>
