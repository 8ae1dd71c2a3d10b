<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.NBUtilAdmin.DBBackup" %>
<table>
<tr><td>DB 이름</td><td><asp:Literal id="ltr_database_name" runat="server" /></td></tr>
<tr><td>테이블 수</td><td><asp:Literal id="ltr_tbl_cnt" runat="server" /></td></tr>
<tr><td>데이터 크기</td><td><asp:Literal id="ltr_data" runat="server" /> KB</td></tr>
<tr><td>인덱스 크기</td><td><asp:Literal id="ltr_index_size" runat="server" /> KB</td></tr>
<tr><td>전체 크기</td><td><asp:Literal id="ltr_total_size" runat="server" /> KB</td></tr>
</table>
<p>
백업 파일 (전체 경로) <asp:TextBox id="txt_backup_file" runat="server" Columns="50" />
<asp:CheckBox id="chk_bkname_addtime" runat="server" Text="파일명에 시간 추가" />
<asp:ImageButton id="ibtn_backup_start" runat="server" AlternateText="백업 시작" OnClientClick="return DBBackupChk();" />
</p>
<script type="text/javascript">
function DBBackupChk() {
	var o = document.getElementById("<%= txt_backup_file.ClientID %>");
	if (o && o.value.replace(/\s/g, "") == "") { alert("백업 파일 경로를 입력해 주세요."); o.focus(); return false; }
	return true;
}
</script>
<asp:DataGrid id="dBackupList" runat="server" AutoGenerateColumns="false">
	<Columns>
		<asp:BoundColumn DataField="device_name" HeaderText="백업 이름" />
		<asp:BoundColumn DataField="physical_name" HeaderText="파일 경로" />
		<asp:TemplateColumn HeaderText="삭제">
			<ItemTemplate><asp:LinkButton id="lbtn_backup_del" runat="server" CommandName="Delete" Text="삭제" OnClientClick="return confirm('백업 장치를 삭제하시겠습니까?');" /></ItemTemplate>
		</asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
