<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.Common.NB_LogoutProc" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>로그아웃</title>
</head>
<body>
<form id="NB_LogoutProc" method="post" runat="server">
로그아웃 되었습니다. <a href="javascript:self.close();">닫기</a>
</form>
</body>
</html>
