<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.GroupPage.GroupBoardCfg" %>
<%@ Register TagPrefix="uc" TagName="GroupPage_MC" Src="GroupPage_MC.ascx" %>
<uc:GroupPage_MC id="GroupPage_MC1" runat="server" />
<script type="text/javascript">
function Do_FileUp_Default(oChk, sCntId, sSizeId) {
	if (!oChk.checked) return;
	var oCnt = document.getElementById(sCntId), oSize = document.getElementById(sSizeId);
	if (oCnt && (oCnt.value == "" || oCnt.value == "0")) oCnt.value = "1";
	if (oSize && (oSize.value == "" || oSize.value == "0")) oSize.value = "1024";
}
function Do_ListImg_Default(oChk, sWidthId, sHeightId) {
	if (!oChk.checked) return;
	var oW = document.getElementById(sWidthId), oH = document.getElementById(sHeightId);
	if (oW && (oW.value == "" || oW.value == "0")) oW.value = "100";
	if (oH && (oH.value == "" || oH.value == "0")) oH.value = "100";
}
</script>
<table>
<tr><td>목록 줄 수</td><td><asp:TextBox id="ntxt_listrow_cnt" runat="server" Columns="5" /></td></tr>
<tr><td>페이지 번호 수</td><td><asp:TextBox id="ntxt_pagingnum_cnt" runat="server" Columns="5" /></td></tr>
<tr><td>제목 길이</td><td><asp:TextBox id="ntxt_subjectlen_cnt" runat="server" Columns="5" /></td></tr>
<tr><td>새 글 아이콘 기간(일)</td><td><asp:TextBox id="ntxt_newicon_term" runat="server" Columns="5" /></td></tr>
<tr><td>수정 아이콘 기간(시간)</td><td><asp:TextBox id="ntxt_updateicon_term" runat="server" Columns="5" /></td></tr>
<tr><td>추천 일정 수</td><td><asp:TextBox id="ntxt_goodfire_cnt" runat="server" Columns="5" /></td></tr>
<tr><td>오류 기록 한도</td><td><asp:TextBox id="ntxt_errlog_limitcnt" runat="server" Columns="5" /></td></tr>
<tr><td>바로가기</td><td><asp:CheckBox id="chk_homebtn_use" runat="server" Text="사용" /> <asp:TextBox id="txt_homebtn_url" runat="server" Columns="40" /></td></tr>
<tr><td>답글 보기</td><td><asp:CheckBox id="chk_replyview_use" runat="server" Text="사용" /></td></tr>
<tr><td>코멘트 정렬</td><td><asp:CheckBox id="chk_cmmt_sort" runat="server" Text="최신 코멘트 먼저" /></td></tr>
<tr><td>HTML</td><td>
	<asp:RadioButtonList id="rdolst_html_use" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal">
		<asp:ListItem Value="0" Selected="True">사용 안함</asp:ListItem>
		<asp:ListItem Value="1">모든 태그</asp:ListItem>
		<asp:ListItem Value="2">지정 태그만 허용</asp:ListItem>
		<asp:ListItem Value="3">지정 태그 금지</asp:ListItem>
	</asp:RadioButtonList><br>
	지정 태그(;로 구분) <asp:TextBox id="txt_use_htmltag" runat="server" Columns="40" />
</td></tr>
<tr><td>금지 단어</td><td><asp:CheckBox id="chk_badword_use" runat="server" Text="사용" /> <asp:TextBox id="txt_badword_word" runat="server" Columns="40" /></td></tr>
<tr><td>IP 차단</td><td><asp:CheckBox id="chk_cut_ip_use" runat="server" Text="사용" /> <asp:TextBox id="txt_cut_ip" runat="server" Columns="40" /></td></tr>
<tr><td>금지 작성자명(;로 구분)</td><td><asp:TextBox id="txt_writer_limit" runat="server" Columns="40" /></td></tr>
<tr><td>파일 업로드</td><td><asp:CheckBox id="chk_fileupdown_use" runat="server" Text="사용" />
	개수 <asp:TextBox id="ntxt_file_up_cnt" runat="server" Columns="3" />
	용량(KB) <asp:TextBox id="ntxt_fileup_size" runat="server" Columns="6" />
	(<asp:Literal id="xltr_max_request_length" runat="server" />)</td></tr>
