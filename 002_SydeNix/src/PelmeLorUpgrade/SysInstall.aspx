<%@ Page Language="C#" AutoEventWireup="false" Inherits="SydeNix.PelmeLorUpgrade.SysInstall" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>DB 설치</title>
</head>
<body>
<form id="SysInstall" method="post" runat="server">
<h3>DB 설치</h3>
<asp:TextBox id="txt_proc_qry" runat="server" TextMode="MultiLine" Rows="30" Columns="100" /><br>
<asp:ImageButton id="imgbtn_start_proc" runat="server" AlternateText="설치 시작" />
</form>
</body>
</html>
