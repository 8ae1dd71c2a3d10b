<%@ Page Language="C#" AutoEventWireup="false" Inherits="SydeNix.PelmeLorUpgrade.SysUpgrade" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>DB 업그레이드</title>
</head>
<body>
<form id="SysUpgrade" method="post" runat="server">
<h3>DB 업그레이드</h3>
<asp:Panel id="pnl_file_up" runat="server">
첨부파일 구조 변환: <asp:LinkButton id="lnk_spl_upgrade" runat="server" Text="변환 실행" />
</asp:Panel>
<asp:TextBox id="txt_proc_qry" runat="server" TextMode="MultiLine" Rows="30" Columns="100" /><br>
<asp:ImageButton id="imgbtn_start_proc" runat="server" AlternateText="업그레이드 시작" />
</form>
</body>
</html>
