<%@ Page Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.CommonPage.BoardRemove" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>게시판 삭제</title>
</head>
<body>
<form id="BoardRemove" method="post" runat="server">
<b>게시판 삭제</b>
<p>게시판의 글, 첨부 파일, 설정이 모두 삭제되며 되돌릴 수 없습니다.</p>
<asp:ImageButton id="imgbtn_remove_start" runat="server" AlternateText="삭제 시작" OnClientClick="return confirm('게시판을 삭제하시겠습니까?');" />
<input type="button" value="닫기" onclick="window.close();">
</form>
</body>
</html>
