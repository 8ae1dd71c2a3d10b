/*
 * Admin page for editing the member levels of one group, whose code is read from the "gc" query
 * string value on every request. On first load it fills the list box with level names and codes,
 * then either shows the new-level button or prepares a fresh level code for adding. Selecting a
 * list item copies its code and name into the text boxes and switches the form to edit mode. The
 * save, delete and move handlers run their queries, reload the list and the next new code on
 * success, and ask the opener window to reload its level page. The admin permission check runs on
 * every request, after the first-load work.
 */
using BoardLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace SydeNix.Body.MngPages.GroupPage
{
    public class GroupLevelMng_Detail : System.Web.UI.Page
    {
        #region Declare Variables ======================================================
        protected ListBox lst_parent_level;
        protected Button btn_parent_level_del;
        protected Button btn_move_top;
        protected Button btn_move_down;
        protected TextBox txt_level_code;
        protected TextBox txt_level_name;
        protected Button btn_level_save;
        protected Button btn_new_level;
        /// <summary>
        /// Holds the selected index, as a string, of the list item last copied into the text boxes,
        /// or empty after a new code is prepared; the selection handler compares against it to skip
        /// reloading the same item.
        /// </summary>
        protected HtmlInputHidden hid_edit_mode;

        /// <summary>
        /// Group code that scopes every query here and is appended to the opener's reload URL; it
        /// is read again in each Page_Load.
        /// </summary>
        private string sGroupCode = string.Empty;
        #endregion

        #region Page Load ===============================================================
        private void Page_Load(object sender, EventArgs e)
        {
            sGroupCode = NBCmnUtil.QStrLoad("gc");

            if (!this.IsPostBack)
            {
                DoLoadLevelList();

                // The list was just refilled with new items, none of them selected, so this
                // normally falls to the else branch and prepares a new code.
                if (lst_parent_level.SelectedIndex > -1)
                {
                    btn_new_level.Visible = true;
                }
                else
                {
                    DoLoadNewLevelCode();
                }
            }

            // Runs on postbacks as well, after any first-load work above; on failure a message is
            // shown and the window is closed.
            if (!NBAdminUtil.ChkAdminAuth(sGroupCode, NBLib.MngAuthRole.GrpInfoMod))
            {
                NBCmnUtil.ViewMsgAndClose(this.Page, "권한이 없습니다.");
            }
        }
        #endregion

        #region Private Methods ========================================================
        /// <summary>
        /// Rebuilds the list from the group's level query, using level_name as the display text and
        /// level_code as the item value. Clearing the items also drops any selection.
        /// </summary>
        private void DoLoadLevelList()
        {
            SqlConnection dbConn = null;

            try
            {
                DBUtil.DBConnection(ref dbConn);

                SqlDataReader rdr = SqlHelper.ExecuteReader(dbConn, CommandType.Text, AdminQryLib.GetGroupLevelList(sGroupCode));

                lst_parent_level.Items.Clear();

                while (rdr.Read())
                {
                    lst_parent_level.Items.Add(new ListItem(rdr["level_name"].ToString(), rdr["level_code"].ToString()));
                }

                // Nothing is selected after the rebuild, so this leaves both move buttons
                // disabled.
                DoEnableMove();
            }
            catch (System.Exception ex)
            {
                // 에러 메세지 표시 및 로깅
                NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
            }
            finally
            {
                // DataReader와 SqlConnection 종료
                DBUtil.DBConnDispose(ref dbConn);
            }
        }

        /// <summary>
        /// Fetches the next free level code and resets the form to add mode. The code is
        /// left-padded to two digits, so "5" becomes "05", while "123" stays as it is because
        /// PadLeft never truncates. An empty result leaves the form unchanged, and a null scalar
        /// makes ToString throw, which the catch block shows as an alert.
        /// </summary>
        private void DoLoadNewLevelCode()
        {
            SqlConnection dbConn = null;
            string sLevelCode = string.Empty;

            try
            {
                DBUtil.DBConnection(ref dbConn);

                sLevelCode = SqlHelper.ExecuteScalar(dbConn, CommandType.Text, AdminQryLib.GetNewGroupLevelCode(sGroupCode)).ToString();

                if (!NBUtil.StrEmptyChk(sLevelCode))
                {
                    txt_level_code.Text = sLevelCode.PadLeft(2, '0');
                    txt_level_name.Text = string.Empty;
                    // Deselecting matters because the save handler picks insert mode "N" only when
                    // SelectedIndex is -1.
                    lst_parent_level.SelectedIndex = -1;
                    // Clearing the stored index lets a later selection of any item, even the one
                    // at the previously stored index, load into the form again.
                    hid_edit_mode.Value = "";
                }
            }
            catch (System.Exception ex)
            {
                // 에러 메세지 표시 및 로깅
                NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
            }
            finally
            {
                // DataReader와 SqlConnection 종료
                DBUtil.DBConnDispose(ref dbConn);
            }
        }
        #endregion

        #region Row Create Event =====================================================
        /// <summary>
        /// Switches the form to add mode; the delete and new buttons stay hidden until a list item
        /// is selected again.
        /// </summary>
        private void btn_new_level_Click(object sender, EventArgs e)
        {
            this.DoLoadNewLevelCode();
            btn_level_save.Text = "회원 등급 추가";

            btn_new_level.Visible = false;
            btn_parent_level_del.Visible = false;
        }
        #endregion

        #region Move Events ==========================================================
        /// <summary>
        /// Enables both move buttons, then disables them by position. With no selection or a single
        /// item, both are disabled. With 3 items, index 0 disables only "top", and index 2 disables
        /// only "down". The early return at index 0 means the last-item check below is reached only
        /// for indexes of 1 or more.
        /// </summary>
        private void DoEnableMove()
        {
            btn_move_top.Enabled = true;
            btn_move_down.Enabled = true;
            
            if (lst_parent_level.SelectedIndex == -1 || lst_parent_level.Items.Count == 1)
            {
                btn_move_top.Enabled = false;
                btn_move_down.Enabled = false;
                return;
            }

            if (this.lst_parent_level.SelectedIndex == 0)
            {
                btn_move_top.Enabled = false;
                return;
            }
            
            if (this.lst_parent_level.SelectedIndex == (this.lst_parent_level.Items.Count - 1))
            {
                btn_move_down.Enabled = false;
            }
        }
        #endregion

        #region List Events ==========================================================
        /// <summary>
        /// The work runs only when the selected index differs from the stored one, so an item
        /// already loaded into the form is not loaded again.
        /// </summary>
        private void lst_parent_level_SelectedIndexChanged(object sender, EventArgs e)
        {
            SqlConnection dbConn = null;
            string sRsult = string.Empty;

            if (lst_parent_level.SelectedIndex > -1)
            {
                if (!lst_parent_level.SelectedIndex.ToString().Equals(hid_edit_mode.Value))
                {
                    txt_level_code.Text = lst_parent_level.SelectedValue;
                    txt_level_name.Text = lst_parent_level.SelectedItem.Text;

                    try
                    {
                        DBUtil.DBConnection(ref dbConn);

                        // 비회원 등급보기
                        sRsult = SqlHelper.ExecuteScalar(dbConn, CommandType.Text, AdminQryLib.GetGroupNotMemberChk(sGroupCode, this.lst_parent_level.SelectedValue)).ToString();
                    }
                    catch (System.Exception ex)
                    {
                        // 에러 메세지 표시 및 로깅
                        NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
                    }
                    finally
                    {
                        // DataReader와 SqlConnection 종료
                        DBUtil.DBConnDispose(ref dbConn);
                    }

                    // Stored so that a repeat event for the same item is skipped by the check
                    // above.
                    hid_edit_mode.Value = lst_parent_level.SelectedIndex.ToString();

                    DoEnableMove();
                    // Puts the form in edit mode; the save handler will send "U" because an item
                    // is now selected.
                    btn_level_save.Text = "회원 등급 수정";
                    btn_new_level.Visible = true;
                    btn_parent_level_del.Visible = true;
                }
            }
        }
        #endregion

        #region Delete Events ==========================================================
        /// <summary>
        /// Refuses to delete when the non-member check for the selected code passes isUseChk.
        /// Otherwise it deletes the level and, only if at least one row was affected, reloads the
        /// list and new code and refreshes the opener.
        /// </summary>
        private void btn_parent_level_del_Click(object sender, EventArgs e)
        {
            string sRsult = string.Empty;

            if (lst_parent_level.SelectedIndex > -1)
            {
                // Unlike the other handlers, this query goes through DBUtil.RunDBToScalar without
                // a connection opened here.
                sRsult = DBUtil.RunDBToScalar(CommandType.Text, AdminQryLib.GetGroupNotMemberChk(sGroupCode, this.lst_parent_level.SelectedValue));

                // 비회원 등급 체크
                if (NBUtil.isUseChk(sRsult))
                {
                    NBCmnUtil.ViewAlertMsg(this.Page, "비회원 등급은 삭제할 수 없습니다.");
                    return;
                }

                if (DBUtil.RunDBToNone(CommandType.Text, AdminQryLib.DeleteGroupLevelCode(sGroupCode, lst_parent_level.SelectedValue)) > 0)
                {
                    this.DoLoadLevelList();
                    this.DoLoadNewLevelCode();

                    NBCmnUtil.ViewMsgOpenerReLoadUrl(this.Page, "삭제 되었습니다.", false, "/sydenix/Body/BoardMng/BoardMng.aspx?pgc=GroupPage/GroupLevelMng.ascx&gno=" + sGroupCode);
                }
            }
        }
        #endregion

        #region Save Events ==========================================================
        private void btn_level_save_Click(object sender, EventArgs e)
        {
            SqlConnection dbConn = null;

            try
            {
                // Both fields are required; the throw below sends the message through the same
                // alert path as database errors.
                if (!NBUtil.StrEmptyChk(txt_level_code.Text)
                    && !NBUtil.StrEmptyChk(txt_level_name.Text))
                {
                    DBUtil.DBConnection(ref dbConn);

                    int iResult = 0;
                    string sMode = string.Empty;

                    // 저장 모드 체크
                    if (lst_parent_level.SelectedIndex > -1)
                    {
                        // With an item selected this is an update, keyed by whatever is currently
                        // in the code text box, which was filled from the selected item's value.
                        sMode = "U";
                    }
                    else
                    {
                        sMode = "N";
                    }

                    iResult = SqlHelper.ExecuteNonQuery(dbConn, CommandType.Text, AdminQryLib.UpdateGroupLevel(
                                                                                                                 sGroupCode
                                                                                                                 , sMode
                                                                                                                 , txt_level_code.Text
                                                                                                                 , txt_level_name.Text
                                                                                                                 ));
                    // When no row is affected, the form keeps its state and no message is shown.
                    if (iResult > 0)
                    {
                        this.DoLoadLevelList();
                        this.DoLoadNewLevelCode();

                        // After a successful save the form is reset to add mode, matching what
                        // DoLoadNewLevelCode just set up.
                        btn_level_save.Text = "회원 등급 추가";
                        btn_new_level.Visible = false;
                        btn_parent_level_del.Visible = false;

                        NBCmnUtil.ViewMsgOpenerReLoadUrl(this.Page, "저장 되었습니다.", false, "/sydenix/Body/BoardMng/BoardMng.aspx?pgc=GroupPage/GroupLevelMng.ascx&gno=" + sGroupCode);
                    }
                }
                else
                {
                    throw new System.Exception("회원 등급 코드와 이름을 입력해 주세요.");
                }
            }
            catch (System.Exception ex)
            {
                // 에러 메세지 표시 및 로깅
                NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
            }
            finally
            {
                // DataReader와 SqlConnection 종료
                DBUtil.DBConnDispose(ref dbConn);
            }
        }
        #endregion

        #region Move Click Events ====================================================
        /// <summary>
        /// Moves the selected level up by sending its code with "UP". On success, the list rebuild
        /// clears the selection, so the moved item is no longer selected and both move buttons end
        /// up disabled.
        /// </summary>
        private void btn_move_top_Click(object sender, EventArgs e)
        {
            SqlConnection dbConn = null;

            try
            {
                DBUtil.DBConnection(ref dbConn);

                int iResult = 0;
                
                iResult = SqlHelper.ExecuteNonQuery(dbConn, CommandType.Text, AdminQryLib.MoveGroupLevel(sGroupCode, "UP", lst_parent_level.SelectedValue));

                if (iResult > 0)
                {
                    this.DoLoadLevelList();
                    this.DoLoadNewLevelCode();

                    // An empty message is passed, so the opener is reloaded with no text to show.
                    NBCmnUtil.ViewMsgOpenerReLoadUrl(this.Page, "", false, "/sydenix/Body/BoardMng/BoardMng.aspx?pgc=GroupPage/GroupLevelMng.ascx&gno=" + sGroupCode);
                }
            }
            catch (System.Exception ex)
            {
                // 에러 메세지 표시 및 로깅
                NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
            }
            finally
            {
                // DataReader와 SqlConnection 종료
                DBUtil.DBConnDispose(ref dbConn);
            }
        }

        /// <summary>
        /// Mirrors the move-up handler, sending "DOWN" for the selected level code.
        /// </summary>
        private void btn_move_down_Click(object sender, EventArgs e)
        {
            SqlConnection dbConn = null;

            try
            {
                DBUtil.DBConnection(ref dbConn);

                int iResult = 0;

                iResult = SqlHelper.ExecuteNonQuery(dbConn, CommandType.Text, AdminQryLib.MoveGroupLevel(sGroupCode, "DOWN", lst_parent_level.SelectedValue));

                if (iResult > 0)
                {
                    this.DoLoadLevelList();
                    this.DoLoadNewLevelCode();

                    NBCmnUtil.ViewMsgOpenerReLoadUrl(this.Page, "", false, "/sydenix/Body/BoardMng/BoardMng.aspx?pgc=GroupPage/GroupLevelMng.ascx&gno=" + sGroupCode);
                }
            }
            catch (System.Exception ex)
            {
                // 에러 메세지 표시 및 로깅
                NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
            }
            finally
            {
                // DataReader와 SqlConnection 종료
                DBUtil.DBConnDispose(ref dbConn);
            }
        }
        #endregion

        #region Web Form Designer generated code ======================================
        /// <summary>
        /// Event handlers are attached during Init, so they are in place before Load and the
        /// postback events are raised.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Page_Load is attached here explicitly as the Load handler, along with each control's
        /// handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.lst_parent_level.SelectedIndexChanged += new EventHandler(this.lst_parent_level_SelectedIndexChanged);
            this.btn_move_top.Click += new EventHandler(this.btn_move_top_Click);
            this.btn_move_down.Click += new EventHandler(this.btn_move_down_Click);
            this.btn_parent_level_del.Click += new EventHandler(this.btn_parent_level_del_Click);
            this.btn_level_save.Click += new EventHandler(this.btn_level_save_Click);
            this.btn_new_level.Click += new EventHandler(this.btn_new_level_Click);
            this.Load += new EventHandler(this.Page_Load);
        }
        #endregion
    }
}
