<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.GlobalSumPlace" %>
<%@ Register TagPrefix="uc" TagName="GlobalSum" Src="GlobalSum.ascx" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>게시판 전체 검색</title>
</head>
<body>
<form id="GlobalSumPlace" method="post" runat="server">
<uc:GlobalSum id="GlobalSum1" runat="server" />
</form>
</body>
</html>
