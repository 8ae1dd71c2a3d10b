<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.MemberPage.MemMng" %>
<%@ Register TagPrefix="uc" TagName="MemberPage_MC" Src="MemberPage_MC.ascx" %>
<uc:MemberPage_MC id="MemberPage_MC1" runat="server" />
<script type="text/javascript">
function WinOpenSimple(sUrl, sName, sFeature) {
	var w = window.open(sUrl, sName, sFeature);
	if (w) w.focus();
	return false;
}
function OpenMemDetail(sGuestNo) {
	return WinOpenSimple("../MngPages/MemberPage/MemDetail.aspx?gno=" + encodeURIComponent(sGuestNo), "MemDetail", "width=600,height=600,scrollbars=yes");
}
function MailPreviewWin(sDdlId) {
	var d = document.getElementById(sDdlId);
	if (!d || d.selectedIndex == -1) { alert("메일을 선택해 주세요."); return false; }
	return WinOpenSimple("../MngPages/MemberPage/MailPreview.aspx?mcode=" + encodeURIComponent(d.value), "MailPreview", "width=600,height=500,scrollbars=yes");
}
function MailSendAgree(sType, sChkId) {
	var sMsg = (sType == "1") ? "선택한 회원" : (sType == "2") ? "검색된 회원" : "전체 회원";
	var c = document.getElementById(sChkId);
	if (c && c.checked) sMsg += "(수신 거부 회원 포함)";
	return confirm(sMsg + "에게 메일을 보내시겠습니까?");
}
function CheckAllMem() {
	var c = document.getElementById("<%= chk_mem.ClientID %>");
	var g = document.getElementById("<%= dGroupList.ClientID %>");
	if (!c || !g) return;
	var arr = g.getElementsByTagName("input");
	for (var i = 0; i != arr.length; i++) { if (arr[i].type == "checkbox") arr[i].checked = c.checked; }
}
</script>
<table>
<tr><td>회원번호</td><td><asp:TextBox id="txt_guest_no_s" runat="server" Columns="8" /> ~ <asp:TextBox id="txt_guest_no_e" runat="server" Columns="8" /></td>
	<td>포인트</td><td><asp:TextBox id="txt_point_num_s" runat="server" Columns="6" /> ~ <asp:TextBox id="txt_point_num_e" runat="server" Columns="6" /></td></tr>
<tr><td>아이디</td><td><asp:TextBox id="txt_mem_id" runat="server" /></td>
	<td>이름</td><td><asp:TextBox id="txt_mem_name" runat="server" /></td></tr>
<tr><td>이메일</td><td><asp:TextBox id="txt_mem_email" runat="server" /></td>
	<td>주민등록번호</td><td><asp:TextBox id="txt_citizennum" runat="server" /></td></tr>
<tr><td>생년월일</td><td><asp:TextBox id="txt_birthday" runat="server" /></td>
	<td>성별</td><td><asp:DropDownList id="ddl_sex" runat="server">
		<asp:ListItem Value="-">전체</asp:ListItem><asp:ListItem Value="0">남성</asp:ListItem><asp:ListItem Value="1">여성</asp:ListItem>
	</asp:DropDownList></td></tr>
<tr><td>가입</td><td>최근 <asp:TextBox id="txt_join_time" runat="server" Columns="4" /> 일 이내</td>
	<td>미방문</td><td><asp:TextBox id="txt_lastvisit_time" runat="server" Columns="4" /> 일 이상</td></tr>
<tr><td>페이지당</td><td><asp:TextBox id="txt_page_cnt" runat="server" Columns="4" /> 명 (0: 전체)</td>
	<td colspan="2"><asp:ImageButton id="imgbtn_search_on" runat="server" AlternateText="검색" /></td></tr>
</table>
<p>검색 결과: <asp:Literal id="ltr_search_cnt" runat="server" Text="0" /> 명
<asp:CheckBox id="chk_mem" runat="server" Text="전체 선택" onclick="CheckAllMem();" /></p>
<asp:DataGrid id="dGroupList" runat="server" AutoGenerateColumns="false" PagerStyle-Mode="NumericPages">
	<Columns>
		<asp:TemplateColumn HeaderText="선택"><ItemTemplate><asp:CheckBox id="chk_sel" runat="server" /></ItemTemplate></asp:TemplateColumn>
		<asp:BoundColumn DataField="guest_no" HeaderText="회원번호" />
		<asp:TemplateColumn HeaderText="아이디"><ItemTemplate><asp:HyperLink id="hyp_mem_detail" runat="server" NavigateUrl='<%# get_mem_detail(Container.DataItem) %>' Text='<%# DataBinder.Eval(Container.DataItem, "mem_id") %>' /></ItemTemplate></asp:TemplateColumn>
		<asp:BoundColumn DataField="mem_name" HeaderText="이름" />
		<asp:BoundColumn DataField="mem_email" HeaderText="이메일" />
		<asp:BoundColumn DataField="point_num" HeaderText="포인트" />
		<asp:BoundColumn DataField="join_time" HeaderText="가입일" DataFormatString="{0:yyyy-MM-dd}" />
		<asp:BoundColumn DataField="lastvisit_time" HeaderText="최근 방문" DataFormatString="{0:yyyy-MM-dd}" />
		<asp:BoundColumn DataField="user_enable" HeaderText="승인" />
	</Columns>
</asp:DataGrid>
<input type="hidden" id="hid_chk_ctrl_names" runat="server">
<table>
<tr><td>선택 회원</td><td>
	<asp:ImageButton id="imgbtn_enable_true" runat="server" AlternateText="승인" Visible="false" />
	<asp:ImageButton id="imgbtn_enable_false" runat="server" AlternateText="승인 취소" Visible="false" />
	<asp:ImageButton id="imgbtn_del_mem" runat="server" AlternateText="회원 삭제" Visible="false" OnClientClick="return confirm('선택한 회원을 삭제하시겠습니까?');" />
	<asp:ImageButton id="imgbtn_chg_lvl" runat="server" AlternateText="레벨 변경" Visible="false" />
</td></tr>
<tr><td>메일 발송</td><td>
	<asp:DropDownList id="ddl_mailling_list" runat="server" Visible="false" />
	<asp:ImageButton id="imgbtn_mail_preview" runat="server" AlternateText="미리 보기" Visible="false" />
	<asp:CheckBox id="chk_inc_mailling" runat="server" Text="수신 거부 회원 포함" Visible="false" />
	<asp:ImageButton id="imgbtn_mail_send_sel" runat="server" AlternateText="선택 회원 발송" Visible="false" />
	<asp:ImageButton id="imgbtn_mail_send_search" runat="server" AlternateText="검색 회원 발송" Visible="false" />
	<asp:ImageButton id="imgbtn_mail_send_all" runat="server" AlternateText="전체 회원 발송" Visible="false" />
</td></tr>
<tr><td>CSV 저장</td><td>
	<asp:DropDownList id="ddl_csv_file" runat="server" Visible="false">
		<asp:ListItem Value="1">선택 회원</asp:ListItem><asp:ListItem Value="2">검색 회원</asp:ListItem><asp:ListItem Value="3">전체 회원</asp:ListItem>
	</asp:DropDownList>
	<asp:CheckBox id="chk_public_info" runat="server" Text="공개 정보만" Visible="false" />
	<asp:ImageButton id="imgbtn_csv_save" runat="server" AlternateText="CSV 저장" Visible="false" />
</td></tr>
</table>
