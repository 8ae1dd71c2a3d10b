<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.BoardPlace" %>
<%@ Register TagPrefix="nb" TagName="BoardUC" Src="NBBoardUC.ascx" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>게시판</title>
</head>
<body>
<form id="NBBoardPlace" method="post" enctype="multipart/form-data" runat="server">
<nb:BoardUC id="Board1" runat="server" BoardNo="001001" ViewMode="LIST" />
</form>
</body>
</html>
