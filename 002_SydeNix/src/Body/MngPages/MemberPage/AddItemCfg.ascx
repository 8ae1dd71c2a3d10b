<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.MemberPage.AddItemCfg" %>
<%@ Register TagPrefix="uc" TagName="MemberPage_MC" Src="MemberPage_MC.ascx" %>
<uc:MemberPage_MC id="MemberPage_MC1" runat="server" />
<script type="text/javascript">
function AddItemInputType() {
	var d = document.getElementById("<%= ddl_add_item_type.ClientID %>");
	var r = document.getElementById("tr_add_item_list");
	if (!d || !r) return;
	var t = d.value;
	r.style.display = (t == "02" || t == "03" || t == "04") ? "" : "none";
}
function AddItemInputOK() {
	var c = document.getElementById("<%= txt_add_item_code.ClientID %>");
	var n = document.getElementById("<%= txt_add_item_name.ClientID %>");
	var l = document.getElementById("<%= txt_add_item_len.ClientID %>");
	if (c && c.value.replace(/\s/g, "") == "") { alert("코드를 입력해 주세요."); c.focus(); return false; }
	if (n && n.value.replace(/\s/g, "") == "") { alert("이름을 입력해 주세요."); n.focus(); return false; }
	if (l && l.value != "" && isNaN(l.value)) { alert("길이는 숫자로 입력해 주세요."); l.focus(); return false; }
	return true;
}
function OpenExamData() {
	var w = window.open("../MngPages/MemberPage/AddMemberExamData.aspx?tarid=<%= txt_add_item_list.ClientID %>", "AddMemberExamData", "width=400,height=350");
	if (w) w.focus();
}
</script>
<table>
<tr><td valign="top">
	<asp:ListBox id="lst_add_item" runat="server" Rows="10" Width="150" AutoPostBack="true" /><br>
	<asp:Button id="btn_move_up" runat="server" Text="위로" />
	<asp:Button id="btn_move_down" runat="server" Text="아래로" />
</td><td valign="top">
	<input type="hidden" id="hid_edit_mode" runat="server">
	<table>
	<tr><td>코드</td><td><asp:TextBox id="txt_add_item_code" runat="server" Columns="5" /></td></tr>
	<tr><td>이름</td><td><asp:TextBox id="txt_add_item_name" runat="server" Columns="30" /></td></tr>
	<tr><td>사용</td><td><asp:DropDownList id="ddl_add_item_use" runat="server">
		<asp:ListItem Value="1">선택 + 수정가능</asp:ListItem><asp:ListItem Value="2">필수 + 수정가능</asp:ListItem>
		<asp:ListItem Value="3">선택 + 수정불가</asp:ListItem><asp:ListItem Value="4">필수 + 수정불가</asp:ListItem>
		<asp:ListItem Value="9">사용안함</asp:ListItem>
	</asp:DropDownList></td></tr>
	<tr><td>입력 형식</td><td><asp:DropDownList id="ddl_add_item_type" runat="server">
		<asp:ListItem Value="01">TextBox</asp:ListItem><asp:ListItem Value="02">DropDownList</asp:ListItem>
		<asp:ListItem Value="03">RadioButton</asp:ListItem><asp:ListItem Value="04">CheckBox</asp:ListItem>
		<asp:ListItem Value="05">TextArea</asp:ListItem><asp:ListItem Value="06">Password</asp:ListItem>
	</asp:DropDownList></td></tr>
	<tr><td>길이</td><td><asp:TextBox id="txt_add_item_len" runat="server" Columns="5" /> (0: 제한 없음)</td></tr>
	<tr id="tr_add_item_list"><td valign="top">목록<br>(한 줄에 하나,<br>기본값은 끝에 *)</td><td><asp:TextBox id="txt_add_item_list" runat="server" TextMode="MultiLine" Rows="5" Columns="30" /><br>
		<a href="javascript:OpenExamData();">예제 불러오기</a></td></tr>
	<tr><td colspan="2">
		<asp:Button id="btn_add_item_save" runat="server" Text="항목 추가" />
		<asp:Button id="btn_add_item_new" runat="server" Text="새 항목" Visible="false" />
		<asp:Button id="btn_add_item_del" runat="server" Text="항목 삭제" Visible="false" OnClientClick="return confirm('선택한 항목을 삭제하시겠습니까?');" />
	</td></tr>
	</table>
</td></tr>
</table>
<script type="text/javascript">AddItemInputType();</script>
<asp:DataGrid id="dAddItemList" runat="server" AutoGenerateColumns="false">
	<Columns>
		<asp:BoundColumn DataField="add_item_code" HeaderText="코드" />
		<asp:BoundColumn DataField="add_item_name" HeaderText="이름" />
		<asp:BoundColumn DataField="add_item_use" HeaderText="사용" />
		<asp:BoundColumn DataField="add_item_len" HeaderText="길이" />
		<asp:BoundColumn DataField="add_item_type" HeaderText="입력 형식" />
	</Columns>
</asp:DataGrid>
