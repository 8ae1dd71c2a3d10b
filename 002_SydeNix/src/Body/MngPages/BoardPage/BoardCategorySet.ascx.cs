/*
 * A user control for managing one board's categories, hosted inside the BoardMng page. It lists,
 * adds, renames and deletes category rows in NB_CategoryData, and moves posts from one category to
 * another in the board's own data table. The board name and number come from the request on every
 * Load and are shared by all handlers. The grid is bound on the first load and after every change.
 * The two move drop-downs are rebuilt in PreRender on every request, after all event handlers have
 * run. Every change handler checks the CategoryMod permission for the first three characters of
 * the board number before it touches the database.
 */
using System;
using System.Collections;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using BoardLib;

namespace SydeNix.Body.MngPages.BoardPage {
    public class BoardCategorySet : System.Web.UI.UserControl {
        /// <summary>
        /// Filled from the request on each Load. Every permission check reads gBoardNo.Substring(0,
        /// 3), so the board number must be at least three characters long.
        /// </summary>
        protected string gBoardName = string.Empty;
        protected string gBoardNo = string.Empty;

        protected LinkButton lnk_board_info;
        protected LinkButton lnk_basic_set;
        protected LinkButton lnk_design_set;
        protected LinkButton lnk_level_set;
        protected LinkButton lnk_category_mng;
        protected DataGrid dGroupList;
        protected TextBox txt_cat_code;
        protected TextBox txt_cat_name;
        protected LinkButton lnk_display_set;
        protected ImageButton imgbtn_cat_add;
        protected DropDownList ddl_src_cat;
        protected DropDownList ddl_tar_cat;
        protected ImageButton imgbtn_cat_move;
        protected Literal ltr_none_cat;

        /// <summary>
        /// The hosting page, cast in Page_Load. It is used to reach the page-level title label and
        /// the permission-denied panel.
        /// </summary>
        private SydeNix.Body.BoardMng.BoardMng objParentPage;

        protected override void OnInit(EventArgs e) {
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent() {
            this.imgbtn_cat_add.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_cat_add_Click);
            this.imgbtn_cat_move.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_cat_move_Click);
            this.Load += new System.EventHandler(this.Page_Load);
            this.PreRender += new System.EventHandler(this.Page_PreRender);
        }

        /// <summary>
        /// 컨트롤의 렌더 직전 이벤트 - 카테고리 이동컨트롤의 바인딩
        /// </summary>
        private void Page_PreRender(object sender, System.EventArgs e) {
            // PreRender runs after the postback handlers, so the source and target lists already
            // include any category added, renamed or deleted in this request.
            DoCatMoveBind();            // 카테고리 이동 컨트롤의 바인딩
        }

        private void Page_Load(object sender, EventArgs e) {
            try {
                // Runs on every request, including postbacks, because these fields are not kept
                // between requests.
                NBAdminUtil.GetReqStr(ref gBoardName, ref gBoardNo);                        // 게시판 이름, 번호

                // This must be set before the calls below that look up controls on the hosting
                // page. If the control is hosted by a different page type, the cast throws and the
                // catch shows the message.
                objParentPage = (BoardMng.BoardMng)Parent.Page;
                // On postbacks the grid is rebound by the handler that ran, not here.
                if(!IsPostBack) DoCatDataBind();                                            // 카테고리 리스트 바인딩
                NBAdminUtil.view_pagetitle((Label)objParentPage.FindControl("lbl_page_name")       // 페이지 타이틀
                                                , "[<font color='#FFC0C0'>" + gBoardName + "</font>] : 카테고리 관리", false);

                // Grid command events are raised after Load, so attaching the handlers here on
                // each request is still in time for them.
                DoPageEventSet();
                Panel pnl_auth_deny = (Panel)objParentPage.FindControl("pnl_auth_deny");    // 관리자 권한 체크
                // Passes the add and move buttons together with the page's deny panel to the same
                // CategoryMod check that the handlers below repeat on each click.
                NBAdminUtil.DisplayAdminAuth(gBoardNo.Substring(0, 3), NBLib.MngAuthRole.CategoryMod, imgbtn_cat_add, pnl_auth_deny);
                NBAdminUtil.DisplayAdminAuth(gBoardNo.Substring(0, 3), NBLib.MngAuthRole.CategoryMod, imgbtn_cat_move, pnl_auth_deny);
            } catch(Exception f) {
                NBCmnUtil.ViewAlertMsg(this.Page, f.Message);
            }
        }

