using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BoardLib;
using System.Data.SqlClient;

namespace SydeNix.Body.MngPages.BoardPage
{
    /// <summary>
    /// BoardPage_MC에 대한 요약 설명입니다.
    /// </summary>
    public class BoardPage_MC : System.Web.UI.UserControl
    {
        protected HyperLink hyp_basic_set;
        protected HyperLink hyp_enable_set;
        protected HyperLink hyp_display_set;
        protected HyperLink hyp_design_set;
        protected HyperLink hyp_board_set;
        protected HyperLink hyp_category_mng;
        protected HyperLink hyp_boardlevel_mng;

        #region 변수
        string gBoardName = string.Empty;   //게시판명
        string gBoardNo = string.Empty;     //게시판번호
        #endregion

        #region Page Events

        private void Page_Load(object sender, EventArgs e)
        {
            //환경설정 보여주기
            SetHypLink();
        }
        #endregion

        #region Method
        //환경설정 하이퍼링크
        private void SetHypLink()
        {
            // Fills gBoardName and gBoardNo from the request. It has to run first because the
            // query suffix below and GetGroupSetUse both read them.
            NBAdminUtil.GetReqStr(ref gBoardName, ref gBoardNo);
            
            // Every settings link gets this same suffix. Only the board name is URL-encoded; the
            // board number is appended as it is.
            string addQrystr    = "&bno=" + gBoardNo + "&bnm=" + Server.UrlEncode(gBoardName);
            string vm           = NBCmnUtil.QStrLoad("vm");

            // vm is passed on only when it is present, so the links keep the current view mode
            // without adding an empty parameter.
            if (!NBUtil.StrEmptyChk(vm))
            {
                addQrystr += "&vm=" + vm;
            }

            hyp_board_set.NavigateUrl = "../../BoardMng/BoardMng.aspx?pgc=BoardPage/BoardSet.ascx"         + addQrystr;

            #region 1.5.3 그룹설정 상속추가
            //게시판 기본설정, 게시판 사용 권한, 그룹 별 표시 설정값이 상속 처리 되었을 경우 체크하여 처리 하도록 수정 

            // 현재 게시판의 게시판 기본설정, 게시판 사용 권한, 그룹 별 표시 설정값이 상속 처리 되었는지 DB에서 값을 가지고 온다.
            if (GetGroupSetUse())
            {
                //그룹 설정값이 있을 경우 현재 게시판 설정을 변경 할 수 없도록 Disable 처리한다.

                //게시판 기본설정
                hyp_basic_set.Enabled = false;
                                
                hyp_basic_set.ToolTip = "그룹 관리에서 설정한 내용이 적용 됩니다.";

                //게시판 사용 권한
                hyp_enable_set.Enabled = false;
                
                hyp_enable_set.ToolTip = "그룹 관리에서 설정한 내용이 적용 됩니다.";

                //그룹 별 표시 설정
                hyp_display_set.Enabled = false;
                
                hyp_display_set.ToolTip = "그룹 관리에서 설정한 내용이 적용 됩니다.";

                // 조회 할게시판의 메뉴에서 게시판 기본설정, 게시판 사용 권한, 그룹별 표시 설정강을 조회하려고 할 경우 게시판 정보 조회 화면으로 보낸다.

                // 게시판 기본설정, 게시판 사용 권한, 그룹별표시설정 에 대한 값이 Request 객체가 조회 값인지를 판단
                string pgc = NBCmnUtil.QStrLoad("pgc");

                // pgc is compared in upper case so that any casing in the query string is caught.
                // Only these three pages follow the group setting.
                if (pgc.ToUpper().Equals("BOARDPAGE/BOARDBASICSET.ASCX") || pgc.ToUpper().Equals("BOARDPAGE/BOARDENABLESET.ASCX") || pgc.ToUpper().Equals("BOARDPAGE/BOARDDISPLAYSET.ASCX"))
                {
                    // Passing false does not end the response, so the remaining links below are
                    // still set on this request.
                    Response.Redirect("../BoardMng/BoardMng.aspx?pgc=BoardPage/BoardSet.ascx" + addQrystr, false);
                }
            }
            else
            {
                // These targets are set only when the group setting is off. With it on, the three
                // links stay disabled and have no target.
                hyp_basic_set.NavigateUrl = "../../BoardMng/BoardMng.aspx?pgc=BoardPage/BoardBasicSet.ascx" + addQrystr;
                hyp_enable_set.NavigateUrl = "../../BoardMng/BoardMng.aspx?pgc=BoardPage/BoardEnableSet.ascx" + addQrystr;
                hyp_display_set.NavigateUrl = "../../BoardMng/BoardMng.aspx?pgc=BoardPage/BoardDisplaySet.ascx" + addQrystr;
            }
            #endregion

            hyp_design_set.NavigateUrl      = "../../BoardMng/BoardMng.aspx?pgc=BoardPage/BoardDesignSet.ascx"   + addQrystr;
            hyp_category_mng.NavigateUrl    = "../../BoardMng/BoardMng.aspx?pgc=BoardPage/BoardCategorySet.ascx" + addQrystr;
            hyp_boardlevel_mng.NavigateUrl  = "../../BoardMng/BoardMng.aspx?pgc=BoardPage/BoardLevelMng.ascx"    + addQrystr;

            if (!NBUtil.StrEmptyChk(Request.QueryString["pgc"]))
            {
                foreach (Control control in Controls)
                {
                    // Every control whose ID starts with hyp_ must be a HyperLink, or the cast
                    // below throws.
                    if (control.ID != null && control.ID.StartsWith("hyp_"))
                    {
                        HyperLink hLink = (HyperLink)control;
                        // The match is case-sensitive and a hit at index 0 is not counted; every
                        // target starts with the relative path, so a real hit is never at 0. Links
                        // without a target are never bolded.
                        if (hLink.NavigateUrl.IndexOf(Request.QueryString["pgc"]) > 0)
                            hLink.Style["font-weight"] = "bold";
                    }
                }
            }
        }

        #region 1.5.3 그룹설정 상속추가

            #region "현재 게시판의 설정값이 부모 또는 모든 그룹에 상속 되었는지를 체크한다."

            /// <summary>
            /// Returns true only when groupboardcfg_use converts to true, and a NULL column reads
            /// as '0'. On a query error the message is shown and false is returned, so the links
            /// stay editable.
            /// </summary>
            private bool GetGroupSetUse()
            {
                bool bRet   = false;

                try
                {
                    string sSql = "SELECT ISNULL(groupboardcfg_use, '0') FROM nb_boardset WHERE board_no = " + DBUtil.QryConvStr(gBoardNo, false);
                    string sRet = DBUtil.RunDBToScalar(CommandType.Text, sSql);
                    
                    if (NBUtil.ConvStrToBool(sRet))
                    {
                        bRet = true;
                    }
                }
                catch (Exception ex)
                {
                    NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
                }

                return bRet;
            }

            #endregion

        #endregion

        #endregion

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 이 호출은 ASP.NET 웹 폼 디자이너에 필요합니다.
            //
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load                   += new System.EventHandler(this.Page_Load);
        }

        #endregion
    }
}
