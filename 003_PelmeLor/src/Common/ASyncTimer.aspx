<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.Common.ASyncTimer" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>ASyncTimer</title>
<script type="text/javascript">
var sChkID = "<%= System.Web.HttpUtility.JavaScriptStringEncode(objSrcChkID) %>";
var sInID = "<%= System.Web.HttpUtility.JavaScriptStringEncode(objSrcInID) %>";
var sDelID = "<%= System.Web.HttpUtility.JavaScriptStringEncode(objSrcDelID) %>";

// 부모 창의 chkid 요소가 체크(또는 값 입력)되면 inid 요소를 보이고 delid 요소를 숨긴다.
function ASyncTimerRun() {
	var doc = (window.parent && window.parent != window) ? window.parent.document : document;
	var oChk = sChkID ? doc.getElementById(sChkID) : null;
	if (oChk && (oChk.checked || (oChk.type != "checkbox" && oChk.value))) {
		var oIn = sInID ? doc.getElementById(sInID) : null;
		var oDel = sDelID ? doc.getElementById(sDelID) : null;
		if (oIn) oIn.style.display = "";
		if (oDel) oDel.style.display = "none";
		return;
	}
	if (sChkID) setTimeout(ASyncTimerRun, 1000);
}
</script>
</head>
<body onload="ASyncTimerRun();">
<form id="ASyncTimer" method="post" runat="server">
</form>
</body>
</html>
