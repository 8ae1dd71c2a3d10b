<%@ Page Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.MemberPage.ChangeMemberLevel" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>회원 등급 변경</title>
<script type="text/javascript">
function LoadGuestNos() {
	var h = document.getElementById("hid_guest_nos"), m = /[?&]cn=([^&]*)/.exec(location.search);
	if (h.value == "" && m && opener) { var s = opener.document.getElementById(decodeURIComponent(m[1])); if (s) h.value = s.value; }
}
</script>
</head>
<body onload="LoadGuestNos();">
<form id="ChangeMemberLevel" method="post" runat="server">
<input type="hidden" id="hid_guest_nos" runat="server">
선택한 회원의 등급: <asp:DropDownList id="ddl_level" runat="server" />
<asp:Button id="btn_level_save" runat="server" Text="변경" />
</form>
</body>
</html>
