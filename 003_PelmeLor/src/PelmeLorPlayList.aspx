<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.PelmeLorPlayList" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>재생 목록</title>
<script type="text/javascript">
// 목록은 플레이어 창의 iframe 안에 뜬다. 재생은 플레이어 창에 맡긴다.
function PlayMusic(nIdx) {
	if (window.parent && window.parent != window && window.parent.PlayMusic) {
		window.parent.PlayMusic(nIdx);
	}
}
</script>
</head>
<body>
<form id="PelmeLorPlayList" method="post" runat="server">
<table id="HTTblPlayList" runat="server" width="100%"></table>
</form>
</body>
</html>