        /// <summary>
        /// 카테고리 코드 생성
        /// </summary>
        private void GetNewCatCode() {
            System.Data.SqlClient.SqlConnection dbConn = null;
            try {
                DBUtil.DBConnection(ref dbConn);                        // DB Connection
                string gNewCateCode = SqlHelper.ExecuteScalar(dbConn, CommandType.Text, AdminQryLib.NewCatCode(gBoardNo)).ToString();
                // Only codes 0–99 are accepted, so each code fits in two characters. For example,
                // a query result of "7" becomes "07" and enables the add button. A result of "100"
                // disables adding. A non-numeric result throws in Int32.Parse, shows an alert and
                // leaves the button's enabled state unchanged.
                if(gNewCateCode.Length > 0 && Int32.Parse(gNewCateCode) < 100) {
                    txt_cat_code.Text = gNewCateCode.PadLeft(2, '0');
                    imgbtn_cat_add.Enabled = true;
                } else {
                    imgbtn_cat_add.Enabled = false;
                }
            } catch(Exception f) {
                NBCmnUtil.ViewAlertMsg(this.Page, f.Message);
            } finally {
                DBUtil.DBConnDispose(ref dbConn);                       // DB Connection
            }
        }

        private void DoPageEventSet() {
            // These grid handlers are not wired in InitializeComponent, so this method must run on
            // every Load for the commands to work.
            dGroupList.CancelCommand += new DataGridCommandEventHandler(dGroupList_CancelCommand);
            dGroupList.EditCommand += new DataGridCommandEventHandler(dGroupList_EditCommand);
            dGroupList.UpdateCommand += new DataGridCommandEventHandler(dGroupList_UpdateCommand);
            dGroupList.DeleteCommand += new DataGridCommandEventHandler(dGroupList_DeleteCommand);
        }

        /// <summary>
        /// 카테고리 리스트 바인딩
        /// </summary>
        private void DoCatDataBind() {
            // Each change handler calls this method to refresh the grid, the next free code and
            // the uncategorized count in a single step.
            System.Data.SqlClient.SqlConnection dbConn = null;
            try {
                DBUtil.DBConnection(ref dbConn);                        // DB Connection
                DataSet dsCatList = SqlHelper.ExecuteDataset(dbConn, CommandType.Text, AdminQryLib.CatList(gBoardNo));
                dGroupList.DataSource = dsCatList;
                // The update handler relies on this key field to find which cat_code the edited
                // row belongs to.
                dGroupList.DataKeyField = "cat_code";
                dGroupList.DataBind();
                // The two helpers open their own connections while this one is still open. The
                // outer connection is released only after both have returned.
                GetNewCatCode();                                        // 카테고리 코드 생성
                GetNoneCateCnt();                                       // 미분류 건수 반환
            } catch(Exception f) {
                NBCmnUtil.ViewAlertMsg(this.Page, f.Message);
            } finally {
                DBUtil.DBConnDispose(ref dbConn);                       // DB Connection
            }
        }

        /// <summary>
        /// 미분류 건수 반환
        /// </summary>
        private void GetNoneCateCnt() {
            System.Data.SqlClient.SqlConnection dbConn = null;
            try {
                DBUtil.DBConnection(ref dbConn);                        // DB Connection
                int gNoneCateCount = Int32.Parse(SqlHelper.ExecuteScalar(dbConn, CommandType.Text, AdminQryLib.NoneCatCnt(gBoardNo)).ToString());
                // The "#,##0" format adds thousands separators, for example 1234 becomes "1,234",
                // and still shows 0 as "0".
                ltr_none_cat.Text = gNoneCateCount.ToString("#,##0");
            } catch(Exception f) {
                NBCmnUtil.ViewAlertMsg(this.Page, f.Message);
            } finally {
                DBUtil.DBConnDispose(ref dbConn);                       // DB Connection
            }
        }

        #region Datagrid Event

