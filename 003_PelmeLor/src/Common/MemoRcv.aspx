<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.Common.MemoRcv" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>받은 쪽지</title>
</head>
<body>
<form id="MemoRcv" method="post" runat="server">
<div><asp:Image id="imgTitles" runat="server" ImageUrl="/blank.gif" AlternateText="받은 쪽지" /> <b>받은 쪽지</b> | <a href="MemoSend.aspx">쪽지 보내기</a> | <a href="javascript:self.close();">닫기</a></div>
<table id="tblRcvMemoList" runat="server" width="100%" cellspacing="0" cellpadding="2"></table>
</form>
</body>
</html>
