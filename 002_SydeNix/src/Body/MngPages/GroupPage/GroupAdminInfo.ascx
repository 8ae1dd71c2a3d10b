<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.GroupPage.GroupAdminInfo" %>
<%@ Register TagPrefix="uc" TagName="GroupPage_MC" Src="GroupPage_MC.ascx" %>
<uc:GroupPage_MC id="GroupPage_MC1" runat="server" />
<script type="text/javascript">
function WinOpenSimple(sUrl, sName, sOpt) { window.open(sUrl, sName, sOpt); return false; }
</script>
<table id="tbl_admin_list" runat="server" border="1" cellspacing="0" cellpadding="3"></table>
<input type="hidden" id="hid_sel_rdo" runat="server">
<p>
<asp:Button id="btn_add_admin" runat="server" Text="관리자 추가" />
<asp:Button id="btn_mod_admin" runat="server" Text="관리자 수정" />
<asp:Button id="btn_del_admin" runat="server" Text="관리자 삭제" OnClientClick="return confirm('선택한 관리자를 삭제하시겠습니까?');" />
<asp:Button id="btn_mng_auth_group" runat="server" Text="권한 그룹 관리" />
</p>
