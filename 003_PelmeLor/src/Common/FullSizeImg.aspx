<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.Common.FullSizeImg" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title><%= Server.HtmlEncode(WinTitleName) %></title>
</head>
<body>
<form id="FullSizeImg" method="post" runat="server">
<a href="javascript:self.close();"><asp:Image id="imgFullSize" runat="server" AlternateText="원본 이미지 (클릭하면 닫힘)" BorderWidth="0" /></a>
</form>
</body>
</html>
