<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.Common.NB_FileDown" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>파일 다운로드</title>
</head>
<body>
<form id="NB_FileDown" method="post" runat="server">
파일을 찾을 수 없습니다. <a href="javascript:history.back();">돌아가기</a>
</form>
</body>
</html>
