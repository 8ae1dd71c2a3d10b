<%@ Control Language="C#" AutoEventWireup="false" Inherits="PelmeLor.BoardView" %>
<style type="text/css">.nb_vote_graph { background-color: #5b7fc7; }</style>
<script type="text/javascript">
function BoardList_Admin(sAdmUrl, sBoardNo) { window.open("Common/AdminMng.aspx?admurl=" + encodeURIComponent(sAdmUrl) + "&bno=" + sBoardNo, "NBAdminMng", "width=400,height=300"); }
function BoardList_Memobox() { window.open("Common/MemoRcv.aspx", "NBMemoBox", "width=500,height=500,scrollbars=yes"); }
function NBLogoutProc() { window.open("Common/NB_LogoutProc.aspx", "NBLogout", "width=200,height=100"); }
function NB_NeedMoreLvl() { alert("권한이 없습니다."); }
function NB_SelectBoxPageTrans(sId) { var o = document.getElementById(sId); if (o && o.value != "") location.href = o.value; }
function NB_ClientWinOpen(sUrl, sName, sFeatures) { window.open(sUrl, sName, sFeatures); }
function NBMusicPlaySingle(sSkin, sBoardNo, sMFile) { window.open("PelmeLorPlayer.aspx?bno=" + sBoardNo + "&mfile=" + encodeURIComponent(sMFile) + "&skin=" + sSkin, "NBPlayer", "width=400,height=300"); }
function viewNamePopUp(sBoardNo, sWriter, sGuestNo, sEmail) {
	if (sGuestNo != "" && confirm(sWriter + " 님에게 쪽지를 보내시겠습니까?")) { window.open("Common/MemoSend.aspx?gno=" + sGuestNo, "NBMemoSend", "width=500,height=500,scrollbars=yes"); return; }
	if (sEmail != "" && confirm(sEmail + " 로 메일을 보내시겠습니까?")) location.href = "mailto:" + sEmail;
}
function BoardView_Delete(sUrl) { if (confirm("이 글을 삭제하시겠습니까?")) location.href = sUrl; }
function NB_Cmt_Del(sBoardNo, sIdxNo, sCmmtIdx) {
	if (confirm("코멘트를 삭제하시겠습니까?")) window.open("Common/CmmtDel.aspx?bno=" + sBoardNo + "&idxno=" + sIdxNo + "&cmmtidx=" + sCmmtIdx, "NBCmmtDel", "width=350,height=200");
}
function NB_Empty(sId) { var o = document.getElementById(sId); return (o != null && !o.disabled && o.value.replace(/\s/g, "") == ""); }
function NB_Cmt_Ok() {
	if (NB_Empty("<%= WNTxtCmtName.ClientID %>")) { alert("작성자를 입력해 주세요."); return false; }
	if (NB_Empty("<%= WNTxtCmtPwd.ClientID %>")) { alert("비밀번호를 입력해 주세요."); return false; }
	if (NB_Empty("<%= WNTxtCmtContent.ClientID %>")) { alert("코멘트 내용을 입력해 주세요."); return false; }
	return true;
}
function NB_DoVote(sBoardNo, sIdxNo, sReVote) {
	var els = document.getElementsByName("NBVoteItemSelect"), sSel = "";
	for (var i = 0; i < els.length; i++) { if (els[i].checked) sSel = els[i].value; }
	if (sSel == "") { alert("투표 항목을 선택해 주세요."); return; }
	window.open("Common/NBVoteChk.aspx?bno=" + sBoardNo + "&bidx=" + sIdxNo + "&voteidx=" + sSel + "&revote=" + sReVote, "NBVote", "width=300,height=200");
}
function ClipBoardCopy(sId) {
	var o = document.getElementById(sId);
	if (o && navigator.clipboard) navigator.clipboard.writeText(o.value);
}
</script>
<table id="HTTblOuterTable" runat="server">
<tr><td>
<div><%= BoardTitleContent %></div>
<div>
<asp:HyperLink id="lnk_HomeBtn" runat="server" Text="홈" />
<asp:HyperLink id="lnk_AdminBtn" runat="server" Text="관리" />
<asp:HyperLink id="lnk_LoginBtn" runat="server" Text="로그인" />
<asp:HyperLink id="lnk_LogoutBtn" runat="server" Text="로그아웃" />
<asp:HyperLink id="lnk_SignupBtn" runat="server" Text="회원가입" />
<asp:HyperLink id="lnk_MyinfoBtn" runat="server" Text="내정보" />
<asp:HyperLink id="lnk_MemoBoxBtn" runat="server" Text="쪽지함" />
<asp:HyperLink id="lnk_RssLnk" runat="server" Text="RSS" Visible="false" />
<asp:HyperLink id="lnk_Admutil" runat="server" Text="선택글 관리" Visible="false" />
</div>
<table id="HTTblBoardList" runat="server" width="100%" border="1" cellspacing="0" cellpadding="3">
<tr><td>제목</td><td><asp:Label id="WNLblSubject" runat="server" /></td></tr>
<tr><td>글쓴이</td><td><asp:Label id="WNLblName" runat="server" /> <asp:Label id="WNLblEmail" runat="server" /></td></tr>
<tr><td>정보</td><td><asp:Label id="WNLblWriteday" runat="server" /><asp:Label id="WNLblReadCnt" runat="server" /><asp:Label id="WNLblVoteCnt" runat="server" /><asp:Label id="WNLblIpAddress" runat="server" /> <asp:ImageButton id="WBImgVote" runat="server" AlternateText="추천" /></td></tr>
<tr id="HTTrHomepg" runat="server"><td>홈페이지</td><td><asp:Label id="WNLblHomepg" runat="server" /></td></tr>
<tr id="HTTrLink1" runat="server"><td>링크 1</td><td><asp:Label id="WNLblLink1" runat="server" /></td></tr>
<tr id="HTTrLink2" runat="server"><td>링크 2</td><td><asp:Label id="WNLblLink2" runat="server" /></td></tr>
<tr id="HTTrFile" runat="server"><td>첨부파일</td><td id="HTTdUpFile" runat="server"></td></tr>
<tr><td colspan="2"><asp:Label id="WNLblContent" runat="server" />
<% if (!String.IsNullOrEmpty(MusicPlayFile)) { %><div><a href="<%= MusicPlayFile %>" target="_blank">[음악 듣기]</a> <%= Server.HtmlEncode(MusicPlayDesc) %></div><% } %>
<div><%= MemSignImg %></div>
</td></tr>
</table>
</td></tr>
<tr id="HTTrOuterCmtList" runat="server"><td><asp:Literal id="ltr_CmmtListBind" runat="server" /></td></tr>
<tr id="HTTrOuterCmtWrite" runat="server"><td>
<table id="HTTblCmtTable" runat="server" width="100%" border="0" cellspacing="0" cellpadding="3">
<tr><td>
<asp:Label id="WNLblCmtMbName" runat="server" />
<asp:TextBox id="WNTxtCmtName" runat="server" Columns="12" />
<img id="HTCmtPassImg" runat="server" src="/blank.gif" alt="비밀번호">
<asp:TextBox id="WNTxtCmtPwd" runat="server" TextMode="Password" Columns="12" />
</td></tr>
<tr><td><asp:TextBox id="WNTxtCmtContent" runat="server" TextMode="MultiLine" Rows="3" Columns="60" />
<asp:ImageButton id="WBImgCmtOk" runat="server" AlternateText="코멘트 등록" /></td></tr>
</table>
</td></tr>
<tr><td>
<asp:HyperLink id="lnk_GoListBtn" runat="server" Text="목록" />
<asp:HyperLink id="lnk_WriteBtn" runat="server" Text="글쓰기" />
<asp:HyperLink id="lnk_ReplyBtn" runat="server" Text="답글" />
<asp:HyperLink id="lnk_ModifyBtn" runat="server" Text="수정" />
<asp:HyperLink id="lnk_DeleteBtn" runat="server" Text="삭제" />
<a href="NBDocPrint.aspx?ids=<%= WNLblContent.ClientID %>" onclick="window.open(this.href, 'NBDocPrint', 'width=650,height=500,scrollbars=yes'); return false;">인쇄</a>
<table id="HTTblPrevCont" runat="server"><tr><td>이전글</td><td id="HTTdPrevCont" runat="server"></td></tr></table>
<table id="HTTblNextCont" runat="server"><tr id="HTTrNextCont" runat="server"><td>다음글</td><td id="HTTdNextCont" runat="server"></td></tr></table>
</td></tr>
<tr id="HTTrOuterBoardList" runat="server"><td>
<asp:Literal id="ltr_BoardListBind" runat="server" />
<table id="HTTblPaging" runat="server"><tr><td><asp:Literal id="WNLtrPaging" runat="server" /></td></tr></table>
</td></tr>
</table>
