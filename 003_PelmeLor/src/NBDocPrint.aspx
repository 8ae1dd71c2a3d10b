<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.DocPrint" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>인쇄</title>
<script type="text/javascript">
function NB_DocPrint() {
	var sId = "<%= System.Web.HttpUtility.JavaScriptStringEncode(reqID) %>";
	var oSrc = (window.opener && sId != "") ? window.opener.document.getElementById(sId) : null;
	if (oSrc) document.getElementById("<%= lblDocBody.ClientID %>").innerHTML = oSrc.innerHTML;
	window.print();
}
</script>
</head>
<body onload="NB_DocPrint();">
<form id="NBDocPrint" method="post" runat="server">
<asp:Label id="lblDocBody" runat="server" />
</form>
</body>
</html>
