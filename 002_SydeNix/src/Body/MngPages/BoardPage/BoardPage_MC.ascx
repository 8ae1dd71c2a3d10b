<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.BoardPage.BoardPage_MC" %>
<div>
<asp:HyperLink id="hyp_board_set" runat="server" Text="게시판 정보" /> |
<asp:HyperLink id="hyp_basic_set" runat="server" Text="기본 설정" /> |
<asp:HyperLink id="hyp_category_mng" runat="server" Text="카테고리 관리" />
<asp:HyperLink id="hyp_enable_set" runat="server" Visible="false" />
<asp:HyperLink id="hyp_display_set" runat="server" Visible="false" />
<asp:HyperLink id="hyp_design_set" runat="server" Visible="false" />
<asp:HyperLink id="hyp_boardlevel_mng" runat="server" Visible="false" />
</div>
<br>
