<%@ Control Language="C#" AutoEventWireup="false" Inherits="PelmeLor.BoardList" %>
<script type="text/javascript">
function BoardList_Admin(sAdmUrl, sBoardNo) { window.open("Common/AdminMng.aspx?admurl=" + encodeURIComponent(sAdmUrl) + "&bno=" + sBoardNo, "NBAdminMng", "width=400,height=300"); }
function BoardList_Memobox() { window.open("Common/MemoRcv.aspx", "NBMemoBox", "width=500,height=500,scrollbars=yes"); }
function NBLogoutProc() { window.open("Common/NB_LogoutProc.aspx", "NBLogout", "width=200,height=100"); }
function NB_NeedMoreLvl() { alert("권한이 없습니다."); }
function NB_SelectBoxPageTrans(sId) { var o = document.getElementById(sId); if (o && o.value != "") location.href = o.value; }
function viewNamePopUp(sBoardNo, sWriter, sGuestNo, sEmail) {
	if (sGuestNo != "" && confirm(sWriter + " 님에게 쪽지를 보내시겠습니까?")) { window.open("Common/MemoSend.aspx?gno=" + sGuestNo, "NBMemoSend", "width=500,height=500,scrollbars=yes"); return; }
	if (sEmail != "" && confirm(sEmail + " 로 메일을 보내시겠습니까?")) location.href = "mailto:" + sEmail;
}
function NB_ChkList(sPrefix) {
	var arr = [], els = document.getElementsByTagName("input");
	for (var i = 0; i < els.length; i++) {
		if (els[i].type == "checkbox" && els[i].name.indexOf(sPrefix) == 0 && els[i].checked) arr.push(els[i].name.substring(sPrefix.length));
	}
	return arr;
}
function NB_GetChk(sBoardNo) {
	var arr = NB_ChkList("BoardIdx_");
	if (arr.length == 0) { alert("게시물을 선택해 주세요."); return; }
	window.open("Common/BoardListMng.aspx?bno=" + sBoardNo + "&chkid=" + arr.join("|"), "NBListMng", "width=450,height=350");
}
function NB_MusicChkAll(bChk) {
	var els = document.getElementsByTagName("input");
	for (var i = 0; i < els.length; i++) { if (els[i].type == "checkbox" && els[i].name.indexOf("MusicChk_") == 0) els[i].checked = bChk; }
}
function NBMusicPlaySingle(sSkin, sBoardNo, sMFile, bRnd) { window.open("PelmeLorPlayer.aspx?bno=" + sBoardNo + "&mfile=" + encodeURIComponent(sMFile) + "&skin=" + sSkin + (bRnd ? "&rnd=1" : ""), "NBPlayer", "width=400,height=300"); }
function NBMusicPlayer(sSkin, sBoardNo, bRnd) {
	var arr = NB_ChkList("MusicChk_");
	if (arr.length == 0) { alert("들을 곡을 선택해 주세요."); return; }
	NBMusicPlaySingle(sSkin, sBoardNo, arr.join("#0;") + "#0", bRnd);
}
function NB_DoSearch() {
	var sUrl = "<%= System.Web.HttpUtility.JavaScriptStringEncode(NB_SearchUrl) %>";
	var sTxt = document.getElementById("NB_SrchText").value;
	if (sTxt.replace(/\s/g, "") == "") { alert("검색어를 입력해 주세요."); return; }
	var nOpt = 0;
	if (document.getElementById("NB_SrchName").checked) nOpt += 1;
	if (document.getElementById("NB_SrchSubject").checked) nOpt += 2;
	if (document.getElementById("NB_SrchContent").checked) nOpt += 4;
	if (nOpt == 0) nOpt = 2;
	location.href = sUrl.replace("##ST##", encodeURIComponent(sTxt)).replace("##SO##", nOpt);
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
<asp:HyperLink id="lnk_RssLnk" runat="server" Text="RSS" Target="_blank" />
<asp:DropDownList id="WNDdlTransBoard" runat="server" />
<asp:DropDownList id="WNDdlCatList" runat="server" />
</div>
<asp:Literal id="ltr_BoardListBind" runat="server" />
<% if (NBTotalRecordCount == "0") { %><div>게시물이 없습니다.</div><% } %>
<div>
<asp:HyperLink id="lnk_MuAllSelect" runat="server" Text="전체선택" NavigateUrl="javascript:NB_MusicChkAll(true);" />
<asp:HyperLink id="lnk_MuAllClear" runat="server" Text="선택해제" NavigateUrl="javascript:NB_MusicChkAll(false);" />
<asp:HyperLink id="lnk_MuSelListen" runat="server" Text="선택듣기" />
<asp:HyperLink id="lnk_MuRndListen" runat="server" Text="랜덤듣기" />
</div>
<div>전체 <%= NBTotalRecordCount %>건 (<%= NBCurrPageNum %>/<%= NBTotalPageNum %> 페이지) <asp:Literal id="WNLtrPaging" runat="server" /></div>
<div>
<asp:HyperLink id="lnk_GoListBtn" runat="server" Text="목록" />
<asp:HyperLink id="lnk_WriteBtn" runat="server" Text="글쓰기" />
<asp:HyperLink id="lnk_Admutil" runat="server" Text="선택글 관리" Visible="false" />
</div>
<% if (NB_SearchUrl != null) { %>
<div>
<input type="checkbox" id="NB_SrchName" <%= NB_NameOpt_ChkState %>>이름
<input type="checkbox" id="NB_SrchSubject" <%= NB_SubjectOpt_ChkState %>>제목
<input type="checkbox" id="NB_SrchContent" <%= NB_ContentOpt_ChkState %>>내용
<input type="text" id="NB_SrchText" value="<%= Server.HtmlEncode(NB_SearchText) %>" onkeypress="if (event.keyCode == 13) { NB_DoSearch(); return false; }">
<a href="javascript:NB_DoSearch();">검색</a>
</div>
<% } %>
</td></tr>
</table>
