<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.PelmeLorPlayer" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>음악 듣기</title>
<script type="text/javascript">
var arrSongFiles = [];
var nPlayIdx = -1;

function HidVal(sID) {
	var o = document.getElementById(sID);
	return o ? o.value : "";
}

// 서버가 넣은 값의 \' \" 를 되돌린다.
function UnEsc(s) { return s.replace(/\\(['"])/g, "$1"); }

function PlayerInit() {
	var sFiles = HidVal("HNHidSongFile");
	if (sFiles == "") { return; }
	arrSongFiles = sFiles.split(";");
	var arrIdx = [];
	for (var i = 0; i < arrSongFiles.length; i++) { arrIdx.push(i); }
	// 랜덤듣기: 재생 순서를 섞는다. 목록은 hidMusicIdx 로 곡 이름과 가수를 찾는다.
	if (/[?&]rnd=1(&|$)/.test(location.search)) {
		for (var i = arrIdx.length - 1; i > 0; i--) { var j = Math.floor(Math.random() * (i + 1)), t = arrIdx[i]; arrIdx[i] = arrIdx[j]; arrIdx[j] = t; }
	}
	var arrOrgFiles = arrSongFiles;
	arrSongFiles = arrIdx.map(function (n) { return arrOrgFiles[n]; });

	var f = document.frmPlayList;
	f.hidBoardNo.value = HidVal("HNHidBoardNo");
	f.hidSongFile.value = arrSongFiles.join(";");
	f.hidSongName.value = HidVal("HNHidSongName");
	f.hidSinger.value = HidVal("HNHidSinger");
	f.hidMusicIdx.value = arrIdx.join(";");
	PlayMusic(0);
}

function PlayMusic(nIdx) {
	nIdx = parseInt(nIdx, 10);
	if (isNaN(nIdx) || nIdx < 0 || nIdx >= arrSongFiles.length) { return; }
	nPlayIdx = nIdx;

	var arrInfo = arrSongFiles[nIdx].split("|");
	var sFileName = UnEsc(arrInfo.slice(2).join("|"));
	var oPlayer = document.getElementById("audPlayer");
	oPlayer.src = "Common/NB_FileDown.aspx?bno=" + encodeURIComponent(HidVal("HNHidBoardNo"))
		+ "&bidx=" + encodeURIComponent(arrInfo[0]) + "&fidx=" + encodeURIComponent(arrInfo[1])
		+ "&fname=" + encodeURIComponent(sFileName);
	try { var oRet = oPlayer.play(); if (oRet && oRet.catch) { oRet.catch(function () { }); } } catch (e) { }

	var f = document.frmPlayList;
	f.hidPlayIdx.value = nIdx;
	f.submit();
}

function PlayNext() {
	if (nPlayIdx + 1 < arrSongFiles.length) { PlayMusic(nPlayIdx + 1); }
}
</script>
</head>
<body onload="PlayerInit();">
<form id="PelmeLorPlayer" method="post" runat="server">
<input type="hidden" id="HNHidBoardNo" runat="server">
<input type="hidden" id="HNHidSongName" runat="server">
<input type="hidden" id="HNHidSinger" runat="server">
<input type="hidden" id="HNHidSongFile" runat="server">
<h3>음악 듣기</h3>
<audio id="audPlayer" controls onended="PlayNext();"></audio>
<input type="button" value="이전" onclick="PlayMusic(nPlayIdx - 1);">
<input type="button" value="다음" onclick="PlayNext();">
<input type="button" value="닫기" onclick="self.close();">
</form>
<form name="frmPlayList" method="post" action="PelmeLorPlayList.aspx" target="ifrPlayList">
<input type="hidden" name="hidBoardNo">
<input type="hidden" name="hidSongFile">
<input type="hidden" name="hidSongName">
<input type="hidden" name="hidSinger">
<input type="hidden" name="hidMusicIdx">
<input type="hidden" name="hidPlayIdx">
</form>
<iframe name="ifrPlayList" src="about:blank" width="360" height="300" frameborder="0"></iframe>
</body>
</html>
