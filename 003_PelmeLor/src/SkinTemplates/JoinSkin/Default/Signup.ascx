<%@ Control Language="C#" AutoEventWireup="false" Inherits="PelmeLor.Signup" %>
<script type="text/javascript">
function NB_Val(sId) { var o = document.getElementById(sId); return o ? o.value.replace(/^\s+|\s+$/g, "") : ""; }
function NB_Join_Validation() {
	if (NB_Val("<%= WNTxtLoginId.ClientID %>") == "") { alert("아이디를 입력해 주세요."); return false; }
	if (NB_Val("<%= WNTxtLoginPwd.ClientID %>") == "") { alert("비밀번호를 입력해 주세요."); return false; }
	if (NB_Val("<%= WNTxtLoginPwd.ClientID %>") != NB_Val("<%= WNTxtPwdConfirm.ClientID %>")) { alert("비밀번호 확인이 일치하지 않습니다."); return false; }
	if (NB_Val("<%= WNTxtMbName.ClientID %>") == "") { alert("이름을 입력해 주세요."); return false; }
	if (!/^[^@\s]+@[^@\s]+\.[A-Za-z]{2,5}$/.test(NB_Val("<%= WNTxtEmail.ClientID %>"))) { alert("이메일 주소를 정확히 입력해 주세요."); return false; }
	// A field the join form sets as required ("4" in its HNHid...Use) is refused when empty.
	var aReq = [
		["<%= HNHidNicknameUse.ClientID %>", "닉네임", "<%= WNTxtNickname.ClientID %>"],
		["<%= HNHidMessengerUse.ClientID %>", "메신저", "<%= WNDdlMessengerType.ClientID %>", "<%= WNTxtMessengerId.ClientID %>"],
		["<%= HNHidHomepgUse.ClientID %>", "홈페이지", "<%= WNTxtHomepg.ClientID %>"],
		["<%= HNHidJuminUse.ClientID %>", "주민등록번호", "<%= WNTxtJumnNo1.ClientID %>", "<%= WNTxtJumnNo2.ClientID %>"],
		["<%= HNHidBirthdayUse.ClientID %>", "생일", "<%= WNTxtBirthDate_Year.ClientID %>", "<%= WNTxtBirthDate_Month.ClientID %>", "<%= WNTxtBirthDate_Day.ClientID %>"],
		["<%= HNHidMobileTelUse.ClientID %>", "휴대전화", "<%= WNTxtMobileTel.ClientID %>"],
		["<%= HNHidHomeTelUse.ClientID %>", "집 전화", "<%= WNTxtHomeTel.ClientID %>"],
		["<%= HNHidWorkTelUse.ClientID %>", "직장 전화", "<%= WNTxtWorkTel.ClientID %>"],
		["<%= HNHidHomeZipUse.ClientID %>", "집 우편번호", "<%= WNTxtHomeZipNo1.ClientID %>", "<%= WNTxtHomeZipNo2.ClientID %>"],
		["<%= HNHidHomeAddrUse.ClientID %>", "집 주소", "<%= WNTxtHomeAddrDong.ClientID %>"],
		["<%= HNHidWorkZipUse.ClientID %>", "직장 우편번호", "<%= WNTxtWorkZipNo1.ClientID %>", "<%= WNTxtWorkZipNo2.ClientID %>"],
		["<%= HNHidWorkAddrUse.ClientID %>", "직장 주소", "<%= WNTxtWorkAddrDong.ClientID %>"],
		["<%= HNHidMemPicUse.ClientID %>", "회원 사진", "<%= WNFileMemPic.ClientID %>"]
	];
	for (var i = 0; i < aReq.length; i++) {
		if (NB_Val(aReq[i][0]) != "4") continue;
		for (var j = 2; j < aReq[i].length; j++) {
			if (NB_Val(aReq[i][j]) == "") { alert(aReq[i][1] + " 항목을 입력해 주세요."); return false; }
		}
	}
	return true;
}
function NB_ZipOpen(sMode) { window.open("Common/ZipSearch.aspx?mode=" + sMode, "NBZipSearch", "width=450,height=400,scrollbars=yes"); }
function NB_SetZipAddr(sMode, sZip, sAddr) {
	var a = sZip.split("-");
	var bWork = (sMode == "WORK");
	document.getElementById(bWork ? "<%= WNTxtWorkZipNo1.ClientID %>" : "<%= WNTxtHomeZipNo1.ClientID %>").value = a[0];
	document.getElementById(bWork ? "<%= WNTxtWorkZipNo2.ClientID %>" : "<%= WNTxtHomeZipNo2.ClientID %>").value = (a.length > 1) ? a[1] : "";
	document.getElementById(bWork ? "<%= WNTxtWorkAddrDong.ClientID %>" : "<%= WNTxtHomeAddrDong.ClientID %>").value = sAddr;
}
function NB_MemPicChk(oFile) {
	var oHid = document.getElementById("<%= HNHidMemPicValidChk.ClientID %>");
	if (oFile.value == "") { oHid.value = "0"; return; }
	if (/\.(gif|jpg|jpeg|png)$/i.test(oFile.value)) { oHid.value = "1"; }
	else { oHid.value = "0"; alert("이미지 파일(gif, jpg, png)만 올릴 수 있습니다."); }
}
</script>
<div><%= BoardTitleContent %></div>
<table id="tbl_join_main" runat="server" border="1" cellspacing="0" cellpadding="3">
<tr><td>아이디</td><td><asp:TextBox id="WNTxtLoginId" runat="server" /> <asp:LinkButton id="LnkCheckUserId" runat="server" Text="중복확인" /></td></tr>
<tr><td><asp:Label id="WNLblPwdReq" runat="server" Text="비밀번호" Font-Bold="true" /></td><td><asp:TextBox id="WNTxtLoginPwd" runat="server" TextMode="Password" /></td></tr>
<tr><td><asp:Label id="WNLblPwdCfmReq" runat="server" Text="비밀번호 확인" Font-Bold="true" /></td><td><asp:TextBox id="WNTxtPwdConfirm" runat="server" TextMode="Password" /></td></tr>
<tr><td><asp:Label id="WNLblMbNameReq" runat="server" Text="이름" Font-Bold="true" /></td><td><asp:TextBox id="WNTxtMbName" runat="server" /> <asp:CheckBox id="chk_mem_name_open" runat="server" Text="공개" /></td></tr>
<tr><td><asp:Label id="WNLblEmailReq" runat="server" Text="이메일" Font-Bold="true" /></td><td><asp:TextBox id="WNTxtEmail" runat="server" Columns="30" /> <asp:CheckBox id="chk_mem_email_open" runat="server" Text="공개" /></td></tr>
<tr id="HTTrNickname" runat="server"><td><asp:Label id="WNLblNicknameUse" runat="server" Text="닉네임" /></td><td><asp:TextBox id="WNTxtNickname" runat="server" /> <asp:CheckBox id="chk_nick_name_open" runat="server" Text="공개" /></td></tr>
<tr id="HTTrMessenger" runat="server"><td><asp:Label id="WNLblMessengerUse" runat="server" Text="메신저" /></td><td>
<asp:DropDownList id="WNDdlMessengerType" runat="server">
<asp:ListItem Value="">선택</asp:ListItem>
<asp:ListItem Value="1">MSN</asp:ListItem>
<asp:ListItem Value="2">NateON</asp:ListItem>
<asp:ListItem Value="3">Yahoo</asp:ListItem>
<asp:ListItem Value="4">Daum</asp:ListItem>
<asp:ListItem Value="5">BuddyBuddy</asp:ListItem>
</asp:DropDownList>
<asp:TextBox id="WNTxtMessengerId" runat="server" /> <asp:CheckBox id="chk_messenger_id_open" runat="server" Text="공개" /></td></tr>
<tr id="HTTrHomepage" runat="server"><td><asp:Label id="WNLblHomepgUse" runat="server" Text="홈페이지" /></td><td><asp:TextBox id="WNTxtHomepg" runat="server" Columns="30" /> <asp:CheckBox id="chk_homepage_open" runat="server" Text="공개" /></td></tr>
<tr id="HTTrJumnNo" runat="server"><td><asp:Label id="WNLblJuminUse" runat="server" Text="주민등록번호" /></td><td><asp:TextBox id="WNTxtJumnNo1" runat="server" Columns="6" MaxLength="6" /> - <asp:TextBox id="WNTxtJumnNo2" runat="server" Columns="7" MaxLength="7" TextMode="Password" /></td></tr>
<tr id="HTTrSexGubn" runat="server"><td><asp:Label id="WNLblSexUse" runat="server" Text="성별" /></td><td>
<asp:RadioButtonList id="WLRdoSexGubn" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="0" Selected="True">남</asp:ListItem>
<asp:ListItem Value="1">여</asp:ListItem>
</asp:RadioButtonList>
<asp:CheckBox id="chk_sex_open" runat="server" Text="공개" /></td></tr>
<tr id="HTTrBirthDate" runat="server"><td><asp:Label id="WNLblBirthdayUse" runat="server" Text="생일" /></td><td>
<asp:TextBox id="WNTxtBirthDate_Year" runat="server" Columns="4" MaxLength="4" />년
<asp:TextBox id="WNTxtBirthDate_Month" runat="server" Columns="2" MaxLength="2" />월
<asp:TextBox id="WNTxtBirthDate_Day" runat="server" Columns="2" MaxLength="2" />일
<asp:RadioButtonList id="WLRdoLunarGubn" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="0" Selected="True">양력</asp:ListItem>
<asp:ListItem Value="1">음력</asp:ListItem>
</asp:RadioButtonList>
<asp:CheckBox id="chk_birthday_open" runat="server" Text="공개" /></td></tr>
<tr id="HTTrMobileTel" runat="server"><td><asp:Label id="WNLblMobileTelUse" runat="server" Text="휴대전화" /></td><td><asp:TextBox id="WNTxtMobileTel" runat="server" /> <asp:CheckBox id="chk_mobilephone_open" runat="server" Text="공개" /></td></tr>
<tr id="HTTrHomeTel" runat="server"><td><asp:Label id="WNLblHomeTelUse" runat="server" Text="집 전화" /></td><td><asp:TextBox id="WNTxtHomeTel" runat="server" /> <asp:CheckBox id="chk_homephone_open" runat="server" Text="공개" /></td></tr>
<tr id="HTTrWorkTel" runat="server"><td><asp:Label id="WNLblWorkTelUse" runat="server" Text="직장 전화" /></td><td><asp:TextBox id="WNTxtWorkTel" runat="server" /> <asp:CheckBox id="chk_workphone_open" runat="server" Text="공개" /></td></tr>
<tr id="HTTrHomeZip" runat="server"><td><asp:Label id="WNLblHomeZipUse" runat="server" Text="집 우편번호" /></td><td><asp:TextBox id="WNTxtHomeZipNo1" runat="server" Columns="3" MaxLength="3" /> - <asp:TextBox id="WNTxtHomeZipNo2" runat="server" Columns="3" MaxLength="3" /> <a href="javascript:NB_ZipOpen('HOME');">우편번호 검색</a></td></tr>
<tr id="HTTrHomeAddr" runat="server"><td><asp:Label id="WNLblHomeAddrUse" runat="server" Text="집 주소" /></td><td><asp:TextBox id="WNTxtHomeAddrDong" runat="server" Columns="30" /> <asp:TextBox id="WNTxtHomeAddrDesc" runat="server" Columns="30" /> <asp:CheckBox id="chk_homeaddr_open" runat="server" Text="공개" /></td></tr>
<tr id="HTTrWorkZip" runat="server"><td><asp:Label id="WNLblWorkZipUse" runat="server" Text="직장 우편번호" /></td><td><asp:TextBox id="WNTxtWorkZipNo1" runat="server" Columns="3" MaxLength="3" /> - <asp:TextBox id="WNTxtWorkZipNo2" runat="server" Columns="3" MaxLength="3" /> <a href="javascript:NB_ZipOpen('WORK');">우편번호 검색</a></td></tr>
<tr id="HTTrWorkAddr" runat="server"><td><asp:Label id="WNLblWorkAddrUse" runat="server" Text="직장 주소" /></td><td><asp:TextBox id="WNTxtWorkAddrDong" runat="server" Columns="30" /> <asp:TextBox id="WNTxtWorkAddrDesc" runat="server" Columns="30" /> <asp:CheckBox id="chk_workaddr_open" runat="server" Text="공개" /></td></tr>
<tr id="HTTrEmaliAccept" runat="server"><td><asp:Label id="WNLblEmailAcceptUse" runat="server" Text="메일 수신" /></td><td>
<asp:RadioButtonList id="WLRdoEmailAccept" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Value="1" Selected="True">수신</asp:ListItem>
<asp:ListItem Value="0">거부</asp:ListItem>
</asp:RadioButtonList></td></tr>
<tr id="HTTrMemPic" runat="server"><td><asp:Label id="WNLblMemPicUse" runat="server" Text="회원 사진" /></td><td>사진 <input type="file" id="WNFileMemPic" runat="server" onchange="NB_MemPicChk(this);"><br>서명 <input type="file" id="WNFileMemSign" runat="server"></td></tr>
<tr id="HTTrPassFind" runat="server"><td>비밀번호 찾기</td><td>질문 <asp:DropDownList id="WNDdlPassFind_Q" runat="server" /><br>답 <asp:TextBox id="WNTxtPassFind_A" runat="server" /></td></tr>
</table>
<input type="hidden" id="HNHidMbNo" runat="server">
<input type="hidden" id="HNHidNicknameUse" runat="server">
<input type="hidden" id="HNHidHomepgUse" runat="server">
<input type="hidden" id="HNHidJuminUse" runat="server">
<input type="hidden" id="HNHidBirthdayUse" runat="server">
<input type="hidden" id="HNHidSexUse" runat="server">
<input type="hidden" id="HNHidMobileTelUse" runat="server">
<input type="hidden" id="HNHidHomeTelUse" runat="server">
<input type="hidden" id="HNHidWorkTelUse" runat="server">
<input type="hidden" id="HNHidHomeZipUse" runat="server">
<input type="hidden" id="HNHidWorkZipUse" runat="server">
<input type="hidden" id="HNHidHomeAddrUse" runat="server">
<input type="hidden" id="HNHidWorkAddrUse" runat="server">
<input type="hidden" id="HNHidEmailAcceptUse" runat="server">
<input type="hidden" id="HNHidMemPicUse" runat="server">
<input type="hidden" id="HNHidMessengerUse" runat="server">
<input type="hidden" id="HNHidIDValidChk" runat="server">
<input type="hidden" id="HNHidMemPicValidChk" runat="server">
<input type="hidden" id="hid_add_ctrl" runat="server">
<div>
<asp:ImageButton id="WBBtnSave" runat="server" AlternateText="가입" />
<asp:ImageButton id="WBBtnClose" runat="server" AlternateText="취소" />
</div>
