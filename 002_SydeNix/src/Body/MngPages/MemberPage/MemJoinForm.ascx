<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.MemberPage.MemJoinForm" %>
<%@ Register TagPrefix="uc" TagName="MemberPage_MC" Src="MemberPage_MC.ascx" %>
<uc:MemberPage_MC id="MemberPage_MC1" runat="server" />
<script type="text/javascript">
function PassFindExamInput() {
	var t = document.getElementById("<%= txt_passfind_desc.ClientID %>");
	var h = document.getElementById("<%= hid_PassFind.ClientID %>");
	if (t && h && h.value != "") t.value = h.value;
}
</script>
<input type="hidden" id="hid_PassFind" runat="server">
<table>
<tr><td colspan="2"><b>입력 항목</b> (아이디, 비밀번호, 이름, 이메일은 항상 사용)</td></tr>
<tr><td>닉네임</td><td><asp:DropDownList id="ddl_nickname_use" runat="server"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="2">선택 입력</asp:ListItem><asp:ListItem Value="4">필수 입력</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>주민등록번호</td><td><asp:DropDownList id="ddl_citizennum_use" runat="server"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="2">선택 입력</asp:ListItem><asp:ListItem Value="4">필수 입력</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>생년월일</td><td><asp:DropDownList id="ddl_birthday_use" runat="server"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="2">선택 입력</asp:ListItem><asp:ListItem Value="4">필수 입력</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>성별</td><td><asp:DropDownList id="ddl_sex_use" runat="server"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="2">선택 입력</asp:ListItem><asp:ListItem Value="4">필수 입력</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>메신저</td><td><asp:DropDownList id="ddl_messenger_use" runat="server"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="2">선택 입력</asp:ListItem><asp:ListItem Value="4">필수 입력</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>홈페이지</td><td><asp:DropDownList id="ddl_homepage_use" runat="server"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="2">선택 입력</asp:ListItem><asp:ListItem Value="4">필수 입력</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>집 우편번호</td><td><asp:DropDownList id="ddl_homezip_use" runat="server"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="2">선택 입력</asp:ListItem><asp:ListItem Value="4">필수 입력</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>집 주소</td><td><asp:DropDownList id="ddl_homeaddr_use" runat="server"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="2">선택 입력</asp:ListItem><asp:ListItem Value="4">필수 입력</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>집 전화</td><td><asp:DropDownList id="ddl_homephone_use" runat="server"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="2">선택 입력</asp:ListItem><asp:ListItem Value="4">필수 입력</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>회사 우편번호</td><td><asp:DropDownList id="ddl_workzip_use" runat="server"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="2">선택 입력</asp:ListItem><asp:ListItem Value="4">필수 입력</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>회사 주소</td><td><asp:DropDownList id="ddl_workaddr_use" runat="server"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="2">선택 입력</asp:ListItem><asp:ListItem Value="4">필수 입력</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>회사 전화</td><td><asp:DropDownList id="ddl_workphone_use" runat="server"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="2">선택 입력</asp:ListItem><asp:ListItem Value="4">필수 입력</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>휴대폰</td><td><asp:DropDownList id="ddl_mobilephone_use" runat="server"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="2">선택 입력</asp:ListItem><asp:ListItem Value="4">필수 입력</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>회원 사진</td><td><asp:DropDownList id="ddl_mempic_use" runat="server"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="2">선택 입력</asp:ListItem><asp:ListItem Value="4">필수 입력</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>메일링 수신 여부</td><td><asp:CheckBox id="chk_mailling_use" runat="server" Text="사용" /></td></tr>
<tr><td>자기 소개</td><td><asp:CheckBox id="chk_memdesc_use" runat="server" Text="사용" /></td></tr>
<tr><td>정보 공개 설정</td><td><asp:CheckBox id="chk_openinfo_use" runat="server" Text="사용" /></td></tr>
<tr><td>비밀번호 찾기</td><td><asp:CheckBox id="chk_passfind_use" runat="server" Text="사용" /></td></tr>
<tr><td>비밀번호 찾기 질문<br>(한 줄에 하나)</td><td><asp:TextBox id="txt_passfind_desc" runat="server" TextMode="MultiLine" Rows="5" Columns="50" />
	<input type="button" value="예시 넣기" onclick="PassFindExamInput();"></td></tr>
<tr><td colspan="2"><b>가입 설정</b></td></tr>
<tr><td>가입 후 자동 로그인</td><td><asp:RadioButtonList id="rdolst_join_baseuse" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
	<asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="1">사용</asp:ListItem></asp:RadioButtonList></td></tr>
<tr><td>가입 후 이동 주소</td><td><asp:TextBox id="txt_afterjoin_url" runat="server" Columns="50" /></td></tr>
<tr><td>가입 금지 아이디<br>(; 로 구분, * 사용 가능)</td><td><asp:TextBox id="txt_joinid_limit" runat="server" Columns="50" /></td></tr>
<tr><td>로그인 유지 시간</td><td><asp:TextBox id="ntxt_sess_timeout" runat="server" Columns="5" /> 분</td></tr>
<tr><td>가입 포인트</td><td><asp:TextBox id="ntxt_join_point" runat="server" Columns="5" /> 점</td></tr>
<tr><td>로그인 포인트</td><td><asp:TextBox id="ntxt_login_point" runat="server" Columns="5" /> 점</td></tr>
<tr><td>가입 취소 버튼 스크립트</td><td><asp:TextBox id="txt_cancel_script" runat="server" Columns="50" /></td></tr>
<tr><td colspan="2"><asp:ImageButton id="imgbtn_joinform_save" runat="server" AlternateText="저장" /></td></tr>
</table>
