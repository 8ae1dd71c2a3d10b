<%@ Control Language="C#" AutoEventWireup="false" Inherits="PelmeLor.BoardModify" %>
<script runat="server">
// Mono's multi-line TextBox indents its text by the writer's nesting; render the skin without tabs so the content box holds exactly the stored content.
protected override void Render(HtmlTextWriter writer) { base.Render(new HtmlTextWriter(writer.InnerWriter, "")); }
</script>
<script type="text/javascript">
function BoardList_Admin(sAdmUrl, sBoardNo) { window.open("Common/AdminMng.aspx?admurl=" + encodeURIComponent(sAdmUrl) + "&bno=" + sBoardNo, "NBAdminMng", "width=400,height=300"); }
function BoardList_Memobox() { window.open("Common/MemoRcv.aspx", "NBMemoBox", "width=500,height=500,scrollbars=yes"); }
function NBLogoutProc() { window.open("Common/NB_LogoutProc.aspx", "NBLogout", "width=200,height=100"); }
function NB_El(sId) { return document.getElementById(sId); }
function NB_Empty(sId) { var o = NB_El(sId); return (o != null && !o.disabled && o.value.replace(/\s/g, "") == ""); }
function BoardWrite_ValidationChk() {
	if (NB_Empty("<%= WNTxtName.ClientID %>")) { alert("이름을 입력해 주세요."); return false; }
	if (NB_Empty("<%= WNTxtPwd.ClientID %>")) { alert("비밀번호를 입력해 주세요."); return false; }
	if (NB_Empty("<%= WNTxtEmail.ClientID %>")) { alert("이메일을 입력해 주세요."); return false; }
	if (NB_Empty("<%= WNTxtSubject.ClientID %>")) { alert("제목을 입력해 주세요."); return false; }
	return true;
}
function NBInputInsertBR(o) {
	var e = window.event;
	if (e && e.shiftKey && e.keyCode == 13 && typeof o.selectionStart == "number") {
		var p = o.selectionStart;
		o.value = o.value.substring(0, p) + "<br>" + o.value.substring(o.selectionEnd);
		o.selectionStart = o.selectionEnd = p + 4;
	}
}
function NBRemoveShiftBR(o) { return true; }
function NBSumContent_Display(oChk) { NB_El("NBSumPlace").style.display = oChk.checked ? "block" : "none"; }
function NBSum_PlaceView() { NB_El("NBSumPlace").style.display = "block"; }
function NBVote_Display(oChk, sContId) {
	NB_El("NBVotePlace").style.display = oChk.checked ? "block" : "none";
	var o = NB_El(sContId);
	if (oChk.checked && o && o.value.indexOf("--투표항목--") < 0) o.value += "\n\n--투표항목--\n항목1;항목2;";
}
function NBVote_PlaceView() { NB_El("NBVotePlace").style.display = "block"; }
function NBAsyncWin(oChk, sStartId, sEndId) {
	if (!oChk.checked) { NB_El(sStartId).value = ""; NB_El(sEndId).value = ""; return; }
	var s = prompt("게시 시작 일시 (yyyy-MM-dd HH:mm)", NB_El(sStartId).value);
	if (s == null) { oChk.checked = false; return; }
	var e = prompt("게시 종료 일시 (yyyy-MM-dd HH:mm, 없으면 비움)", NB_El(sEndId).value);
	NB_El(sStartId).value = s;
	NB_El(sEndId).value = (e == null) ? "" : e;
}
function ViewPreImg(oFile, sId) { var o = NB_El(sId); if (o) o.textContent = oFile.value; }
function NB_FileUpAdd(nCnt) {
	for (var i = 0; i < nCnt; i++) {
		var o = NB_El("FileUpPlace_" + i);
		if (o && o.style.display == "none") { o.style.display = "block"; return; }
	}
	alert("더 이상 추가할 수 없습니다.");
}
</script>
<table id="HTTblOuterTable" runat="server">
<tr><td>
<table id="HTTblHeaderText" runat="server"><tr id="HTTrHeaderText" runat="server"><td id="HTTdHeaderText" runat="server"><%= BoardTitleContent %></td></tr></table>
<div>
<asp:HyperLink id="lnk_HomeBtn" runat="server" Text="홈" />
<asp:HyperLink id="lnk_AdminBtn" runat="server" Text="관리" />
<asp:HyperLink id="lnk_LoginBtn" runat="server" Text="로그인" />
<asp:HyperLink id="lnk_LogoutBtn" runat="server" Text="로그아웃" />
<asp:HyperLink id="lnk_SignupBtn" runat="server" Text="회원가입" />
<asp:HyperLink id="lnk_MyinfoBtn" runat="server" Text="내정보" />
<asp:HyperLink id="lnk_MemoBoxBtn" runat="server" Text="쪽지함" />
</div>
<table id="HTTblBoardList" runat="server" border="1" cellspacing="0" cellpadding="3">
<tr id="HTTrLoginName" runat="server"><td>글쓴이</td><td><asp:Label id="WNLblMbName" runat="server" /></td></tr>
<tr id="HTTrLogoutName" runat="server"><td>이름</td><td><asp:TextBox id="WNTxtName" runat="server" /> 비밀번호 <asp:TextBox id="WNTxtPwd" runat="server" TextMode="Password" /></td></tr>
<tr id="HTTrEmail" runat="server"><td>이메일</td><td><asp:TextBox id="WNTxtEmail" runat="server" Columns="30" /> <asp:CheckBox id="WNChkAlert" runat="server" Text="답변 알림" /> <asp:CheckBox id="WNChkCmmtAlert" runat="server" Text="코멘트 알림" /></td></tr>
<tr id="HTTrHomePage" runat="server"><td>홈페이지</td><td><asp:TextBox id="WNTxtHomepage" runat="server" Columns="40" /></td></tr>
<tr><td>제목</td><td><asp:DropDownList id="WNDdlCatList" runat="server" /> <asp:TextBox id="WNTxtSubject" runat="server" Columns="50" /></td></tr>
<tr><td>옵션</td><td>
<asp:CheckBox id="WNChkHtml" runat="server" Text="HTML" />
<asp:CheckBox id="WNChkSecret" runat="server" Text="비밀글" />
<asp:CheckBox id="WNChkNotice" runat="server" Text="공지글" />
<asp:CheckBox id="WNChkVote" runat="server" Text="투표글" />
<asp:CheckBox id="WNChkSum" runat="server" Text="RSS 요약" />
<asp:CheckBox id="WNChkASync" runat="server" Text="게시 예약" />
<div id="NBVotePlace" style="display:none">투표 기간: <asp:TextBox id="WNTxtVoteStart" runat="server" Columns="10" /> ~ <asp:TextBox id="WNTxtVoteEnd" runat="server" Columns="10" /> (yyyy-MM-dd)</div>
</td></tr>
<tr><td>내용</td><td><asp:TextBox id="WNTxtContent" runat="server" TextMode="MultiLine" Rows="15" Columns="60" />
<div id="NBSumPlace" style="display:none">RSS 요약 내용 <asp:CheckBox id="WNChkSumHtml" runat="server" Text="HTML" /><br><asp:TextBox id="WNTxtSumContent" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></div>
</td></tr>
<tr id="HTTrUpload" runat="server"><td>첨부</td><td><input type="file" id="HNFleUpFile1" runat="server" visible="false"><input type="file" id="HNFleUpFile2" runat="server" visible="false"><asp:Literal id="ltr_FileUpListBind" runat="server" /></td></tr>
<tr id="HTTrRefLink" runat="server"><td>링크</td><td><asp:TextBox id="WNTxtLink1" runat="server" Columns="50" /><br><asp:TextBox id="WNTxtLink2" runat="server" Columns="50" /></td></tr>
</table>
<div>
<asp:ImageButton id="WBImgSave" runat="server" AlternateText="저장" />
<asp:ImageButton id="WBImgCancel" runat="server" AlternateText="취소" />
</div>
<input type="hidden" id="HidStartUploadDate" runat="server">
<input type="hidden" id="HidStartDeleteDate" runat="server">
<table id="HTTblCopyright" runat="server"><tr><td id="HTTdCopyright" runat="server">&nbsp;</td></tr></table>
<table id="HTTblTailText" runat="server"><tr><td id="HTTdTailText" runat="server">&nbsp;</td></tr></table>
</td></tr>
</table>