        /// <summary>
        /// 카테고리 삭제하기
        /// </summary>
        private void dGroupList_DeleteCommand(object source, DataGridCommandEventArgs e) {
            // This method is reached only after Load has wired it, so gBoardNo has already been
            // read from the request.
            if(NBAdminUtil.ChkAdminAuth(gBoardNo.Substring(0, 3), NBLib.MngAuthRole.CategoryMod)) {      // 권한 체크
                System.Data.SqlClient.SqlConnection dbConn = null;
                try {
                    DBUtil.DBConnection(ref dbConn);                                // DB Connection

                    // The category code is read from the text of the row's first cell, not from
                    // DataKeys. A blank cell skips the delete and the rebind.
                    string gCatCode = e.Item.Cells[0].Text.Trim();                  // 삭제할 항목
                    if(gCatCode.Trim().Length > 0) {
                        SqlHelper.ExecuteNonQuery(dbConn, CommandType.Text, AdminQryLib.CatDelete(gBoardNo, gCatCode));
                        // Rebinding also recalculates the next free code, so a deleted code can be
                        // offered again.
                        DoCatDataBind();                                        // 카테고리 리스트 바인딩
                    }
                } catch(Exception f) {
                    NBCmnUtil.ViewAlertMsg(this.Page, f.Message);
                } finally {
                    DBUtil.DBConnDispose(ref dbConn);                               // DB Connection
                }
            } else {
                NBCmnUtil.ViewAlertMsg(this.Page, "권한이 없습니다.");
            }
        }                                      // 리스트항목 삭제하기

        /// <summary>
        /// 편집할 리스트 항목 세팅
        /// </summary>
        private void dGroupList_EditCommand(object source, DataGridCommandEventArgs e) {
            if(NBAdminUtil.ChkAdminAuth(gBoardNo.Substring(0, 3), NBLib.MngAuthRole.CategoryMod)) {      // 권한 체크
                // Setting the index and then rebinding makes that row render with its edit
                // template, which provides txt_cat_name_edit for the update handler.
                dGroupList.EditItemIndex = e.Item.ItemIndex;                        // 리스트 항목 인덱스
                DoCatDataBind();                                                    // 리스트 정보 다시 가져오기
            } else {
                NBCmnUtil.ViewAlertMsg(this.Page, "권한이 없습니다.");
            }
        }                                    // 편집할 리스트 항목 세팅

        /// <summary>
        /// 편집작업 취소하기
        /// </summary>
        private void dGroupList_CancelCommand(object source, DataGridCommandEventArgs e) {
            // An index of -1 leaves no row in edit mode. Cancelling has no permission check
            // because it changes no data.
            dGroupList.EditItemIndex = -1;                                          // 리스트 항목 인덱스
            DoCatDataBind();                                                        // 리스트 정보 다시 가져오기
        }                                  // 편집작업 취소하기

