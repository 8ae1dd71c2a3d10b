<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.Common.NBVoteChk" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>투표</title>
</head>
<body>
<form id="NBVoteChk" method="post" runat="server">
</form>
</body>
</html>
