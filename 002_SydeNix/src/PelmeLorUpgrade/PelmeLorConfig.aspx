<%@ Page Language="C#" AutoEventWireup="false" Inherits="SydeNix.PelmeLorUpgrade.PelmeLorConfig" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>환경 설정</title>
</head>
<body>
<form id="PelmeLorConfig" method="post" runat="server">
<h3>환경 설정</h3>
<p>웹 루트 경로: <%= WebRootPhyPath %></p>
<table>
<tr><td>파일 업로드 디렉터리</td><td><asp:TextBox id="txt_fileupload_path" runat="server" Columns="60" /></td></tr>
<tr><td>DB 서버</td><td><asp:TextBox id="txt_dbsvr_name" runat="server" /></td></tr>
<tr><td>DB 이름</td><td><asp:TextBox id="txt_db_name" runat="server" /></td></tr>
<tr><td>DB 아이디</td><td><asp:TextBox id="txt_db_uid" runat="server" /></td></tr>
<tr><td>DB 비밀번호</td><td><asp:TextBox id="txt_db_upwd" runat="server" TextMode="Password" /></td></tr>
</table>
<asp:ImageButton id="imgbtn_start_proc" runat="server" AlternateText="저장" />
</form>
</body>
</html>
