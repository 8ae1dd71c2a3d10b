<%@ Page Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.MemberPage.MailPreview" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>메일 미리 보기</title>
</head>
<body>
<form id="MailPreview" method="post" runat="server">
<table border="1" width="100%">
<tr><td width="100">제목</td><td><%= Server.HtmlEncode(pb_mail_subject) %></td></tr>
<tr><td>보내는 사람</td><td><%= Server.HtmlEncode(pb_mail_sender) %></td></tr>
<tr><td>숨은 참조</td><td><%= Server.HtmlEncode(pb_mail_bcc) %></td></tr>
<tr><td colspan="2"><%= pb_mail_body %></td></tr>
</table>
<input type="button" value="닫기" onclick="self.close();">
</form>
</body>
</html>
