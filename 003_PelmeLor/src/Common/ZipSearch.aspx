<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.Common.ZipSearch" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>우편번호 검색</title>
<script type="text/javascript">
function NB_Zip_ValidationChk() {
	var o = document.getElementById("<%= WNTxtDong.ClientID %>");
	if (o.value.replace(/\s/g, "") == "") { alert("동 이름을 입력해 주세요."); o.focus(); return false; }
	return true;
}
function NB_Zip_SelectAddr(sMode, sZip, sAddr) {
	if (window.opener && window.opener.NB_SetZipAddr) window.opener.NB_SetZipAddr(sMode, sZip, sAddr);
	self.close();
}
</script>
</head>
<body>
<form id="ZipSearch" method="post" runat="server">
<div>동 이름: <asp:TextBox id="WNTxtDong" runat="server" />
<asp:ImageButton id="WBImgSearch" runat="server" AlternateText="검색" />
<asp:ImageButton id="WBImgClose" runat="server" AlternateText="닫기" OnClientClick="self.close(); return false;" /></div>
<asp:Table id="WTTblZipNoList" runat="server" Width="100%" Visible="false" />
</form>
</body>
</html>