<tr><td>업로드 금지 확장자(;로 구분)</td><td><asp:CheckBox id="chk_fileup_ext_use" runat="server" Text="사용" /> <asp:TextBox id="txt_fileup_ext" runat="server" Columns="40" /></td></tr>
<tr><td>목록 이미지</td><td><asp:CheckBox id="chk_list_imgview" runat="server" Text="사용" />
	폭 <asp:TextBox id="ntxt_list_imgview_width" runat="server" Columns="4" />
	높이 <asp:TextBox id="ntxt_list_imgview_height" runat="server" Columns="4" /></td></tr>
<tr><td>이미지 축소</td><td>폭 <asp:TextBox id="ntxt_img_thumb_width" runat="server" Columns="4" />
	높이 <asp:TextBox id="ntxt_img_thumb_height" runat="server" Columns="4" /></td></tr>
<tr><td>RSS 인코딩</td><td><asp:TextBox id="txt_rss_encoding" runat="server" Columns="10" /></td></tr>
<tr><td>기본 글 내용</td><td><asp:TextBox id="txt_default_cont" runat="server" TextMode="MultiLine" Rows="4" Columns="50" /></td></tr>
<tr><td>회원 게시판</td><td>
	<asp:RadioButtonList id="rdolst_memboard_use" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal">
		<asp:ListItem Value="0" Selected="True">사용 안함</asp:ListItem>
		<asp:ListItem Value="1">사용</asp:ListItem>
	</asp:RadioButtonList></td></tr>
<tr><td>로그인 후 이동</td><td><asp:TextBox id="txt_afterlogin_url" runat="server" Columns="40" /></td></tr>
<tr><td>글 쓰기 후 이동</td><td><asp:TextBox id="txt_afterwrite_url" runat="server" Columns="40" /></td></tr>
<tr><td>글 수정 후 이동</td><td><asp:TextBox id="txt_afteredit_url" runat="server" Columns="40" /></td></tr>
<tr><td>기능</td><td><asp:CheckBox id="chk_memo_use" runat="server" Text="쪽지" /> <asp:CheckBox id="chk_rssbtn_use" runat="server" Text="RSS 버튼" /> <asp:CheckBox id="chk_category_use" runat="server" Text="카테고리" /> <asp:CheckBox id="chk_write_alert" runat="server" Text="새 글 알림 메일" /> <asp:CheckBox id="chk_async_update_use" runat="server" Text="등록 예약" /></td></tr>
<tr><td>음악 게시판</td><td><asp:CheckBox id="chk_musicboard_use" runat="server" Text="사용" /> 스킨 <asp:DropDownList id="ddl_musicplayer_skin" runat="server" /></td></tr>
<tr><td>투표 게시판</td><td><asp:CheckBox id="chk_voteboard_use" runat="server" Text="사용" />
	재투표 제한 <asp:TextBox id="ntxt_revote_limit" runat="server" Columns="4" />
	시작 <asp:TextBox id="txt_vote_start" runat="server" Columns="10" />
	종료 <asp:TextBox id="txt_vote_end" runat="server" Columns="10" /><br>
	<asp:RadioButtonList id="rdolst_vote_disp_type" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal">
		<asp:ListItem Value="0" Selected="True">그래프</asp:ListItem>
		<asp:ListItem Value="1">텍스트</asp:ListItem>
	</asp:RadioButtonList></td></tr>
<tr><td colspan="2"><asp:ImageButton id="imgbtn_basicset_save" runat="server" AlternateText="저장" /></td></tr>
</table>
