<%@ Page Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.CommonPage.EndDataRemove" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>만료된 글 삭제</title>
</head>
<body>
<form id="EndDataRemove" method="post" runat="server">
<b>만료된 글 삭제</b>
<p>게시 종료일이 지난 글을 모두 삭제합니다.</p>
<asp:ImageButton id="imgbtn_remove_start" runat="server" AlternateText="삭제 시작" OnClientClick="return confirm('만료된 글을 삭제하시겠습니까?');" />
<input type="button" value="닫기" onclick="window.close();">
</form>
</body>
</html>
