<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.Common.MemoSend" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>쪽지 보내기</title>
<script type="text/javascript">
function NB_MemoSendChk() {
	var a = ["<%= txtSendTarID.ClientID %>", "<%= txtSendMsgTitle.ClientID %>", "<%= txtSendMsgCont.ClientID %>"];
	var m = ["받는 사람 아이디를 입력해 주세요.", "제목을 입력해 주세요.", "내용을 입력해 주세요."];
	for (var i = 0; i < a.length; i++) {
		var o = document.getElementById(a[i]);
		if (o.value.replace(/\s/g, "") == "") { alert(m[i]); o.focus(); return false; }
	}
	return true;
}
</script>
</head>
<body>
<form id="MemoSend" method="post" runat="server">
<div><asp:Image id="imgTitles" runat="server" ImageUrl="/blank.gif" AlternateText="쪽지 보내기" /> <b>쪽지 보내기</b> | <a href="MemoRcv.aspx">받은 쪽지</a> | <a href="javascript:self.close();">닫기</a></div>
<table>
<tr><td>받는 사람</td><td><asp:TextBox id="txtSendTarID" runat="server" /></td></tr>
<tr><td>제목</td><td><asp:TextBox id="txtSendMsgTitle" runat="server" Columns="40" /></td></tr>
<tr><td>내용</td><td><asp:TextBox id="txtSendMsgCont" runat="server" TextMode="MultiLine" Rows="5" Columns="40" /></td></tr>
<tr><td colspan="2"><asp:ImageButton id="btnMemoSend" runat="server" AlternateText="보내기" OnClientClick="return NB_MemoSendChk();" /></td></tr>
</table>
<div><b>보낸 쪽지</b></div>
<table id="tblSendMemoList" runat="server" width="100%" cellspacing="0" cellpadding="2"></table>
</form>
</body>
</html>
