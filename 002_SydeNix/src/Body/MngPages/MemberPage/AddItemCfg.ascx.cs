/*
 * Lets an administrator keep the extra sign-up fields stored in NB_AddMemberDataCfg, showing them
 * both as a selectable list box and as a read-only grid. On the first request it fetches the next
 * free item code and fills the list box. Picking a list entry loads that item into the edit fields
 * and switches the buttons to edit mode, while save, delete and move up/down write to the database
 * and then reload the code and the list. hid_edit_mode holds the index of the item whose details
 * were last loaded, or is empty in new-item mode. A PreRender handler rebinds the grid on every
 * request, after any event handler has changed the data.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using SydeNix.Body.BoardMng;
using BoardLib;

namespace SydeNix.Body.MngPages.MemberPage
{
    /// <summary>
    /// Summary description for AddItemCfg.
    /// </summary>
    public class AddItemCfg : System.Web.UI.UserControl
    {
        /// <summary>
        /// Each entry shows add_item_name as its text and carries add_item_code as its value, and
        /// SelectedValue is the key passed to the detail, delete and move queries.
        /// </summary>
        protected System.Web.UI.WebControls.ListBox lst_add_item;
        protected System.Web.UI.WebControls.TextBox txt_add_item_code;
        protected System.Web.UI.WebControls.TextBox txt_add_item_name;
        protected System.Web.UI.WebControls.TextBox txt_add_item_len;
        protected System.Web.UI.WebControls.DropDownList ddl_add_item_use;

        protected System.Web.UI.WebControls.DropDownList ddl_add_item_type;
        protected System.Web.UI.WebControls.Button btn_add_item_save;
        protected System.Web.UI.WebControls.Button btn_add_item_new;

        protected System.Web.UI.WebControls.TextBox txt_add_item_list;
        protected System.Web.UI.WebControls.Button btn_move_down;
        protected System.Web.UI.WebControls.Button btn_move_up;

        /// <summary>
        /// Holds the selected list index as a string once that item's details are loaded, and is
        /// set to empty after a save, a delete or the new button.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_edit_mode;

        /// <summary>
        /// Filled only in Page_PreRender, so it is rebound on every request, postbacks included.
        /// </summary>
        protected System.Web.UI.WebControls.DataGrid dAddItemList;
        protected System.Web.UI.WebControls.Button btn_add_item_del;

        //====================================================================
        // 설 명 : Admin 메인
        //====================================================================

        private void Page_Load(object sender, System.EventArgs e)
        {
            // The cast assumes the control sits on a BoardMng page and throws InvalidCastException
            // otherwise; the FindControl calls below also depend on that page's lbl_page_name and
            // pnl_auth_deny controls.
            BoardMng.BoardMng parentPage = (BoardMng.BoardMng)this.Parent.Page;

            NBAdminUtil.view_pagetitle((Label)parentPage.FindControl("lbl_page_name"), "가입 추가 항목", false);

            // Postbacks skip this reload, so every handler that changes data calls GetNewItemCode
            // and GetAddMemberDataCfg itself.
            if (!this.Page.IsPostBack)
            {
                // 새 항목 코드
                GetNewItemCode();

                // 리스트
                GetAddMemberDataCfg();
            }

            // 권한 체크
            if (!NBCmnUtil.GetCookieValue("SYDENIX_MBNO").Equals(NBLib.SuperAdmin))
            {
                // Runs on every request, postbacks included, whenever the SYDENIX_MBNO cookie
                // value differs from NBLib.SuperAdmin; it shows the host page's deny panel and
                // disables the list box, save and delete.
                Panel pnl_auth_deny = (Panel)parentPage.FindControl("pnl_auth_deny");

                pnl_auth_deny.Visible = true;
                lst_add_item.Enabled = false;
                btn_add_item_save.Enabled = false;
                btn_add_item_del.Enabled = false;
            }

            // Client-side hooks: a false return from AddItemInputOK in onclick stops the save
            // postback before the server handler runs.
            ddl_add_item_type.Attributes["onchange"] = "AddItemInputType();";
            btn_add_item_save.Attributes["onclick"] = "return AddItemInputOK();";

            // Subscribed during Load, so the handler runs after the click and selection handlers
            // and the grid shows their changes.
            this.Page.PreRender += new EventHandler(Page_PreRender);
        }

        //====================================================================
        // 설 명 : 버튼 상태
        //====================================================================
        private void SetButtonState(string sMode)
        {
            // "E" shows the edit, new and delete buttons, "N" hides new and delete; any other
            // string leaves the buttons as they are.
            if (sMode.Equals("E"))  //수정모드
            {
                this.btn_add_item_save.Text = "항목 수정";
                this.btn_add_item_new.Visible = true;
                this.btn_add_item_del.Visible = true;
            }
            else if (sMode.Equals("N"))  //등록모드
            {
                this.btn_add_item_save.Text = "항목 추가";
                this.btn_add_item_new.Visible = false;
                this.btn_add_item_del.Visible = false;
            }
        }


        //====================================================================
        // 설 명 : Bind to DataGrid
        //====================================================================
        private void DoBindList_AddItem()
        {
            // Sorted by priority, the column that the move up/down queries change, so the grid
            // shows the current order.
            string sSql = "SELECT add_item_code, add_item_name, add_item_use, add_item_type, add_item_len " +
                        "FROM NB_AddMemberDataCfg ORDER BY priority ASC";

            DataTable dt = DBUtil.RunDBToDataTable(CommandType.Text, sSql);
            dAddItemList.DataSource = dt;
            dAddItemList.DataBind();
        }

        //====================================================================
        // 설 명 : 새 항목 코드
        //====================================================================
        private void GetNewItemCode()
        {
            SqlConnection conn = null;

            try
            {
                DBUtil.DBConnection(ref conn);

                // The scalar is turned into a string and left-padded to three characters, e.g. 7
                // becomes "007" and 12 becomes "012"; a value of three or more characters is left
                // unchanged.
                string sVal = SqlHelper.ExecuteScalar(conn, CommandType.Text, AdminQryLib.GetNewMemberDataItemCode()).ToString();
                this.txt_add_item_code.Text = sVal.PadLeft(3, '0');
            }
            catch (Exception err)
            {
                // Errors become a browser alert instead of propagating, so the page still renders.
                NBCmnUtil.ViewAlertMsg(Page, err.Message);
            }
            finally
            {
                // Runs on both success and failure, so the connection opened above is always
                // released.
                DBUtil.DBConnDispose(ref conn);
            }
        }

        //====================================================================
        // 설 명 : 가입 추가항목 정보 리스트
        //====================================================================
        private void GetAddMemberDataCfg()
        {
            SqlConnection conn = null;

            try
            {
                DBUtil.DBConnection(ref conn);

                SqlDataReader dr = SqlHelper.ExecuteReader(conn, CommandType.Text, AdminQryLib.GetMemberDataCfg_List());
                // Cleared before refilling so reloads don't duplicate entries; clearing also drops
                // the selection, leaving SelectedIndex at -1.
                lst_add_item.Items.Clear();

                while (dr.Read())
                {
                    lst_add_item.Items.Add(new ListItem(dr["add_item_name"].ToString(), dr["add_item_code"].ToString()));
                }
                
                // The selection was just cleared, so this disables both move buttons until the
                // user picks an item again.
                DoEnableMove();
            }
            catch (Exception err)
            {
                NBCmnUtil.ViewAlertMsg(Page, err.Message);
            }
            finally
            {
                DBUtil.DBConnDispose(ref conn);
            }
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs before base.OnInit so the Load and click handlers are attached
        /// before those events fire.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.lst_add_item.SelectedIndexChanged += new EventHandler(this.lst_add_item_SelectedIndexChanged);
            this.btn_move_up.Click += new EventHandler(this.btn_move_up_Click);
            this.btn_move_down.Click += new EventHandler(this.btn_move_down_Click);
            this.btn_add_item_del.Click += new EventHandler(this.btn_add_item_del_Click);
            this.btn_add_item_save.Click += new EventHandler(this.btn_add_item_save_Click);
            this.btn_add_item_new.Click += new EventHandler(this.btn_add_item_new_Click);
            
            this.dAddItemList.ItemDataBound += new DataGridItemEventHandler(this.dAddItemList_ItemDataBound_1);
            this.Load += new EventHandler(this.Page_Load);
        }
        #endregion

        private void lst_add_item_SelectedIndexChanged(object sender, EventArgs e)
        {
            SqlConnection conn = null;

            if (lst_add_item.SelectedIndex > -1)
            {
                // Skips the query when the selected index equals the one recorded in
                // hid_edit_mode, e.g. with "2" stored, a reselect of index 2 keeps any edits in
                // the fields.
                if (!lst_add_item.SelectedIndex.ToString().Equals(hid_edit_mode.Value))
                {
                    try
                    {
                        DBUtil.DBConnection(ref conn);

                        // Details are fetched by item code (SelectedValue), not by list position.
                        SqlDataReader dr = SqlHelper.ExecuteReader(conn, CommandType.Text, AdminQryLib.GetMemberDataCfg_Detail(lst_add_item.SelectedValue));

                        if (dr.Read())
                        {
                            this.txt_add_item_code.Text = dr["add_item_code"].ToString();
                            this.txt_add_item_name.Text = dr["add_item_name"].ToString();

                            NBCmnUtil.DdlLst_Chk(ddl_add_item_use, dr["add_item_use"].ToString());
                            this.txt_add_item_len.Text = dr["add_item_len"].ToString();

                            NBCmnUtil.DdlLst_Chk(ddl_add_item_type, dr["add_item_type"].ToString());

                            this.txt_add_item_list.Text = dr["add_item_list"].ToString();

                            // Recorded only after a row is read; if no row is found, the fields
                            // and mode stay as they were.
                            this.hid_edit_mode.Value = lst_add_item.SelectedIndex.ToString();

                            DoEnableMove();

                            SetButtonState("E");                            
                        }
                    }
                    catch (Exception err)
                    {
                        NBCmnUtil.ViewAlertMsg(Page, err.Message);
                    }
                    finally
                    {
                        DBUtil.DBConnDispose(ref conn);
                    }
                }
            }
        }

        /// <summary>
        /// Only code and name are required; the first blank one triggers an alert and a false
        /// return, and length and list text are not checked here.
        /// </summary>
        private bool DoInputValidChk()
        {
            if (NBUtil.StrEmptyChk(txt_add_item_code.Text))
            {
                NBCmnUtil.ViewAlertMsg(Page, "코드를 입력해 주세요.");
                return false;
            }

            if (NBUtil.StrEmptyChk(txt_add_item_name.Text))
            {
                NBCmnUtil.ViewAlertMsg(Page, "이름을 입력해 주세요.");
                return false;
            }

            return true;
        }

        private void btn_add_item_save_Click(object sender, EventArgs e)
        {
            if (DoInputValidChk())
            {
                SqlConnection conn = null;

                try
                {
                    DBUtil.DBConnection(ref conn);

                    string sMode = string.Empty;
                    string sCode = string.Empty;
                    string sName = string.Empty;
                    string uUsed = string.Empty;
                    string sType = string.Empty;
                    string sLen = string.Empty;
                    string sList = string.Empty;

                    // A selected list entry means update ("U"), otherwise insert ("N"); the same
                    // query builder handles both, keyed by sCode.
                    if (lst_add_item.SelectedIndex > -1)
                        sMode = "U";
                    else
                        sMode = "N";

                    sCode = this.txt_add_item_code.Text;
                    sName = this.txt_add_item_name.Text;
                    uUsed = this.ddl_add_item_use.SelectedValue;
                    sType = this.ddl_add_item_type.SelectedValue;
                    sLen = this.txt_add_item_len.Text;
                    sList = this.txt_add_item_list.Text;

                    // The affected-row count decides whether the form is reset; with 0 rows the
                    // entered values stay in place.
                    int uRow = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, 
                                                                AdminQryLib.UpdateMemberDataCfg(sMode, sCode, sName, uUsed, sType, sLen, sList));

                    if (uRow > 0)
                    {
                        // The code box is not cleared here because GetNewItemCode below overwrites
                        // it.
                        this.txt_add_item_name.Text = string.Empty;
                        this.ddl_add_item_use.SelectedIndex = -1;
                        this.txt_add_item_len.Text = string.Empty;
                        this.ddl_add_item_type.SelectedIndex = -1;
                        this.txt_add_item_list.Text = string.Empty;

                        // 리스트
                        GetNewItemCode();
                        // Reloading the list clears its selection, so the next save is an insert
                        // unless the user picks an item.
                        GetAddMemberDataCfg();
                        this.hid_edit_mode.Value = string.Empty;

                        // Back to new-item mode, matching the cleared hid_edit_mode.
                        SetButtonState("N");
                    }
                }
                catch (Exception err)
                {
                    NBCmnUtil.ViewAlertMsg(Page, err.Message);
                }
                finally
                {
                    DBUtil.DBConnDispose(ref conn);
                }
            }
        }

        /// <summary>
        /// Resets the form to new-item mode without touching the database.
        /// </summary>
        private void btn_add_item_new_Click(object sender, EventArgs e)
        {
            this.txt_add_item_name.Text = string.Empty;
            this.ddl_add_item_use.SelectedIndex = -1;
            this.txt_add_item_len.Text = string.Empty;
            this.ddl_add_item_type.SelectedIndex = -1;
            this.txt_add_item_list.Text = string.Empty;

            // With no selection, the next save takes the "N" branch and inserts.
            lst_add_item.SelectedIndex = -1;
            GetNewItemCode();

            this.hid_edit_mode.Value = "";

            SetButtonState("N");
        }

        /// <summary>
        /// Deletes the item whose code is the list box's current SelectedValue, then resets the
        /// form the same way a successful save does.
        /// </summary>
        private void btn_add_item_del_Click(object sender, EventArgs e)
        {
            SqlConnection conn = null;

            try
            {
                DBUtil.DBConnection(ref conn);

                int uRow = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, 
                                                            AdminQryLib.DoAddMemberDataDelete(lst_add_item.SelectedValue));

                if (uRow > 0)
                {
                    this.txt_add_item_name.Text = string.Empty;
                    this.ddl_add_item_use.SelectedIndex = -1;
                    this.txt_add_item_len.Text = string.Empty;
                    this.ddl_add_item_type.SelectedIndex = -1;
                    this.txt_add_item_list.Text = string.Empty;

                    // 리스트
                    GetNewItemCode();
                    GetAddMemberDataCfg();
                    this.hid_edit_mode.Value = string.Empty;

                    SetButtonState("N");
                }
            }
            catch (Exception err)
            {
                NBCmnUtil.ViewAlertMsg(Page, err.Message);
            }
            finally
            {
                DBUtil.DBConnDispose(ref conn);
            }
        }

        /// <summary>
        /// Enables both buttons, then disables them based on position, e.g. with 5 items: index 0
        /// disables up, index 4 disables down, indexes 1–3 keep both; no selection or a single item
        /// disables both.
        /// </summary>
        private void DoEnableMove()
        {
            this.btn_move_up.Enabled = true;
            this.btn_move_down.Enabled = true;

            if (lst_add_item.SelectedIndex == -1 || lst_add_item.Items.Count == 1)
            {
                this.btn_move_up.Enabled = false;
                this.btn_move_down.Enabled = false;
            }
            else
            {
                if (lst_add_item.SelectedIndex == 0)
                {
                    this.btn_move_up.Enabled = false;
                }
                else if (lst_add_item.SelectedIndex == (lst_add_item.Items.Count - 1))
                {
                    this.btn_move_down.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Sends "UP" with the selected code; after a change, the fields are cleared and the list
        /// reloaded, which also clears the selection.
        /// </summary>
        private void btn_move_up_Click(object sender, EventArgs e)
        {
            SqlConnection conn = null;

            try
            {
                DBUtil.DBConnection(ref conn);

                int uRow = 0;

                uRow = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, 
                                                             AdminQryLib.MoveMemberDataCfg("UP", lst_add_item.SelectedValue));

                // This resets fields and reloads the list, but unlike save and delete it leaves
                // hid_edit_mode and the button mode unchanged.
                if (uRow > 0)
                {
                    this.txt_add_item_name.Text = string.Empty;
                    this.ddl_add_item_use.SelectedIndex = -1;
                    this.txt_add_item_len.Text = string.Empty;
                    this.ddl_add_item_type.SelectedIndex = -1;
                    this.txt_add_item_list.Text = string.Empty;

                    // 리스트
                    GetNewItemCode();
                    GetAddMemberDataCfg();
                }
            }
            catch (Exception err)
            {
                NBCmnUtil.ViewAlertMsg(Page, err.Message);
            }
            finally
            {
                DBUtil.DBConnDispose(ref conn);
            }
        }

        /// <summary>
        /// Same flow as btn_move_up_Click, but sends "DOWN" to MoveMemberDataCfg.
        /// </summary>
        private void btn_move_down_Click(object sender, EventArgs e)
        {
            SqlConnection conn = null;

            try
            {
                DBUtil.DBConnection(ref conn);

                int uRow = 0;

                uRow = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, 
                                                            AdminQryLib.MoveMemberDataCfg("DOWN", lst_add_item.SelectedValue));

                if (uRow > 0)
                {
                    this.txt_add_item_name.Text = string.Empty;
                    this.ddl_add_item_use.SelectedIndex = -1;
                    this.txt_add_item_len.Text = string.Empty;
                    this.ddl_add_item_type.SelectedIndex = -1;
                    this.txt_add_item_list.Text = string.Empty;

                    // 리스트
                    GetNewItemCode();
                    GetAddMemberDataCfg();
                }
            }
            catch (Exception err)
            {
                NBCmnUtil.ViewAlertMsg(Page, err.Message);
            }
            finally
            {
                DBUtil.DBConnDispose(ref conn);
            }
        }

        /// <summary>
        /// Turns the stored codes in cells 2 and 4 into display labels; only the header row is
        /// skipped, so every other row type goes through both switches.
        /// </summary>
        private void dAddItemList_ItemDataBound_1(object sender, DataGridItemEventArgs e)
        {
            if (ListItemType.Header == e.Item.ItemType)
            {
                // No Action
            }
            else
            {
                // 수정여부
                switch (e.Item.Cells[2].Text)
                {
                    case "1": e.Item.Cells[2].Text = "선택 + 수정가능"; break;
                    case "2": e.Item.Cells[2].Text = "필수 + 수정가능"; break;
                    case "3": e.Item.Cells[2].Text = "선택 + 수정불가"; break;
                    case "4": e.Item.Cells[2].Text = "필수 + 수정불가"; break;
                    case "9": e.Item.Cells[2].Text = "사용안함"; break;
                    default: e.Item.Cells[2].Text = "Undefine"; break;
                }

                // 입력폼 타입
                switch (e.Item.Cells[4].Text)
                {
                    case "01": e.Item.Cells[4].Text = "TextBox"; break;
                    case "02": e.Item.Cells[4].Text = "DropDownList"; break;
                    case "03": e.Item.Cells[4].Text = "RadioButton"; break;
                    case "04": e.Item.Cells[4].Text = "CheckBox"; break;
                    case "05": e.Item.Cells[4].Text = "TextArea"; break;
                    case "06": e.Item.Cells[4].Text = "Password"; break;
                    default: e.Item.Cells[4].Text = "Undefine"; break;
                }
            }
        }

        /// <summary>
        /// Attached in Page_Load; binding here instead of in Load picks up rows saved, deleted or
        /// moved during this postback.
        /// </summary>
        private void Page_PreRender(object sender, EventArgs e)
        {
            DoBindList_AddItem();
        }
    }
}
