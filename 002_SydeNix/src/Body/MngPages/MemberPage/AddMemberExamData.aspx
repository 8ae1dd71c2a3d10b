<%@ Page Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.MemberPage.AddMemberExamData" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>가입 추가 항목 예제</title>
<script type="text/javascript">
function ShowExam() {
	var d = document.getElementById("ddlExamList");
	var t = document.getElementById("txt_exam_view");
	if (d && t && d.selectedIndex > -1) t.value = d.options[d.selectedIndex].value;
}
function ApplyExam(sTarId) {
	var d = document.getElementById("ddlExamList");
	if (!d || d.selectedIndex == -1) { alert("예제를 선택해 주세요."); return; }
	if (!opener || opener.closed) { alert("입력할 창이 없습니다."); return; }
	var o = opener.document.getElementById(sTarId);
	if (!o) { alert("입력할 항목을 찾을 수 없습니다."); return; }
	o.value = d.options[d.selectedIndex].value;
	self.close();
}
</script>
</head>
<body onload="ShowExam();">
<form id="AddMemberExamData" method="post" runat="server">
<h4>가입 추가 항목 예제</h4>
<asp:DropDownList id="ddlExamList" runat="server" onchange="ShowExam();" /><br>
<textarea id="txt_exam_view" rows="8" cols="35" readonly></textarea><br>
<% if (reqVal != null && reqVal.Length > 0) { %>
<input type="button" value="적용" onclick="ApplyExam('<%= HttpUtility.JavaScriptStringEncode(reqVal) %>');">
<% } %>
<input type="button" value="닫기" onclick="self.close();">
</form>
</body>
</html>