        /// <summary>
        /// 카테고리 편집 전 체크
        /// </summary>
        private bool CatModifyValidChk(DataGridItem GridItem) {
            // The edit text box exists only while the row is in edit mode, which is set by the
            // edit handler.
            TextBox txt_cat_name_edit = (TextBox)GridItem.FindControl("txt_cat_name_edit");
            if(txt_cat_name_edit.Text.Trim().Length == 0) {
                NBCmnUtil.ViewAlertMsg(this.Page, "카테고리 이름이 없습니다.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 리스트 정보 Update 하기
        /// </summary>
        private void dGroupList_UpdateCommand(object source, DataGridCommandEventArgs e) {
            // The permission check comes before validation, so a user without rights gets the
            // rights alert even when the name is blank.
            if(!NBAdminUtil.ChkAdminAuth(gBoardNo.Substring(0, 3), NBLib.MngAuthRole.CategoryMod)) {     // 권한 체크
                NBCmnUtil.ViewAlertMsg(this.Page, "권한이 없습니다.");
                return;
            }
            if(CatModifyValidChk(e.Item)) {
                System.Data.SqlClient.SqlConnection dbConn = null;
                try {
                    DBUtil.DBConnection(ref dbConn);                            // DB Connection
                    ArrayList objCreateParam = new ArrayList();                 // 파라메터

                    TextBox txt_cat_name_edit = (TextBox)e.Item.FindControl("txt_cat_name_edit");
                    // Only the name can be changed here; the category code stays as it is.
                    objCreateParam.Add(DBUtil.InsertParamItem("cat_name", NBLib.FieldQryType.Char, txt_cat_name_edit.Text));

                    // The WHERE clause is built by hand. Each single quote in the board number and
                    // the key is doubled, so a value such as O'K becomes 'O''K'.
                    string gQryStr = DBUtil.CreateUpdateQry("NB_CategoryData", objCreateParam,
                                                            "board_no = '" + gBoardNo.Replace("'", "''") + "' and cat_code='" + dGroupList.DataKeys[e.Item.ItemIndex].ToString().Replace("'", "''") + "'");
                    // If the builder returns an empty query, nothing runs and the row stays in
                    // edit mode.
                    if(gQryStr.Trim().Length > 0) {                                     // 쿼리가 있으면...
                        SqlHelper.ExecuteNonQuery(dbConn, CommandType.Text, gQryStr);   // 쿼리 실행

                        // Edit mode is turned off only after the update has succeeded, so the grid
                        // returns to view mode.
                        dGroupList.EditItemIndex = -1;                              // 리스트 항목 인덱스
                        DoCatDataBind();                                            // 카테고리 리스트 바인딩
                    }
                } catch(Exception f) {
                    NBCmnUtil.ViewAlertMsg(this.Page, f.Message);
                } finally {
                    DBUtil.DBConnDispose(ref dbConn);                               // DB Connection
                }
            }
        }                                      // 리스트 정보 Update 하기

        #endregion

        #region Category Add Event

        /// <summary>
        /// 카테고리 추가하기 전 체크
        /// </summary>
        private bool CatAddValidChk() {
            // The code box is filled by GetNewCatCode. It is blank when no free code was found or
            // when the box was cleared.
            if(txt_cat_code.Text.Trim().Length == 0) {
                NBCmnUtil.ViewAlertMsg(this.Page, "카테고리 코드가 없습니다.");
                return false;
            }

            if(txt_cat_name.Text.Trim().Length == 0) {
                NBCmnUtil.ViewAlertMsg(this.Page, "카테고리 이름이 없습니다.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 카테고리 추가하기
        /// </summary>
        private void imgbtn_cat_add_Click(object sender, ImageClickEventArgs e) {
            if(!NBAdminUtil.ChkAdminAuth(gBoardNo.Substring(0, 3), NBLib.MngAuthRole.CategoryMod)) {     // 권한 체크
                NBCmnUtil.ViewAlertMsg(this.Page, "권한이 없습니다.");
                return;
            }
            if(CatAddValidChk()) {
                System.Data.SqlClient.SqlConnection dbConn = null;
                try {
                    DBUtil.DBConnection(ref dbConn);                        // DB Connection
                    ArrayList objCreateParam = new ArrayList();             // 파라메터

                    objCreateParam.Add(DBUtil.InsertParamItem("board_no", NBLib.FieldQryType.Char, gBoardNo));
                    // The code is taken as it appears in the text box, for example "07", not as a
                    // number.
                    objCreateParam.Add(DBUtil.InsertParamItem("cat_code", NBLib.FieldQryType.Char, txt_cat_code.Text));
                    objCreateParam.Add(DBUtil.InsertParamItem("cat_name", NBLib.FieldQryType.Char, txt_cat_name.Text));
                    string gQryStr = DBUtil.CreateInsertQry("NB_CategoryData", objCreateParam);
                    if(gQryStr.Trim().Length > 0) {                                     // 쿼리가 있으면...
                        SqlHelper.ExecuteNonQuery(dbConn, CommandType.Text, gQryStr);   // 쿼리 실행
                        // Only the name box is cleared. The rebind then writes the next free code
                        // into the code box.
                        txt_cat_name.Text = string.Empty;
                        DoCatDataBind();                                        // 카테고리 리스트 바인딩
                    }
                } catch(Exception f) {
                    NBCmnUtil.ViewAlertMsg(this.Page, f.Message);
                } finally {
                    DBUtil.DBConnDispose(ref dbConn);                       // DB Connection
                }
            }
        }                                     // 카테고리 추가하기

        #endregion
        #region Category Move Event

        /// <summary>
        /// 카테고리 이동 컨트롤 - 바인딩
        /// </summary>
        private void DoCatMoveBind() {
            System.Data.SqlClient.SqlConnection dbConn = null;
            // These stay null if the query throws. The code after the finally block still reads
            // dtCatList.
            DataSet dsCatList = null;
            DataTable dtCatList = null;
            try {
                DBUtil.DBConnection(ref dbConn);                        // DB Connection
                dsCatList = SqlHelper.ExecuteDataset(dbConn, CommandType.Text, AdminQryLib.CatListSimple(gBoardNo));
                dtCatList = dsCatList.Tables[0];
            } catch(Exception e) {
                NBCmnUtil.ViewAlertMsg(this.Page, e.Message);
            } finally {
                DBUtil.DBConnDispose(ref dbConn);                       // DB Connection
            }

            ddl_src_cat.Items.Clear();
            ddl_tar_cat.Items.Clear();                          // 아이템 새로 생성하기
            // When the board has no categories, both lists stay empty and the move button is
            // disabled.
            if(dtCatList.Rows.Count > 0) {
                // Only the source list gets this first entry with an empty value. Choosing it
                // targets posts whose cat_code is null or empty, because the move query compares
                // ISNULL(cat_code, '').
                ddl_src_cat.Items.Add(new ListItem("설정 안됨", ""));
                foreach(DataRow drCatList in dtCatList.Rows) {
                    ddl_src_cat.Items.Add(new ListItem(drCatList["cat_name"].ToString(), drCatList["cat_code"].ToString()));
                    ddl_tar_cat.Items.Add(new ListItem(drCatList["cat_name"].ToString(), drCatList["cat_code"].ToString()));
                }
                imgbtn_cat_move.Enabled = true;
            } else {
                imgbtn_cat_move.Enabled = false;
            }
        }

        /// <summary>
        /// 카테고리 이동전 - 체크
        /// </summary>
        private bool CatMoveValidChk() {
            // A list has no selected index when it holds no items, for example when the board has
            // no categories.
            if(ddl_src_cat.SelectedIndex < 0 || ddl_tar_cat.SelectedIndex < 0) {
                NBCmnUtil.ViewAlertMsg(this.Page, "이동할 원본 카테고리와 대상 카테고리를 선택해 주세요.");
                return false;
            }

            // Moving posts into the category they are already in is rejected, because it would
            // change no rows.
            if(ddl_src_cat.SelectedValue.Equals(ddl_tar_cat.SelectedValue)) {
                NBCmnUtil.ViewAlertMsg(this.Page, "원본 카테고리와 대상 카테고리가 같은 카테고리 입니다.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 카테고리 이동하기
        /// </summary>
        private void imgbtn_cat_move_Click(object sender, ImageClickEventArgs e) {
            if(!NBAdminUtil.ChkAdminAuth(gBoardNo.Substring(0, 3), NBLib.MngAuthRole.CategoryMod)) {     // 권한 체크
                NBCmnUtil.ViewAlertMsg(this.Page, "권한이 없습니다.");
                return;
            }
            if(CatMoveValidChk()) {
                System.Data.SqlClient.SqlConnection dbConn = null;
                // The selections are read here, before PreRender clears and rebuilds both lists
                // later in this request.
                string gSrcCat = ddl_src_cat.SelectedValue;
                string gTarCat = ddl_tar_cat.SelectedValue;
                try {
                    // The board number is appended directly to the table name in the query below,
                    // so only letters, digits and underscores are accepted.
                    if(!Regex.IsMatch(gBoardNo, "^[A-Za-z0-9_]+$")) {       // 게시판 번호 확인
                        NBCmnUtil.ViewAlertMsg(this.Page, "잘못된 게시판 번호입니다.");
                        return;
                    }
                    DBUtil.DBConnection(ref dbConn);                        // DB Connection
                    // Posts live in a table for each board, named NB_BoardData_ followed by the
                    // board number.
                    string gQryStr = "UPDATE NB_BoardData_" + gBoardNo + " SET ";
                        gQryStr += "cat_code = " + DBUtil.QryConvStr(gTarCat, false);
                        gQryStr += "WHERE ISNULL(cat_code, '') = " + DBUtil.QryConvStr(gSrcCat, false);
                    // ExecuteNonQuery returns the number of rows changed, which is the count of
                    // posts that were moved.
                    int gMoveCount = SqlHelper.ExecuteNonQuery(dbConn, CommandType.Text, gQryStr);
                    // The rebind updates the uncategorized count, which changes when posts move
                    // into or out of the empty category.
                    DoCatDataBind();
                    // For example, 1500 moved posts are reported as "1,500".
                    NBCmnUtil.ViewAlertMsg(this.Page, gMoveCount.ToString("#,##0") + "개의 게시물이 이동 했습니다.");
                } catch(Exception f) {
                    NBCmnUtil.ViewAlertMsg(this.Page, f.Message);
                } finally {
                    DBUtil.DBConnDispose(ref dbConn);                       // DB Connection
                }
            }
        }                                   // 카테고리 이동하기

        #endregion
    }
}
