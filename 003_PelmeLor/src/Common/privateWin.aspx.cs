/*
 * Gates a private board post behind its password: Page_Load fills mPageQryInfo from the request
 * query, and the send button checks the entered password against the one stored for that board and
 * post. On a match, GoView records the board and post pair in session and redirects to the board
 * view. The back link goes to the board link built from the same query info.
 */
namespace PelmeLor.Common {
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using EeekSoft.Web;
    using BoardLib;

    /// <summary>
    /// Summary description for privateWin.
    /// </summary>
    public class PrivateWin : System.Web.UI.Page {
        protected System.Web.UI.WebControls.TextBox txtPwd;
        protected System.Web.UI.WebControls.Button  btnSend;
        protected System.Web.UI.WebControls.LinkButton lnk_go_back;
        public  NBLib.PageQryStr mPageQryInfo;
        
        private void Page_Load(object sender, System.EventArgs e) {
            NBUtil.RequestQryLoad(ref this.mPageQryInfo);
        }

        /// <summary>
        /// 비밀번호 입력 후 일치여부 판단
        /// </summary>
        /// <param name="sPwd"></param>
        /// <returns></returns>
        private bool PwdChk(string sPwd) {
            SqlConnection cn = null;
            bool bCheckYN = false;
            // The board number is joined into the table name, so only letters, digits and
            // underscores are accepted; anything else returns false without querying.
            if (mPageQryInfo.sBoardNo == null || !Regex.IsMatch(mPageQryInfo.sBoardNo, "^[0-9A-Za-z_]+$")) {
                return bCheckYN;
            }
            try {
                DBUtil.DBConnection(ref cn);
                string strQry = "select pwd from NB_BoardData_" + mPageQryInfo.sBoardNo + " where idx_no = " + DBUtil.QryConvInt(mPageQryInfo.sIdxNo, "0", false);
                string strPwd = SqlHelper.ExecuteScalar(cn, CommandType.Text, strQry).ToString();

                // An exact, case-sensitive match is required; only the entered text is trimmed.
                if (strPwd.CompareTo(sPwd) == 0) {
                    bCheckYN = true;
                }

            } catch (Exception exp) {
                // Any failure shows the exception message as an alert and leaves the result false.
                NBCmnUtil.ViewAlertMsg(this, exp.Message);
            } finally {
                DBUtil.DBConnDispose(ref cn);
            }
            return bCheckYN;
        }

        #region 웹 폼 디자이너에서 생성한 코드
        override protected void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }
		
        private void InitializeComponent() {    
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            this.lnk_go_back.Click += new System.EventHandler(this.lnk_go_back_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void btnSend_Click(object sender, System.EventArgs e) {
            if (PwdChk(txtPwd.Text.Trim())) {
                this.GoView();
            } else {
                NBCmnUtil.ViewAlertMsg(this, "비밀번호가 일치하지 않습니다.");
            }
        }

        private void GoView() {
            //view 화면으로 이동
            Session["PrivatePassIdx"] = mPageQryInfo.sBoardNo + "_" + mPageQryInfo.sIdxNo;
            // The replace is case-sensitive, so ".../Common/PrivateWin.aspx?..." becomes
            // ".../Board.aspx?..." only with that exact casing.
            string strUrl = this.Request.Url.ToString().Replace("Common/PrivateWin", "Board");
            this.Response.Redirect(strUrl, false);
        }

        private void lnk_go_back_Click(object sender, System.EventArgs e) {
            NBCmnUtil.ViewMsgGoUrl(this, NBUtil.GetBoardTransLink_WithCat( this.mPageQryInfo.sBoardNo, this.mPageQryInfo.sCatName, this.mPageQryInfo ), "");
        }
    }
}
