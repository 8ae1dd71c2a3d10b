/*
 * Lets a group administrator manage the permission groups of the board group named by the "gc"
 * query value. The page lists those permission groups, creates, renames and deletes them, and
 * moves permission codes between a group's assigned list and its available list. Page_Load
 * rechecks admin rights on every request, and each of the five click handlers checks them again
 * before writing. On first load the first permission group is selected, and the selection handler
 * is called by hand to fill the code lists. hid_edit_mode survives postbacks and holds the index
 * of the group whose data is on screen. LoadCurrAuthCode must run before LoadEnableAuthCode,
 * because the available list leaves out every code already shown as assigned.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

using BoardLib;

namespace SydeNix.Body.MngPages.GroupPage
{
	/// <summary>
	/// AuthGroupInfo1에 대한 요약 설명입니다.
	/// </summary>
	public class AuthGroupInfo1 : System.Web.UI.Page
	{
		/// <summary>
		/// Permission groups of this board group, with the group name as text and authgroup_code as
		/// value; its selection decides between update and insert on save.
		/// </summary>
		protected System.Web.UI.WebControls.ListBox lst_auth_group;
		protected System.Web.UI.WebControls.Button btn_auth_group_del;
		protected System.Web.UI.WebControls.TextBox txt_auth_group_code;
		protected System.Web.UI.WebControls.TextBox txt_auth_group_name;
		protected System.Web.UI.WebControls.Button btn_auth_group_save;
		protected System.Web.UI.WebControls.Button btn_new_authgroup;
		/// <summary>
		/// Codes already assigned to the selected permission group, with the role display name as
		/// text and the code as value.
		/// </summary>
		protected System.Web.UI.WebControls.ListBox lst_sel_auth_code;
		protected System.Web.UI.WebControls.Button btn_auth_code_del;
		/// <summary>
		/// Codes the board group allows that are not yet in lst_sel_auth_code; it is rebuilt from
		/// scratch each time it loads.
		/// </summary>
		protected System.Web.UI.WebControls.ListBox lst_enable_auth_code;
		/// <summary>
		/// Holds the SelectedIndex, as a string, of the permission group last loaded, or "" after a
		/// new code is prepared; the selection handler compares against it to skip reloading.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_edit_mode;
		protected System.Web.UI.WebControls.Button btn_group_auth_set;
		protected System.Web.UI.WebControls.Button btn_auth_code_add;

		/// <summary>
		/// Page fields are not kept across postbacks, so Page_Load reads this again on every
		/// request before any click handler uses it.
		/// </summary>
		private string sGroupCode = string.Empty;

		private void Page_Load(object sender, System.EventArgs e)
		{
            sGroupCode = NBCmnUtil.QStrLoad("gc");

            // Non-admins get a disabled page and an alert, and the early return also skips list
            // loading and the popup button script.
            if (!NBAdminUtil.ChkGroupAdmin(sGroupCode))
            {
                this.lst_auth_group.Enabled = false;
                this.btn_auth_group_del.Enabled = false;
                this.btn_auth_group_save.Enabled = false;
				NBCmnUtil.ViewAlertMsg(this.Page, "권한이 없습니다.");
                return;
            }
            else
            {
                this.lst_auth_group.Enabled = true;
                this.btn_auth_group_del.Enabled = true;
                this.btn_auth_group_save.Enabled = true;
            }
            if (!IsPostBack)
            {
                // DoLoadAuthGroupList clears and refills the list, so right after it the branch
                // below usually finds no selection and prepares a new code.
                DoLoadAuthGroupList();

                if (this.lst_auth_group.SelectedIndex > -1)
                {
                    this.btn_new_authgroup.Visible = true;
                }
                else
                {
                    DoLoadNewAuthGroupCode();
                }
                // With groups present, the first one is selected and the handler runs with null
                // arguments, which it never reads. It replaces the new code just written into the
                // text boxes, because DoLoadNewAuthGroupCode set hid_edit_mode to "" and "0"
                // differs from it.
                if (this.lst_auth_group.Items.Count > 0 && this.lst_auth_group.SelectedIndex == -1)
                {
                    this.lst_auth_group.SelectedIndex = 0;
                    lst_auth_group_SelectedIndexChanged(null, null);
                }
            }
			SetButtonScript();
		}

		private void SetButtonScript()
		{
			// The code is URL-encoded and any apostrophe becomes %27, because the URL sits inside
			// a single-quoted script literal. The onclick returns WinOpenSimple's result, so a
			// false result cancels the button's postback.
			this.btn_group_auth_set.Attributes["onclick"] = "return WinOpenSimple('GroupAuthSet.aspx?gc=" + HttpUtility.UrlEncode(sGroupCode).Replace("'", "%27") + "', 'GroupAdminAdd', 'width=550, height=370')";
		}

        /// <summary>
        /// 권한그룹 List를 가져와 바인딩 한다.
        /// </summary>
        private void DoLoadAuthGroupList()
        {
            SqlConnection dbSqlConn = null;

            try
            {
                DBUtil.DBConnection(ref dbSqlConn);
                DBUtil.DBConnection(ref dbSqlConn);
                // The query text is built from sGroupCode; rows are read one by one into the list.
                SqlDataReader odrTemp = SqlHelper.ExecuteReader(dbSqlConn, CommandType.Text, AdminQryLib.GetAuthGroupList(sGroupCode));

                // Clearing first keeps repeated calls, such as the ones after save and delete,
                // from adding duplicates.
                this.lst_auth_group.Items.Clear();
                while (odrTemp.Read())
                {
                    this.lst_auth_group.Items.Add(new ListItem(odrTemp["authgroup_name"].ToString(), odrTemp["authgroup_code"].ToString()));
                }
            }
            catch (Exception err)
            {
                // Any database error is shown to the user as a browser alert, and the list then
                // holds only the items added before the failure.
                NBCmnUtil.ViewAlertMsg(this.Page, err.Message);
            }
            finally
            {
                DBUtil.DBConnDispose(ref dbSqlConn);
            }

        }

        /// <summary>
        /// 새로운 권한 코드를 가져오는 메서드
        /// </summary>
        private void DoLoadNewAuthGroupCode()
        {
            SqlConnection dbSqlConn = null;

            try
            {
                DBUtil.DBConnection(ref dbSqlConn);

                // The scalar result is turned into text; a null result throws on ToString and ends
                // up in the alert below.
                string strNewCode = SqlHelper.ExecuteScalar(dbSqlConn, CommandType.Text, AdminQryLib.GetNewAuthGroupCode(sGroupCode)).ToString();

                // The form changes to insert mode only when a code came back: code filled, name
                // cleared, list deselected and hid_edit_mode reset, so that any later selection
                // reloads.
                if (!NBUtil.StrEmptyChk(strNewCode))
                {
                    this.txt_auth_group_code.Text = strNewCode;
                    this.txt_auth_group_name.Text = string.Empty;
                    this.lst_auth_group.SelectedIndex = -1;
                    this.hid_edit_mode.Value = "";
                }
            }
            catch (Exception err)
            {
                NBCmnUtil.ViewAlertMsg(this.Page, err.Message);
            }
            finally
            {
                DBUtil.DBConnDispose(ref dbSqlConn);
            }
        }

        /// <summary>
        /// 권한그룹 리스트에서 값 선택시 발생하는 이밴트 메서드
        /// </summary>
        private void lst_auth_group_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.lst_auth_group.SelectedIndex > -1)
            {
                // For example, if group index 2 is loaded, hid_edit_mode is "2" and choosing index
                // 2 again does nothing; any other index reloads the text boxes and both code
                // lists.
                if (!this.lst_auth_group.SelectedIndex.ToString().Equals(this.hid_edit_mode.Value))
                {
                    txt_auth_group_code.Text = lst_auth_group.SelectedValue.ToString();
                    txt_auth_group_name.Text = lst_auth_group.SelectedItem.Text.ToString();

					// The assigned list is loaded first, because LoadEnableAuthCode filters on its
					// items.
					LoadCurrAuthCode();
					LoadEnableAuthCode();

                    this.hid_edit_mode.Value = lst_auth_group.SelectedIndex.ToString();

                    // This label only tells the user about update mode; btn_auth_group_save_Click
                    // picks update or insert from the list selection, not from this text.
                    btn_auth_group_save.Text = "권한 그룹 수정";

                    this.btn_new_authgroup.Visible = true;
                    this.btn_auth_group_del.Visible = true;
                }
            }
        }

        /// <summary>
        /// 선택한 권한 그룹에 이미 포한되어 있는 권한 정보를 가져와 바인딩 하는 메서드
        /// </summary>
        private void LoadCurrAuthCode()
        {
            SqlConnection dbSqlConn = null;

            try
            {
                DBUtil.DBConnection(ref dbSqlConn);
                // With no group selected, SelectedValue is an empty string and the query runs with
                // that value.
                SqlDataReader odrTemp = SqlHelper.ExecuteReader(dbSqlConn, CommandType.Text, AdminQryLib.GetAuthGroupItems(sGroupCode, lst_auth_group.SelectedValue));

                this.lst_sel_auth_code.Items.Clear();
                while (odrTemp.Read())
                {
                	// Each entry of GetMngAuthRole is read as [0] = code and [1] = display name.
                	// Assigned codes with no matching entry are left out of the list.
                	foreach(string[] recMngRole in NBLib.GetMngAuthRole())
                		if (recMngRole[0].Equals(odrTemp["auth_code"].ToString()))
                		{
                			lst_sel_auth_code.Items.Add(new ListItem(recMngRole[1], recMngRole[0]));
                			break;
                		}
                }
            }
            catch (Exception err)
            {
                NBCmnUtil.ViewAlertMsg(this.Page, err.Message);
            }
            finally
            {
                DBUtil.DBConnDispose(ref dbSqlConn);
            }
        }

        /// <summary>
        /// 사용 가능한 권한코드 리스트를 가져오는 메서드
        /// </summary>
        private void LoadEnableAuthCode()
        {
			// The list is cleared before the query, so if the query fails enableRowList stays null
			// and the list stays empty.
			this.lst_enable_auth_code.Items.Clear();

			DataRowCollection enableRowList = null;
			SqlConnection dbSqlConn = null;
			try
			{
                DBUtil.DBConnection(ref dbSqlConn);
                DataSet recordset = SqlHelper.ExecuteDataset(dbSqlConn, CommandType.Text, AdminQryLib.GetGroupAllowAuth(sGroupCode));

                if (recordset != null)
                    enableRowList = recordset.Tables[0].Rows;
			}
            catch (Exception err)
            {
                NBCmnUtil.ViewAlertMsg(this.Page, err.Message);
            }
            finally
            {
                DBUtil.DBConnDispose(ref dbSqlConn);
            }
			// The output follows the order of GetMngAuthRole. For example, with roles A, B and C,
			// a board group that allows A and C, and A already assigned, only C is added.
			foreach (string[] recMngRole in NBLib.GetMngAuthRole())
			{
				bool fnd = false;
				if (enableRowList != null)
				{
					foreach (DataRow enableRow in enableRowList)
					{
						if (enableRow["auth_code"].Equals(recMngRole[0]))
						{
							fnd = true;
							break;
						}
					}
				}
				if (fnd)
				{
					bool ctServe = true;
					foreach (ListItem selListItem in this.lst_sel_auth_code.Items)
					{
						if (selListItem.Value.Equals(recMngRole[0]))
						{
							ctServe = false;
							break;
						}
					}
					if (ctServe)
					{
						this.lst_enable_auth_code.Items.Add(new ListItem(recMngRole[1], recMngRole[0]));
					}
				}
			}
        }

        /// <summary>
        /// 권한 그룹 저장
        /// </summary>
        private void btn_auth_group_save_Click(object sender, System.EventArgs e)
        {
            if (!NBAdminUtil.ChkGroupAdmin(sGroupCode))
                return;
            SqlConnection dbSqlConn = null;

            try
            {
                if(!NBUtil.StrEmptyChk(txt_auth_group_code.Text) && !NBUtil.StrEmptyChk(txt_auth_group_name.Text))
                {
                    DBUtil.DBConnection(ref dbSqlConn);
                    int rtnVal = 0;

                    string strMode = string.Empty;
                    // "U" updates the selected permission group and "N" inserts a new one; in both
                    // cases the code and name come from the text boxes.
                    if (this.lst_auth_group.SelectedIndex > -1)
                    {
                        strMode = "U";
                    }
                    else
                    {
                        strMode = "N";
                    }

                    rtnVal = SqlHelper.ExecuteNonQuery(dbSqlConn, CommandType.Text, AdminQryLib.UpdateAuthGroup(strMode, sGroupCode, txt_auth_group_code.Text, txt_auth_group_name.Text));

                    // Zero affected rows leaves the form unchanged and shows no message. On
                    // success the form goes back to insert mode with a fresh code and empty code
                    // lists.
                    if (rtnVal > 0)
                    {
                        DoLoadAuthGroupList();
                        DoLoadNewAuthGroupCode();
                        btn_auth_group_save.Text = "권한 그룹 추가";
                        this.btn_new_authgroup.Visible = false;
                        this.btn_auth_group_del.Visible = false;
                        this.lst_sel_auth_code.Items.Clear();
                        this.lst_enable_auth_code.Items.Clear();
                    }
                }
                else
                {
                    // Thrown so that the catch below shows it as the same kind of alert as
                    // database errors.
                    throw new Exception("권한 그룹 코드와 이름을 입력해 주세요.");
                }
            }
            catch (Exception err)
            {
                NBCmnUtil.ViewAlertMsg(this.Page, err.Message);
            }
            finally
            {
                DBUtil.DBConnDispose(ref dbSqlConn);
            }
        }

        /// <summary>
        /// 사용 가능한 권한을 정보를 포함시킨다.
        /// </summary>
        private void btn_auth_code_add_Click(object sender, System.EventArgs e)
        {
            if (!NBAdminUtil.ChkGroupAdmin(sGroupCode))
                return;
            try
            {
                // SelectedIndex only finds the first selected item; the loop below collects every
                // selected item of the multi-select list.
                if (this.lst_enable_auth_code.SelectedIndex > -1)
                {
                    System.Collections.ArrayList arrySelAuthCode = new ArrayList();
                    foreach (ListItem tItem in this.lst_enable_auth_code.Items)
                    {
                        if (tItem.Selected)
                        {
                            arrySelAuthCode.Add(tItem.Value);
                        }
                    }

                    if (arrySelAuthCode.Count > 0)
                    {
                        for (int sCnt = 0; sCnt < arrySelAuthCode.Count; sCnt++)
                        {
                            // Each code is written with its own "IN" call. If one throws, the
                            // codes before it stay written, the rest are skipped and the lists are
                            // not refreshed.
                            DBUtil.RunDBToNone(CommandType.Text, AdminQryLib.InOutAuthGroupAuth("IN", sGroupCode, this.lst_auth_group.SelectedValue, arrySelAuthCode[sCnt].ToString()));
                        }
                        // The assigned list is reloaded before the available list, so the added
                        // codes drop out of the available list.
                        LoadCurrAuthCode();
                        LoadEnableAuthCode();
                    }
                }
            }
            catch(Exception err)
            {
                NBCmnUtil.ViewAlertMsg(this.Page, err.Message);
            }
        }

        /// <summary>
        /// 권한 그룹 코드에서 빼는 메서드
        /// </summary>
        private void btn_auth_code_del_Click(object sender, System.EventArgs e)
        {
            if (!NBAdminUtil.ChkGroupAdmin(sGroupCode))
                return;
            try
            {
                // The mirror of btn_auth_code_add_Click: the selected assigned codes are removed
                // one "OUT" call at a time, and both lists are then rebuilt so they reappear as
                // available.
                if (this.lst_sel_auth_code.SelectedIndex > -1)
                {
                    System.Collections.ArrayList arrySelAuthCode = new ArrayList();
                    foreach (ListItem tItem in this.lst_sel_auth_code.Items)
                    {
                        if (tItem.Selected)
                        {
                            arrySelAuthCode.Add(tItem.Value);
                        }
                    }

                    if (arrySelAuthCode.Count > 0)
                    {
                        for (int sCnt = 0; sCnt < arrySelAuthCode.Count; sCnt++)
                        {
                            DBUtil.RunDBToNone(CommandType.Text, AdminQryLib.InOutAuthGroupAuth("OUT", sGroupCode, this.lst_auth_group.SelectedValue, arrySelAuthCode[sCnt].ToString()));
                        }
                        LoadCurrAuthCode();
                        LoadEnableAuthCode();
                    }
                }
            }
            catch (Exception err)
            {
                NBCmnUtil.ViewAlertMsg(this.Page, err.Message);
            }
        }

        /// <summary>
        /// 새로운 권한그룹을 만들때 발생하는 이밴트 함수
        /// </summary>
        private void btn_new_authgroup_Click(object sender, System.EventArgs e)
        {
            if (!NBAdminUtil.ChkGroupAdmin(sGroupCode))
                return;
            // Clears the list selection and fills in a new code, and the code lists are emptied
            // because no permission group is being edited.
            DoLoadNewAuthGroupCode();
            this.lst_sel_auth_code.Items.Clear();
            this.lst_enable_auth_code.Items.Clear();
            btn_auth_group_save.Text = "권한 그룹 추가";
            this.btn_new_authgroup.Visible = false;
            this.btn_auth_group_del.Visible = false;
        }

        /// <summary>
        /// 권한그룹 삭제 메서드
        /// </summary>
        private void btn_auth_group_del_Click(object sender, System.EventArgs e)
        {
            if (!NBAdminUtil.ChkGroupAdmin(sGroupCode))
                return;
            if (this.lst_auth_group.SelectedIndex > -1)
            {
                SqlConnection dbSqlConn = null;
                try
                {
                    DBUtil.DBConnection(ref dbSqlConn);
                    // Deletes the selected permission group of this board group. On success the
                    // list is reloaded and the form prepares a new code.
                    int rtnAuthGroup = SqlHelper.ExecuteNonQuery(dbSqlConn, CommandType.Text, AdminQryLib.DeleteAuthGroup(sGroupCode, lst_auth_group.SelectedValue));

                    if (rtnAuthGroup > 0)
                    {
                        DoLoadAuthGroupList();
                        DoLoadNewAuthGroupCode();
                        this.lst_sel_auth_code.Items.Clear();
                        this.lst_enable_auth_code.Items.Clear();
                    }
                }
                catch (Exception err)
                {
                    NBCmnUtil.ViewAlertMsg(this.Page, err.Message);
                }
                finally
                {
                    DBUtil.DBConnDispose(ref dbSqlConn);
                }
            }
        }

		#region Web Form 디자이너에서 생성한 코드
		/// <summary>
		/// The event handlers, including Page_Load, are attached before base.OnInit runs, so they
		/// are in place for the Load event and for postback events.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET Web Form 디자이너에 필요합니다.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다.
		/// 이 메서드의 내용을 코드 편지기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
			this.lst_auth_group.SelectedIndexChanged += new System.EventHandler(this.lst_auth_group_SelectedIndexChanged);
			this.btn_auth_group_del.Click += new System.EventHandler(this.btn_auth_group_del_Click);
			this.btn_auth_group_save.Click += new System.EventHandler(this.btn_auth_group_save_Click);
			this.btn_new_authgroup.Click += new System.EventHandler(this.btn_new_authgroup_Click);
			this.btn_auth_code_del.Click += new System.EventHandler(this.btn_auth_code_del_Click);
			this.btn_auth_code_add.Click += new System.EventHandler(this.btn_auth_code_add_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

    }
}
