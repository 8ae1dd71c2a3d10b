<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.MemberPage.MaillingList" %>
<%@ Register TagPrefix="uc" TagName="MemberPage_MC" Src="MemberPage_MC.ascx" %>
<uc:MemberPage_MC id="MemberPage_MC1" runat="server" />
<script type="text/javascript">
function OpenRplStrWin(sTarId) {
	var w = window.open("../MngPages/MemberPage/ReplaceStr.aspx?tarid=" + encodeURIComponent(sTarId), "ReplaceStr", "width=300,height=300");
	if (w) w.focus();
}
function MailPreviewForm() {
	var c = document.getElementById("<%= txt_mail_code.ClientID %>");
	if (!c || c.value == "") { alert("메일 코드가 없습니다."); return; }
	var w = window.open("../MngPages/MemberPage/MailPreview.aspx?mcode=" + encodeURIComponent(c.value), "MailPreview", "width=600,height=500,scrollbars=yes");
	if (w) w.focus();
}
</script>
<asp:DataGrid id="dGroupList" runat="server" AutoGenerateColumns="false" DataKeyField="mail_code" AllowPaging="true" PageSize="10" PagerStyle-Mode="NumericPages">
	<Columns>
		<asp:BoundColumn DataField="mail_code" HeaderText="코드" ReadOnly="true" />
		<asp:BoundColumn DataField="mail_name" HeaderText="메일 이름" ReadOnly="true" />
		<asp:BoundColumn DataField="mail_subject" HeaderText="제목" ReadOnly="true" />
		<asp:BoundColumn DataField="mail_body_type" HeaderText="형식" ReadOnly="true" />
		<asp:EditCommandColumn ButtonType="PushButton" EditText="수정" UpdateText="저장" CancelText="취소" HeaderText="수정" />
		<asp:ButtonColumn ButtonType="PushButton" CommandName="Delete" Text="삭제" HeaderText="삭제" />
	</Columns>
</asp:DataGrid>
<p>수정을 누르면 아래 입력란에 내용이 채워집니다. 고친 뒤 목록의 [저장]을 누르세요.</p>
<table>
<tr><td>메일 코드</td><td><asp:TextBox id="txt_mail_code" runat="server" Columns="5" /></td></tr>
<tr><td>메일 이름</td><td><asp:TextBox id="txt_mail_name" runat="server" Columns="40" /></td></tr>
<tr><td>제목</td><td><asp:TextBox id="txt_mail_subject" runat="server" Columns="60" /></td></tr>
<tr><td>보내는 사람</td><td><asp:TextBox id="txt_mail_sender" runat="server" Columns="40" /></td></tr>
<tr><td>숨은 참조</td><td><asp:TextBox id="txt_mail_bcc" runat="server" Columns="40" /></td></tr>
<tr><td>본문 형식</td><td><asp:DropDownList id="ddl_mail_body_type" runat="server">
	<asp:ListItem Value="0">TEXT</asp:ListItem><asp:ListItem Value="1">HTML</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td>본문</td><td><asp:TextBox id="txt_mail_body" runat="server" TextMode="MultiLine" Rows="12" Columns="60" /><br>
	<asp:HyperLink id="hyp_get_rplstr" runat="server" Text="치환 문자열 넣기" /> |
	<asp:HyperLink id="hyp_pre_view" runat="server" NavigateUrl="javascript:MailPreviewForm();" Text="저장된 메일 미리 보기" /></td></tr>
<tr><td colspan="2"><asp:ImageButton id="imgbtn_mailling_save" runat="server" AlternateText="메일 추가" /></td></tr>
</table>
