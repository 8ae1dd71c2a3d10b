/*
 * Manages the mailing templates in NB_MaillingData from a user control hosted by the BoardMng
 * page. It lists the templates in a DataGrid, inserts new ones from the entry form, loads a row
 * into that same form for editing, updates it, and deletes rows. On every load it sets the parent
 * page's title and rebinds the grid. Only on the first load does it fetch the next free mail code.
 * Add and edit share the form fields: EditCommand fills them and hides the save button, while
 * cancel and update finish through SetEditModeEnd, which clears the form, fetches a new code and
 * shows the button again.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using BoardLib;

namespace SydeNix.Body.MngPages.MemberPage
{
	/// <summary>
	/// MaillingList 의 요약 설명입니다.
	/// </summary>
	public class MaillingList : System.Web.UI.UserControl
	{
		#region 컨트롤에 바인드된 변수
		protected System.Web.UI.WebControls.DataGrid			dGroupList;
		protected System.Web.UI.WebControls.TextBox				txt_mail_code;
		protected System.Web.UI.WebControls.TextBox				txt_mail_name;
		protected System.Web.UI.WebControls.DropDownList		ddl_mail_body_type;
		protected System.Web.UI.WebControls.TextBox				txt_mail_subject;
		protected System.Web.UI.WebControls.TextBox				txt_mail_bcc;
		protected System.Web.UI.WebControls.TextBox				txt_mail_body;
		protected System.Web.UI.WebControls.TextBox				txt_mail_sender;
		protected System.Web.UI.WebControls.HyperLink			hyp_get_rplstr;
		protected System.Web.UI.WebControls.ImageButton		imgbtn_mailling_save;
		protected System.Web.UI.WebControls.HyperLink			hyp_pre_view;
		#endregion
		#region 내부에서 사용되는 변수

		/// <summary>
		/// Set by the cast in Page_Load. If the control sits on any other page type, the cast
		/// throws, and the catch there shows the exception as an alert.
		/// </summary>
		SydeNix.Body.BoardMng.BoardMng objParentPage;
		#endregion
		#region Page_Load

		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				objParentPage = (SydeNix.Body.BoardMng.BoardMng)this.Parent.Page;

				// 페이지 타이틀
				NBAdminUtil.view_pagetitle((Label)objParentPage.FindControl("lbl_page_name"),"회원 관리 : 메일링 리스트",false);

                // Rebinding happens before control events run on a postback, so the command
                // handlers work against a freshly bound grid. Handlers that change data bind again
                // afterward.
                DoMaillingDataBind();

                // ClientID is used because the id rendered inside this control's naming container
                // differs from the server-side id.
                hyp_get_rplstr.NavigateUrl = "javascript:OpenRplStrWin('" + txt_mail_body.ClientID + "');";

                // On postbacks the code is left alone, so a value loaded for editing or typed by
                // the user is not overwritten.
                if (!IsPostBack)
                    GetNewMailCode();

                Panel pnl_auth_deny = (Panel)objParentPage.FindControl("pnl_auth_deny");
                NBAdminUtil.DisplayAdminAuth("", NBLib.MngAuthRole.MaillingMod, imgbtn_mailling_save, pnl_auth_deny);
			}
			catch(Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(this.Page,ex.Message);
			}
        }
        #endregion

        #region 메일 코드 구하기
        private void GetNewMailCode()
        {
			SqlConnection objConn = null;
            String sNewCode;

			try
			{
				DBUtil.DBConnection(ref objConn);
                // If the query returns null, ToString throws here, and the catch below shows the
                // error as an alert.
                sNewCode = SqlHelper.ExecuteScalar(objConn, CommandType.Text, AdminQryLib.NewMailCode()).ToString();

                // Codes run from 1 to 999 and are zero-padded; for example, "7" becomes "007". A
                // result of 1000 or more disables saving, and a non-numeric result throws
                // FormatException.
                if (sNewCode.Length > 0 && int.Parse(sNewCode) < 1000)
                {
                    txt_mail_code.Text = sNewCode.PadLeft(3, '0');
                    imgbtn_mailling_save.Enabled = true;
                }
                else
                {
                    imgbtn_mailling_save.Enabled = false;
                }
			}
			catch(Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(this.Page,ex.Message);	
			}
			finally
			{
				DBUtil.DBConnDispose(ref objConn);
			}
        }
        #endregion

        #region 메일링 리스트 바인딩 하기
        private void DoMaillingDataBind()
		{
			SqlConnection objConn = null;

			try
			{
				DBUtil.DBConnection(ref objConn);
                DataSet ds = SqlHelper.ExecuteDataset(objConn, CommandType.Text, AdminQryLib.MaillingListData());
                dGroupList.DataSource = ds;
                // Rows are keyed by mail_code, although the command handlers read the code from
                // the first cell's text.
                dGroupList.DataKeyField = "mail_code";
                dGroupList.DataBind();
			}
			catch(Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(this.Page,ex.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref objConn);			
			}
		}
		#endregion

		#region dGroupList_ItemDataBound
		private void dGroupList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Only controls sitting directly in a cell are checked. LinkButton and ImageButton do
			// not derive from Button, so they keep their own styling.
			foreach(TableCell cell in e.Item.Cells)
			{
				foreach(Control control in cell.Controls)
				{
					if(control is Button)
					{
						Button button = (Button)control;
						button.CssClass = "GridButton";
					}
				}
			}
		}
		#endregion

		#region dGroupList_EditCommand

		private void dGroupList_EditCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
            if (NBAdminUtil.ChkAdminAuth("", NBLib.MngAuthRole.MaillingMod))
            {
                // The data source set by Page_Load in this same request is still attached, so
                // DataBind redraws the row in edit mode.
                this.dGroupList.EditItemIndex = e.Item.ItemIndex;
                dGroupList.DataBind();

                SqlConnection objConn = null;
                DataSet ds = null;

                try
                {
                    DBUtil.DBConnection(ref objConn);
                    // The first cell of the clicked row is taken as the mail code.
                    ds = SqlHelper.ExecuteDataset(objConn, CommandType.Text, AdminQryLib.MaillingData(e.Item.Cells[0].Text.Trim()));
                    if (ds != null)
                    {
                        DataTable dt = ds.Tables[0];
                        if (dt.Rows.Count > 0)
                        {
                            // The first row is passed with this control's children to
                            // NBCmnUtil.DataTbl_to_Control, and edit mode starts only when a row
                            // was found.
                            NBCmnUtil.DataTbl_to_Control(dt.Rows[0], this.Controls);
                            SetEditMode();
                        }
                    }
                }
                catch (Exception ex)
                {
                    NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
                }
                finally
                {
                    DBUtil.DBConnDispose(ref objConn);
                }
            }
            else
            {
                NBCmnUtil.ViewAlertMsg(this.Page, "권한이 없습니다.");
            }
        }
        #endregion
        #region 수정 모드
        void SetEditMode()
        {
            // Hiding the insert button leaves the grid's update command as the only way to save
            // the loaded form.
            imgbtn_mailling_save.Enabled = false;
            imgbtn_mailling_save.Visible = false;
        }

        void SetEditModeEnd()
        {
            // InputBoxInit does not touch txt_mail_code, so GetNewMailCode fills it next. The two
            // lines after that set the button enabled and visible whatever GetNewMailCode decided.
            InputBoxInit();
            GetNewMailCode();
            imgbtn_mailling_save.Enabled = true;
            imgbtn_mailling_save.Visible = true;
        }
        #endregion

        #region dGroupList_CancelCommand

        private void dGroupList_CancelCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// An index of -1 takes every row out of edit mode.
			this.dGroupList.EditItemIndex = -1;
			dGroupList.DataBind();

            SetEditModeEnd();
		}
		#endregion

		#region 폼을 디자인기에서 생성
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET Web Form 디자이너에 필요합니다.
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
			this.dGroupList.PageIndexChanged += new DataGridPageChangedEventHandler(this.dGroupList_PageIndexChanged);
			this.dGroupList.CancelCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dGroupList_CancelCommand);
			this.dGroupList.EditCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dGroupList_EditCommand);
			this.dGroupList.UpdateCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dGroupList_UpdateCommand);
			this.dGroupList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dGroupList_DeleteCommand);
			this.dGroupList.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.dGroupList_ItemDataBound);
            this.imgbtn_mailling_save.Click += new ImageClickEventHandler(imgbtn_mailling_save_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region dGroupList_UpdateCommand
		private void dGroupList_UpdateCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
            if (MaillingAddValidChk())
            {
                SqlConnection objConn = null;
                try
                {
                    ArrayList arrSQL = new ArrayList();
                    DBUtil.DBConnection(ref objConn);

                    arrSQL.Add(DBUtil.InsertParamItem("mail_name", NBLib.FieldQryType.Char, txt_mail_name.Text));
                    arrSQL.Add(DBUtil.InsertParamItem("mail_subject", NBLib.FieldQryType.Char, txt_mail_subject.Text));
                    arrSQL.Add(DBUtil.InsertParamItem("mail_sender", NBLib.FieldQryType.Char, txt_mail_sender.Text));
                    arrSQL.Add(DBUtil.InsertParamItem("mail_bcc", NBLib.FieldQryType.Char, txt_mail_bcc.Text));
                    arrSQL.Add(DBUtil.InsertParamItem("mail_body", NBLib.FieldQryType.Char, txt_mail_body.Text));
                    arrSQL.Add(DBUtil.InsertParamItem("mail_body_type", NBLib.FieldQryType.Char, ddl_mail_body_type.SelectedValue));

                    // mail_code is not among the updated columns. The row is chosen by the code in
                    // the textbox, so the code itself never changes.
                    string sQryStr = DBUtil.CreateUpdateQry("NB_MaillingData", arrSQL, "mail_code='" + txt_mail_code.Text.Trim().Replace("'", "''") + "'");

                    if (sQryStr.Trim().Length > 0)
                    {
                        SqlHelper.ExecuteNonQuery(objConn, CommandType.Text, sQryStr);

                        // The edit index is reset before rebinding so the grid returns to its
                        // read-only layout.
                        dGroupList.EditItemIndex = -1;
                        DoMaillingDataBind();
                        GetNewMailCode();
                        InputBoxInit();
                        SetEditModeEnd();
                    }
                }
                catch (Exception ex)
                {
                    NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
                }
                finally
                {
                    DBUtil.DBConnDispose(ref objConn);
                }
            }
        }
        #endregion

        #region 리스트 입력 값 체크
        private Boolean MaillingAddValidChk()
		{
			// Fields are checked in order, and the first empty one raises its alert and stops. Bcc
			// and body may be left blank.
			if (txt_mail_code.Text.Trim().Length == 0)
			{
				NBCmnUtil.ViewAlertMsg(this.Page,"메일 코드가 없습니다.");
				return false;
			}

            if (txt_mail_name.Text.Trim().Length == 0)
            {
                NBCmnUtil.ViewAlertMsg(this.Page, "메일 이름이 없습니다.");
                return false;
            }

            if (txt_mail_subject.Text.Trim().Length == 0)
            {
                NBCmnUtil.ViewAlertMsg(this.Page, "메일 제목이 없습니다.");
                return false;
            }

            if (txt_mail_sender.Text.Trim().Length == 0)
            {
                NBCmnUtil.ViewAlertMsg(this.Page, "보내는 사람이 없습니다.");
                return false;
            }

            return true;
		}
		#endregion

		#region dGroupList_DeleteCommand

		private void dGroupList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
            if (NBAdminUtil.ChkAdminAuth("", NBLib.MngAuthRole.MaillingMod))
            {
                SqlConnection objConn = null;

                try
                {
                    DBUtil.DBConnection(ref objConn);
                    // A row whose first cell is empty is skipped without running any query.
                    string sMailCode = e.Item.Cells[0].Text.Trim();

                    if (sMailCode.Trim().Length > 0)
                    {
                        int iResult = SqlHelper.ExecuteNonQuery(objConn, CommandType.Text, AdminQryLib.MaillingDelete(sMailCode));
                        // The list and form are refreshed only when at least one row was actually
                        // deleted.
                        if (iResult > 0)
                        {
                            DoMaillingDataBind();
                            GetNewMailCode();
                            InputBoxInit();
                        }
                    }
                }
                catch (Exception ex)
                {
                    NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
                }
                finally
                {
                    DBUtil.DBConnDispose(ref objConn);
                }
            }
            else
            {
                NBCmnUtil.ViewAlertMsg(this.Page, "권한이 없습니다.");
            }
        }
		#endregion

        #region 입력창 리셋
        /// <summary>
        /// The mail code is left in place on purpose, because GetNewMailCode refills it. A
        /// SelectedIndex of -1 clears the selection, so the drop-down renders its first item as
        /// selected.
        /// </summary>
        void InputBoxInit()
		{
            txt_mail_name.Text = string.Empty;
            txt_mail_subject.Text = string.Empty;
            txt_mail_sender.Text = string.Empty;
            txt_mail_bcc.Text = string.Empty;
            txt_mail_body.Text = string.Empty;
            ddl_mail_body_type.SelectedIndex = -1;
		}
		#endregion

		#region 확인버튼
		/// <summary>
		/// The insert uses whatever code is in txt_mail_code at click time, normally the one
		/// fetched by GetNewMailCode.
		/// </summary>
		private void imgbtn_mailling_save_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if(MaillingAddValidChk())
			{
				SqlConnection objConn = null;
                

				try
				{
					ArrayList	arrSQL = new ArrayList();
					DBUtil.DBConnection(ref objConn);

					arrSQL.Add(DBUtil.InsertParamItem("mail_code"		     ,NBLib.FieldQryType.Char,txt_mail_code.Text));
					arrSQL.Add(DBUtil.InsertParamItem("mail_name"		     ,NBLib.FieldQryType.Char,txt_mail_name.Text));
					arrSQL.Add(DBUtil.InsertParamItem("mail_subject"		 ,NBLib.FieldQryType.Char,txt_mail_subject.Text));
					arrSQL.Add(DBUtil.InsertParamItem("mail_sender"          ,NBLib.FieldQryType.Char,txt_mail_sender.Text));
					arrSQL.Add(DBUtil.InsertParamItem("mail_bcc"             ,NBLib.FieldQryType.Char,txt_mail_bcc.Text));
					arrSQL.Add(DBUtil.InsertParamItem("mail_body"            ,NBLib.FieldQryType.Char,txt_mail_body.Text));
					arrSQL.Add(DBUtil.InsertParamItem("mail_body_type"       ,NBLib.FieldQryType.Char,ddl_mail_body_type.SelectedValue));

					// If the builder returns an empty string, nothing is executed and the form
					// keeps its values.
					string sQryStr = DBUtil.CreateInsertQry("NB_MaillingData", arrSQL);
					
					if(sQryStr.Trim().Length > 0)
					{
						SqlHelper.ExecuteNonQuery(objConn, CommandType.Text, sQryStr);

                        DoMaillingDataBind();
                        GetNewMailCode();
                        InputBoxInit();
					}
				}
				catch(Exception ex)
				{
					NBCmnUtil.ViewAlertMsg(this.Page,ex.Message);
				}
				finally
				{
					DBUtil.DBConnDispose(ref objConn);
				}
			}
		}
		#endregion

		#region 리스트에서 페이지를 바꾸었을때
		private void dGroupList_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			// The new page index is applied to the data bound in Page_Load during this same
			// request, then the grid is rebound.
			this.dGroupList.CurrentPageIndex = e.NewPageIndex;
			this.dGroupList.DataBind();
		}
		#endregion
	}
}
