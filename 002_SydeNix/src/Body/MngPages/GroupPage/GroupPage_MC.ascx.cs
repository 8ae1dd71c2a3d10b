/*
 * Builds the menu of a group's admin sub-pages. It takes the group code from the gno query value
 * and points each hyperlink at BoardMng.aspx, with pgc naming a GroupPage control plus the gno and
 * any vm value. The link whose address contains the current pgc is shown in bold. Without gno, a
 * message is shown and the browser is sent back.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using BoardLib;

namespace SydeNix.Body.MngPages.GroupPage
{
  public class GroupPage_MC : System.Web.UI.UserControl
	{
    protected System.Web.UI.WebControls.HyperLink hyp_groupboardcfg_mng;
    protected System.Web.UI.WebControls.HyperLink hyp_groupdesigncfg_mng;
    protected System.Web.UI.WebControls.HyperLink hyp_groupdisplaycfg_mng;
    protected System.Web.UI.WebControls.HyperLink hyp_groupenable_mng;
    protected System.Web.UI.WebControls.HyperLink hyp_group_state;
    protected System.Web.UI.WebControls.HyperLink hyp_board_create;
    protected System.Web.UI.WebControls.HyperLink hyp_groupadmin_mng;
    protected System.Web.UI.WebControls.HyperLink hyp_grouppoint_mng;
    protected System.Web.UI.WebControls.HyperLink hyp_grouplevel_mng;

    private void Page_Load(object sender, System.EventArgs e)
    {
      // 여기에 사용자 코드를 배치하여 페이지를 초기화합니다.
      SetHypLink();
    }

    private void SetHypLink()
    {
      string sGroupCode = string.Empty;
      if (Request.QueryString["gno"] != null)
      {
        sGroupCode = Request.QueryString["gno"];

        // gno is read from Request.QueryString directly, while vm goes through QStrLoad.
        string vm = NBCmnUtil.QStrLoad("vm");
        string vmStr = string.Empty;
        // The vm value is carried over only when it is non-empty, so the sub-pages keep the same
        // view mode.
        if (!NBUtil.StrEmptyChk(vm))
        {
          vmStr = "&vm=" + vm;
        }

        hyp_group_state.NavigateUrl = "../../BoardMng/BoardMng.aspx?pgc=GroupPage/GroupBoardState.ascx&gno=" + sGroupCode + vmStr;
        hyp_board_create.NavigateUrl = "../../BoardMng/BoardMng.aspx?pgc=GroupPage/BoardCreate.ascx&gno=" + sGroupCode + vmStr;
        hyp_groupboardcfg_mng.NavigateUrl = "../../BoardMng/BoardMng.aspx?pgc=GroupPage/GroupBoardCfg.ascx&gno=" + sGroupCode + vmStr;
        hyp_groupenable_mng.NavigateUrl = "../../BoardMng/BoardMng.aspx?pgc=GroupPage/GroupBoardEnable.ascx&gno=" + sGroupCode + vmStr;
        hyp_groupdisplaycfg_mng.NavigateUrl = "../../BoardMng/BoardMng.aspx?pgc=GroupPage/GroupDisplaySet.ascx&gno=" + sGroupCode + vmStr;
        hyp_groupdesigncfg_mng.NavigateUrl = "../../BoardMng/BoardMng.aspx?pgc=GroupPage/GroupDesignCfg.ascx&gno=" + sGroupCode + vmStr;
        hyp_grouplevel_mng.NavigateUrl = "../../BoardMng/BoardMng.aspx?pgc=GroupPage/GroupLevelMng.ascx&gno=" + sGroupCode + vmStr;
        hyp_groupadmin_mng.NavigateUrl = "../../BoardMng/BoardMng.aspx?pgc=GroupPage/GroupAdminInfo.ascx&gno=" + sGroupCode + vmStr;
        hyp_grouppoint_mng.NavigateUrl = "../../BoardMng/BoardMng.aspx?pgc=GroupPage/GroupPointCfg.ascx&gno=" + sGroupCode + vmStr;

        if (!NBUtil.StrEmptyChk(Request.QueryString["pgc"]))
        {
          // Only the direct children of this control are scanned, and any child whose ID starts
          // with hyp_ is cast to HyperLink.
          foreach (Control ctrl in this.Controls)
          {
            if (ctrl.ID != null && ctrl.ID.StartsWith("hyp_"))
            {
              HyperLink hypTarget = (HyperLink)ctrl;
              // The pgc value sits after "pgc=" in every URL, so a match never lands at index 0.
              // For example, pgc=GroupPage/BoardCreate.ascx makes hyp_board_create bold.
              if (hypTarget.NavigateUrl.IndexOf(Request.QueryString["pgc"]) > 0)
              {
                hypTarget.Style["font-weight"] = "bold";
              }
            }
          }
        }
      }
      else
      {
        NBCmnUtil.ViewMsgGoBack(Page,"그룹 코드가 없습니다.");
      }
    }

    override protected void OnInit(EventArgs e)
    {
      InitializeComponent();
      base.OnInit(e);
    }

    private void InitializeComponent()
    {
      this.Load += new System.EventHandler(this.Page_Load);
    }

    public GroupPage_MC()
    {
    }
  }
}
