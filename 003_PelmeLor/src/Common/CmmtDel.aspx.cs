/*
 * Deletes one comment from a board's own comment table, picked by the bno, idxno and cmmtidx query
 * values. Each request first reads the query values and the board config, and then NotPassDelete
 * picks the path. Board admins and logged-in members delete on postback with no password, while
 * guests type the comment password and WBImgDelOk_Click does the delete. DelCmmt checks the right
 * to delete and runs the delete, and it reports both success and failure by throwing exceptions
 * whose messages the callers' catch blocks pass to NBCmnUtil.ViewMsgOpenerReLoad.
 */
namespace PelmeLor.Common
{
    using BoardLib;
    using System;
    using System.Data;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;


    public class CmmtDel : System.Web.UI.Page 
	{
        #region event handler 설정
        protected System.Web.UI.WebControls.TextBox WNTxtPwd;
        protected System.Web.UI.WebControls.ImageButton WBImgDelOk;
        #endregion

        #region 변수선언
        /// <summary>
        /// Raw query values, trimmed only; DelCmmt passes the two indexes through DBUtil.QryConvInt
        /// when it builds SQL.
        /// </summary>
        private string mIdxNo = string.Empty;
        private string mCmmtIdx = string.Empty;
        private string mBoardNo = string.Empty;
        /// <summary>
        /// Each holds either "none" or an empty string, and DispDirectDel sets them so that one of
        /// the two is "none".
        /// </summary>
        public string dispNotLogin = "none";
        public string dispLogin = "none";

        /// <summary>
        /// Filled in Page_Load for board mBoardNo; its bps_level_info drives every admin check
        /// later in the request.
        /// </summary>
        private BoardLib.NBLib.CurBoardCfg mBoardCfg;
        #endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
            DoLoadQryStr();

            // Must run before NotPassDelete and the click handler, because their admin tests read
            // bps_level_info from this config.
            NBUtil.GetData_BoardCfg(ref mBoardCfg, mBoardNo, "LIST", "");

            NotPassDelete();
        }

        private void DoLoadQryStr()
        {
            // bno becomes part of a table name, so only word characters pass. For bno=free the
            // table is NB_CommentData_free, while bno=free-1 fails the pattern and leaves mBoardNo
            // empty, so a delete attempt stops at the select-a-comment message.
            if (Request.QueryString["bno"] != null && Regex.IsMatch(Request.QueryString["bno"].Trim(), @"^\w+$")) { this.mBoardNo = Request.QueryString["bno"].Trim(); }
            if (Request.QueryString["idxno"] != null) { this.mIdxNo = Request.QueryString["idxno"].Trim(); }
            if (Request.QueryString["cmmtidx"] != null) { this.mCmmtIdx = Request.QueryString["cmmtidx"].Trim(); }
        }

