<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.NBUtilAdmin.DBState" %>
<asp:DataGrid id="dObjList" runat="server" AutoGenerateColumns="false">
	<Columns>
		<asp:BoundColumn DataField="name" HeaderText="테이블" />
		<asp:BoundColumn DataField="rows" HeaderText="행 수" />
		<asp:BoundColumn DataField="data" HeaderText="데이터" />
		<asp:BoundColumn DataField="index_size" HeaderText="인덱스" />
		<asp:BoundColumn DataField="crdate" HeaderText="생성일" />
	</Columns>
</asp:DataGrid>
