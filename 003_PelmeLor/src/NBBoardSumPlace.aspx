<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.BoardSumPlace" %>
<%@ Register TagPrefix="uc" TagName="BoardSum" Src="BoardSum.ascx" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>요약 게시판</title>
</head>
<body>
<form id="BoardSumPlace" method="post" runat="server">
<uc:BoardSum id="BoardSum1" runat="server" />
</form>
</body>
</html>