        #region Web Form 디자이너에서 생성한 코드
		override protected void OnInit(EventArgs e)
		{
            //
            // CODEGEN: 이 호출은 ASP.NET Web Form 디자이너에 필요합니다.
            //
            InitializeComponent();
            base.OnInit(e);
            // 다른 회원의 페이지로 만든 삭제 요청은 view state 검사에서 막힌다 (.NET Framework; Mono는 이 키를 쓰지 않는다).
            ViewStateUserKey = NBCmnUtil.GetCookieValue("MBNO");
        }
		
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{    
            this.WBImgDelOk.Click += new System.Web.UI.ImageClickEventHandler(this.WBImgDelOk_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion

        /// <summary>
        /// true shows the dispLogin block after a direct delete; false shows the dispNotLogin
        /// block.
        /// </summary>
        private void DispDirectDel(bool bFlag)
        {
            if (bFlag)
            {
                dispNotLogin = "none";
                dispLogin = "";
            }
            else
            {
                dispNotLogin = "";
                dispLogin = "none";
            }
        }

        private void NotPassDelete()
        {
            try
            {
                if (NBUtil.isAdminLogin(mBoardCfg.bps_level_info) || NBUtil.isLogin())
                {
                    // 주소를 여는 것만으로는 지우지 않는다. 로그인한 회원은 비밀번호 없이 삭제 버튼으로 지운다.
                    if (!IsPostBack)
                    {
                        this.WNTxtPwd.Visible = false;
                        DispDirectDel(false);
                    }
                    else if (!NBUtil.StrEmptyChk(this.mBoardNo) && !NBUtil.StrEmptyChk(this.mIdxNo) && !NBUtil.StrEmptyChk(this.mCmmtIdx))
                    {
                        // bDirect true makes a successful delete switch the display blocks instead
                        // of throwing the success message.
                        DelCmmt(this.mIdxNo, this.mCmmtIdx, this.mBoardNo, true);
                    }
                    else
                    {
                        throw (new System.Exception("삭제하실 코멘트를 선택해 주세요."));
                    }
                }
                else
                {
                    // Guests keep the password box and are handled later by WBImgDelOk_Click.
                    DispDirectDel(false);
                }
            }
            catch (System.Exception ex)
            {
                // Catches both the validation exception above and any message DelCmmt throws,
                // success or failure.
                NBCmnUtil.ViewMsgOpenerReLoad(this.Page, ex.Message, true);
            }
        }

		private void WBImgDelOk_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            try
            {
                // Page_Load runs before this handler on a postback, so for admins and members the
                // delete has already been tried by then.
                if (NBUtil.isAdminLogin(mBoardCfg.bps_level_info) || NBUtil.isLogin())
                {
                    return;     // NotPassDelete에서 지웠다.
                }
                // A blank or all-space password is rejected here, before any database work.
                if (this.WNTxtPwd.Text.Trim().Length > 0)
                {
                    if (!NBUtil.StrEmptyChk(this.mBoardNo) && !NBUtil.StrEmptyChk(this.mIdxNo) && !NBUtil.StrEmptyChk(this.mCmmtIdx))
                    {
                        DelCmmt(this.mIdxNo, this.mCmmtIdx, this.mBoardNo, false);
                    }
                    else
                    {
                        throw (new System.Exception("삭제하실 코멘트를 선택해 주세요."));
                    }
                }
                else
                {
                    NBCmnUtil.ViewAlertMsg(this.Page, "비밀번호를 입력해 주세요.");
                }
            }
            catch (System.Exception ex)
            {
                NBCmnUtil.ViewMsgOpenerReLoad(this.Page, ex.Message, true);
            }
        }

        private void DelCmmt(string sIdxNo, string sCmmtIdx, string sBoardNo, bool bDirect)
        {
            System.Data.SqlClient.SqlConnection conn = null;

            try
            {
                DBUtil.DBConnection(ref conn);

                string sQry = string.Empty;
                bool bUseChk = false;
                bool bDelFlag = false;
                int itmp = 0;

                // Admins skip the ownership check. Members must own the comment through guest_no
                // matching the URL-decoded MBNO cookie, and guests must give its stored pwd.
                if (NBUtil.isAdminLogin(this.mBoardCfg.bps_level_info))
                {
                    bUseChk = true;
                }
                else
                {
                    if (NBUtil.isLogin())
                    {
                        sQry = "SELECT count(*) from NB_CommentData_" + sBoardNo + 
                            "\tWHERE idx_no = " + DBUtil.QryConvInt(sIdxNo) + 
                            " AND cmmt_idx = " + DBUtil.QryConvInt(sCmmtIdx) + 
                            " AND guest_no = " + DBUtil.QryConvStr(Server.UrlDecode(Request.Cookies["MBNO"].Value));

                        // A count of 0 leaves bUseChk false, and that ends in the
                        // wrong-password-or-no-right message.
                        itmp = int.Parse(SqlHelper.ExecuteScalar(conn, CommandType.Text, sQry).ToString());
                        if (itmp > 0) bUseChk = true;
                    }
                    else
                    {
                        sQry = "SELECT count(*) FROM NB_CommentData_" + sBoardNo +
                            "\tWHERE idx_no = " + DBUtil.QryConvInt(sIdxNo) + 
                            " AND cmmt_idx = " + DBUtil.QryConvInt(sCmmtIdx) + 
                            " AND pwd = " + DBUtil.QryConvStr(this.WNTxtPwd.Text.Trim());

                        itmp = int.Parse(SqlHelper.ExecuteScalar(conn, CommandType.Text, sQry).ToString());
                        if (itmp > 0) bUseChk = true;
                    }
                }

                if (bUseChk)
                {
                    sQry = "delete NB_CommentData_" + sBoardNo + " where idx_no = " + DBUtil.QryConvInt(sIdxNo) + " and cmmt_idx = " + DBUtil.QryConvInt(sCmmtIdx);
                    // A delete that changes no rows, for example a comment that is already gone,
                    // also counts as failure.
                    if (SqlHelper.ExecuteNonQuery(conn, CommandType.Text, sQry) > 0)
                    {
                        bDelFlag = true;
                    }
                }

                if (bDelFlag)
                {
                    if (bDirect)
                    {
                        DispDirectDel(true);
                    }
                    else
                    {
                        // Success on the password path is raised as an exception, so the caller's
                        // catch shows it with the same message call it uses for errors.
                        throw new System.Exception("삭제 되었습니다.");
                    }
                }
                else
                {
                    throw new System.Exception("비밀번호가 틀리거나 삭제 권한이 없습니다.");
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and on every thrown message, so the connection is disposed on
                // both paths.
                DBUtil.DBConnDispose(ref conn);
            }
        }
    }
}
