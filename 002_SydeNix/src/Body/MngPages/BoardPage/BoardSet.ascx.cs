/*
 * Edits one board's basic settings inside the BoardMng admin page and can move the board under
 * another group. On first load it fills the controls from the board's config row, sets a checkbox
 * from the group-settings flag and lists the other groups. On every load it sets the title and
 * passes the save button to the admin-auth check. Saving updates the board name and, only if that
 * touched a row, the flag. Moving gets a new number from the chosen group, runs every Script in
 * BoardTrans.xml with old and new numbers filled in, renames the board's upload folder and redraws
 * the parent's board menu.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BoardLib;
using SydeNix.Body.BoardMng;

using System.IO;

namespace SydeNix.Body.MngPages.BoardPage
{
    /// <summary>
    /// BoardSet에 대한 요약 설명입니다.
    /// </summary>
    public class BoardSet : System.Web.UI.UserControl
    {
        #region "컨트롤 선언"
            /// <summary>
            /// Holds the groupboardcfg_use flag: set from the database in CfgOldDataLoad and
            /// written back by the save click.
            /// </summary>
            protected CheckBox xchk_grouplevel_use;
            protected TextBox otxt_board_name;
            protected ImageButton imgbtn_basicset_save;
            /// <summary>
            /// Lists the groups the board can be moved to; GetGroupList fills it only when the
            /// request is not a postback.
            /// </summary>
            protected DropDownList ddlGroupList;
            protected ImageButton imgBtnBoardTrans;

            /// <summary>
            /// The hosting page, used to find the title label and the auth-deny panel and to redraw
            /// the board menu after a move.
            /// </summary>
            private BoardMng.BoardMng objParentPage;

            #region "변수"
                /// <summary>
                /// Both are filled by NBAdminUtil.GetReqStr on every load; the first three
                /// characters of gBoardNo are used as the group code for auth checks and for
                /// leaving the current group out of the list.
                /// </summary>
                protected string gBoardName = string.Empty;
                protected string gBoardNo = string.Empty;
            #endregion
        #endregion

        #region Page Events
        private void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Throws if the control sits on any other page; the catch below then shows the
                // message.
                objParentPage = (BoardMng.BoardMng)Parent.Page;

                // Has to run first, since the title, the data load and the auth check all read
                // gBoardName or gBoardNo.
                NBAdminUtil.GetReqStr(ref gBoardName, ref gBoardNo);

                // 제목출력
                NBAdminUtil.view_pagetitle((Label)objParentPage.FindControl("lbl_page_name"), "[<font color='#FFC0C0'>" + Server.HtmlEncode(gBoardName) + "</font>] : 기본설정 변경", false);

                //기존자료 Set
                if (!IsPostBack)
                    CfgOldDataLoad();

                // 관리자 체크
                Panel pnlAuthError = (Panel)objParentPage.FindControl("pnl_auth_deny");
                // Runs on postbacks too, after the data load; a board number shorter than three
                // characters makes Substring throw into the catch.
                NBAdminUtil.DisplayAdminAuth(gBoardNo.Substring(0, 3), NBLib.MngAuthRole.BoardMainCfgMod, imgbtn_basicset_save, pnlAuthError);

                // Returning the result of the OkMove script from onclick means a false return
                // stops the postback, so the move handler does not run.
                imgBtnBoardTrans.Attributes["onclick"] = "return OkMove();";
            }
            catch (Exception se)
            {
                // Discards output buffered so far before the alert script is written.
                Response.Clear();
                NBCmnUtil.ViewAlertMsg(this.Page, se.Message);
            }
        }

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
            this.imgbtn_basicset_save.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_basicset_save_Click);
            this.imgBtnBoardTrans.Click += new System.Web.UI.ImageClickEventHandler(this.imgBtnBoardTrans_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }

        #endregion

        #region Method
        //기존자료출력
        private void CfgOldDataLoad()
        {
            SqlConnection dbSqlConn     = null;
            try
            {
                DBUtil.DBConnection(ref dbSqlConn);

                // The query text comes from AdminQryLib.GetBoardCfgData for this board number.
                DataSet myDs = SqlHelper.ExecuteDataset(dbSqlConn, CommandType.Text, AdminQryLib.GetBoardCfgData(gBoardNo));

                if (myDs != null)
                {
                    DataTable dt = myDs.Tables[0];
                    // Only the first row is handed, with this control's child controls, to
                    // NBCmnUtil.DataTbl_to_Control.
                    if (dt.Rows.Count > 0)
                        NBCmnUtil.DataTbl_to_Control(dt.Rows[0], Controls);
                }

                // 1.5.3 그룹 설정 사용 여부 체크 추가
                string bGroupSetUse = SqlHelper.ExecuteScalar(dbSqlConn, CommandType.Text, "SELECT ISNULL(groupboardcfg_use, '0') FROM NB_BoardSet WHERE board_no = " + DBUtil.QryConvStr(gBoardNo, false)).ToString();

                // Closed here because GetGroupList opens its own connection; the finally still
                // disposes this one.
                dbSqlConn.Close();
                // ISNULL in the query turns a null flag into '0', which ConvStrToBool maps to an
                // unchecked box.
                xchk_grouplevel_use.Checked = NBUtil.ConvStrToBool(bGroupSetUse);

                GetGroupList();
            }
            catch (Exception se)
            {
                NBCmnUtil.ViewAlertMsg(this.Page, se.Message);
            }
            finally
            {
                DBUtil.DBConnDispose(ref dbSqlConn);
            }
        }

        private void GetGroupList()
        {
            // Every group except the one whose code equals the board number's first three
            // characters, ordered by code, so the current group is never offered as a target.
            string sqlString = "select group_code, group_name from nb_groupinfo where group_code != " + DBUtil.QryConvStr(gBoardNo.Substring(0, 3), false) + " order by group_code asc";
            
            SqlConnection dbSqlConn = null;
            try
            {
                DBUtil.DBConnection(ref dbSqlConn);

                DataSet myDs = SqlHelper.ExecuteDataset(dbSqlConn, CommandType.Text, sqlString);

                if (myDs != null)
                {
                    // Names are shown and codes are the values, so SelectedValue later yields the
                    // group code given to AdminQryLib.NewBoardNo.
                    ddlGroupList.DataSource = myDs;
                    ddlGroupList.DataTextField = "group_name";
                    ddlGroupList.DataValueField = "group_code";
                    ddlGroupList.DataBind();
                }
            }
            catch (Exception se)
            {
                NBCmnUtil.ViewAlertMsg(this.Page, se.Message);
            }
            finally
            {
                DBUtil.DBConnDispose(ref dbSqlConn);
            }
        }

        //수정
        private void imgbtn_basicset_save_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // The server repeats the auth check for the board's group, so the updates run only
            // when ChkAdminAuth passes, whatever the button looked like on the page.
            if (NBAdminUtil.ChkAdminAuth(gBoardNo.Substring(0, 3), NBLib.MngAuthRole.BoardMainCfgMod))
            {
                SqlConnection dbSqlConn = null;
                try
                {
                    DBUtil.DBConnection(ref dbSqlConn);

                    string sqlString            = string.Empty;
                    int result;

                    // 게시판명 업데이트
                    sqlString = "UPDATE NB_BoardSet SET board_name = " + DBUtil.QryConvStr(otxt_board_name.Text, false) +
                                " WHERE board_no = " + DBUtil.QryConvStr(gBoardNo, false) + " " +
                                "\r\n";

                    if (sqlString.Trim().Length > 0)
                    {
                        result = SqlHelper.ExecuteNonQuery(dbSqlConn, CommandType.Text, sqlString);
                        // The flag is written only after the name update touched a row, and the
                        // success message with a reload of the current URL appears only when both
                        // updates did; a board_no matching no row gives no message at all.
                        if (result > 0)
                        {
                            // 1.5.3 그룹 설정 사용 여부 체크 추가
                            result = SqlHelper.ExecuteNonQuery(dbSqlConn,
                                                        CommandType.Text, 
                                                        "UPDATE NB_BoardSet SET groupboardcfg_use = '" + NBUtil.ConvBoolToStr(xchk_grouplevel_use.Checked) + "' WHERE board_no = " + DBUtil.QryConvStr(gBoardNo, false)
                                                        );

                            if (result > 0)
                                NBCmnUtil.ViewMsgGoUrl(this.Page, Request.Url.ToString(), "수정 완료");
                        }
                    }
                }
                catch (Exception se)
                {
                    NBCmnUtil.ViewAlertMsg(this.Page, se.Message);
                }
                finally
                {
                    DBUtil.DBConnDispose(ref dbSqlConn);
                }
            }
            else
                NBCmnUtil.ViewAlertMsg(this.Page, "권한이 없습니다.");
        }

        //그룹으로 이동
        private void imgBtnBoardTrans_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Checked before any query, with the same role as the save button.
            if (!NBAdminUtil.ChkAdminAuth(gBoardNo.Substring(0, 3), NBLib.MngAuthRole.BoardMainCfgMod))
            {
                NBCmnUtil.ViewAlertMsg(this.Page, "권한이 없습니다.");
                return;
            }

            // SelectedIndex is -1 when nothing is selected, for example when the list is empty.
            if (ddlGroupList.SelectedIndex > -1)
            {
                string sSelGroupNo          = string.Empty;
                // newOgidi is the target group code; OldOgid is the full current board number,
                // used as the #BoardNo# value.
                string newOgidi             = ddlGroupList.SelectedValue;
                string OldOgid              = gBoardNo;

                string newBoardNo           = string.Empty;

                SqlConnection dbSqlConn     = null;
                try
                {
                    DBUtil.DBConnection(ref dbSqlConn);

                    //그룹 번호 얻어오기
                    sSelGroupNo = SqlHelper.ExecuteScalar(dbSqlConn, CommandType.Text, AdminQryLib.NewBoardNo(newOgidi)).ToString();

                    dbSqlConn.Close();
                    // A blank result ends the move without a message; otherwise it is left-padded
                    // with zeros to six characters, e.g. "1234" becomes "001234".
                    if (sSelGroupNo.Trim().Length > 0)
                    {
                        //정식 게시판 번호 만들기

                        newBoardNo = sSelGroupNo.PadLeft(6, '0');

                        // Board 테이블 물리명 변경
                        // 트리거 및 XML에 있는 사항 일괄 수정
                        BoardDbReName(dbSqlConn, OldOgid, newBoardNo);

                        // Runs only after all scripts succeed; if a script throws, the folder is
                        // left unchanged and the catch shows the error.
                        ReNameBoardDataFolder(OldOgid, newBoardNo);

                        // Redraws the parent's board menu before the user is sent back to
                        // BoardMng.aspx.
                        objParentPage.DisplayBoardMenu();

                        NBCmnUtil.ViewMsgGoUrl(this.Page, "BoardMng.aspx", "이동 완료");
                    }
                }
                catch (Exception se)
                {
                    NBCmnUtil.ViewAlertMsg(this.Page, se.Message);
                }
                finally
                {
                    DBUtil.DBConnDispose(ref dbSqlConn);
                }
            }
            else
            {
                NBCmnUtil.ViewAlertMsg(this.Page, "이동할 그룹을 선택해 주세요.");
            }
        }

        //폴더 이름수정
        private void ReNameBoardDataFolder(string sBoardNo, string sNewBoardNo)
        {
            // Board folders sit under the upload root as NB_BoardData_ plus the board number, e.g.
            // NB_BoardData_001234.
            string sOriginPath      = NBUtil.GetUploadRootPath() + "\\NB_BoardData_" + sBoardNo;
            string sNewPath         = NBUtil.GetUploadRootPath() + "\\NB_BoardData_" + sNewBoardNo;

            // A folder already at the new path is deleted with all its contents first, since
            // Directory.Move fails when the destination exists.
            if (Directory.Exists(sNewPath))
                Directory.Delete(sNewPath, true);

            // When the old board has no folder, nothing is moved and no error is raised.
            if (Directory.Exists(sOriginPath))
                Directory.Move(sOriginPath, sNewPath);
        }

        private bool BoardDbReName(SqlConnection dbSqlConn, string sOldBoardNo, string sNewBoardNo)
        {
            bool ret                = false;

            // Returns true once both numbers are non-blank, even when the file holds no Script
            // element.
            if (sOldBoardNo.Trim().Length > 0 && sNewBoardNo.Trim().Length > 0)
            {
                System.Xml.XmlDocument myXmlDoc = new System.Xml.XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched while loading.
                myXmlDoc.XmlResolver = null;
                myXmlDoc.Load(Server.MapPath("../../CfgXml/BoardTrans.xml"));

                // Every Script element anywhere in the file, in document order, is run as one
                // command.
                System.Xml.XmlNodeList scriptList = myXmlDoc.GetElementsByTagName("Script");

                if (scriptList.Count > 0)
                {
                    string sScript = string.Empty;
                    foreach (System.Xml.XmlNode oScriptNode in scriptList)
                    {
                        sScript = oScriptNode.InnerText;

                        if (sScript.Length > 0)
                        {
                            // Placeholders are replaced before HtmlDecode, so encoded text such as
                            // &lt; becomes < in the final SQL.
                            sScript = Server.HtmlDecode(ReplaceString(sScript, sOldBoardNo, sNewBoardNo));

                            // Scripts run one by one without a transaction; if one throws, those
                            // before it stay applied and the rest are skipped.
                            SqlHelper.ExecuteNonQuery(dbSqlConn, CommandType.Text, sScript);
                        }
                    }
                }

                ret = true;
            }

            return ret;
        }

        //replace str
        private string ReplaceString(string sOriginStr, string sBoardNo, string sNewBoardNo)
        {
            // #BoardNo# is replaced before #NewBoardNo#, which is safe because "#NewBoardNo#" does
            // not contain "#BoardNo#"; e.g. "#BoardNo#->#NewBoardNo#" with 001002 and 004001 gives
            // "001002->004001".
            string sRetStr          = sOriginStr.Replace("#BoardNo#", sBoardNo);
            sRetStr                 = sRetStr.Replace("#NewBoardNo#", sNewBoardNo);

            return sRetStr;
        }

        #endregion
    }
}
