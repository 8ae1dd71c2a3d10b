<%@ Page Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.MemberPage.MemDetail" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>회원 정보</title>
</head>
<body>
<form id="MemDetail" method="post" runat="server">
<b>회원 정보</b>
<asp:DetailsView id="dv_mem_detail" runat="server" BorderWidth="1" CellPadding="3" />
<input type="button" value="닫기" onclick="self.close();">
</form>
</body>
</html>
