/*
 * Lists the board groups in an admin grid and lets admins add, rename and delete them. The control
 * runs inside the BoardMng page. Page_Load stores that page in objParentPage, and the delete and
 * add handlers later use it to refresh the board menu. Every database step opens its own
 * connection through DBUtil and disposes it in a finally block. Errors are shown as page alerts.
 * Adding a group inserts a row into NB_GroupInfo, runs default-setting SQL read from an XML file
 * for the new code, and then redirects back to this control.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Collections;

using BoardLib;




namespace SydeNix.Body.MngPages.GroupPage
{
	/// <summary>
	///		GroupMng에 대한 요약 설명입니다.
	/// </summary>
	public class GroupMng : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataGrid dGroupList;
		protected System.Web.UI.WebControls.DropDownList ddl_group_open_edit;
		protected System.Web.UI.WebControls.TextBox txt_group_code;
		protected System.Web.UI.WebControls.TextBox txt_group_name;
		protected System.Web.UI.WebControls.ImageButton ibtn_group_add;
		protected System.Web.UI.WebControls.PlaceHolder plc_GroupAdd;

		SydeNix.Body.BoardMng.BoardMng objParentPage;

		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				// The cast fails if the control is hosted in any other page type, and that error
				// ends up in the alert below. Load runs before postback event handlers, so
				// objParentPage is set by the time delete or add use it.
				objParentPage =(SydeNix.Body.BoardMng.BoardMng)Parent.Page;
				NBAdminUtil.view_pagetitle((Label)objParentPage.FindControl("lbl_page_name"),"그룹 관리 : 그룹 추가/수정",false);
        // The grid is bound only on the first request. On postbacks it comes from view state, and
        // each handler rebinds it after making a change.
        if (!IsPostBack)
        {
          DoGroupDataBind();
        }
				// This runs on every request, so the add panel always follows the current user's
				// super-admin status.
				DoAuthSet();
			}
			catch(Exception err)
			{
				NBCmnUtil.ViewAlertMsg(Page,err.Message);
			}
		}
		private void DoAuthSet()
		{
			if (NBAdminUtil.isSuperAdmin())
			{
        plc_GroupAdd.Visible = true;
			}
			else
			{
				plc_GroupAdd.Visible = false;
			}
		}

		/// <summary>
		/// Group 코드를 자동으로 채번한다.
    /// </summary>
		private void GetNewGroupCode()
		{
      SqlConnection dbSqlConn = null;
			try
			{
        DBUtil.DBConnection(ref dbSqlConn);
				String sNewGroupCode = SqlHelper.ExecuteScalar(dbSqlConn,CommandType.Text,AdminQryLib.NewGroupCode()).ToString();
				if (sNewGroupCode.Length > 0 && int.Parse(sNewGroupCode)<1000)
				{
					txt_group_code.Text = sNewGroupCode.PadLeft(3,'0');
					ibtn_group_add.Enabled = true;
				}
				else
				{
					ibtn_group_add.Enabled = false;
				}


      }
			catch(Exception err)
			{
				NBCmnUtil.ViewAlertMsg(Page,err.Message);
			}
      finally
      {
        DBUtil.DBConnDispose(ref dbSqlConn);
      }

		}


		/// <summary>
		/// Called after every change so the grid and the suggested next code stay in step. Setting
		/// DataKeyField fills dGroupList.DataKeys, which the update handler reads.
		/// </summary>
		private void DoGroupDataBind()
		{
      SqlConnection dbSqlConn = null;
			try
			{
        DBUtil.DBConnection(ref dbSqlConn);
				DataSet dsGroupList = SqlHelper.ExecuteDataset(dbSqlConn,CommandType.Text,AdminQryLib.GroupList());
				dGroupList.DataSource = dsGroupList;
				dGroupList.DataKeyField = "group_code";
				dGroupList.DataBind();
				
				// GetNewGroupCode opens a second connection of its own while this one is still
				// open.
				GetNewGroupCode();

      }
			catch(Exception err)
			{
				NBCmnUtil.ViewAlertMsg(Page,err.Message);
			}
      finally
      {
        DBUtil.DBConnDispose(ref dbSqlConn);
      }
		}


		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.ibtn_group_add.Click += new System.Web.UI.ImageClickEventHandler(this.ibtn_group_add_Click);
			this.dGroupList.CancelCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dGroupList_CancelCommand);
			this.dGroupList.EditCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dGroupList_EditCommand);
			this.dGroupList.UpdateCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dGroupList_UpdateCommand);
			this.dGroupList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dGroupList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void dGroupList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// Cells[0] holds the group code, and the permission check uses it.
			if (NBAdminUtil.ChkAdminAuth(e.Item.Cells[0].Text,NBLib.MngAuthRole.GrpInfoMod))
			{
        SqlConnection dbSqlConn = null;
        try
        {
          // Cells[2] must parse to an integer. The delete runs only when that value is below 1;
          // otherwise the thrown message is shown as an alert.
          if (int.Parse(e.Item.Cells[2].Text) < 1)
				  {
            DBUtil.DBConnection(ref dbSqlConn);
            string sGroupCode = e.Item.Cells[0].Text.Trim();
            if (sGroupCode.Trim().Length > 0)
			      {
				      SqlHelper.ExecuteNonQuery(dbSqlConn,CommandType.Text,AdminQryLib.GroupDelete(sGroupCode));

              // The grid is rebound first, and then the parent's board menu is redrawn so it drops
              // the deleted group.
              DoGroupDataBind();
              objParentPage.DisplayBoardMenu();
            }
          }
          else
          {
            throw new Exception("그룹에 포함된 게시판이 있습니다. 그룹을 삭제하시려면 포함된 게시판을 먼저 삭제 하셔야 합니다.");
          }
        }
        catch(Exception err)
        {
          NBCmnUtil.ViewAlertMsg(Page,err.Message);
        }
        finally
        {
          DBUtil.DBConnDispose(ref dbSqlConn);
        }
			}
			else
			{
				NBCmnUtil.ViewAlertMsg(Page,"권한이 없습니다.");
			}
		}

		
		/// <summary>
		/// Checks the add form and alerts on the first empty field, either the code or the name.
		/// </summary>
		private bool GroupAddValidChk()
		{
			if (txt_group_code.Text.Trim().Length == 0)
			{
				NBCmnUtil.ViewAlertMsg(this.Page,"그룹 코드가 없습니다.");
				return false;
			}
			if (txt_group_name.Text.Trim().Length == 0)
			{
				NBCmnUtil.ViewAlertMsg(this.Page,"그룹 이름이 없습니다.");
				return false;
			}
			return true;
		}


		private void dGroupList_EditCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			if (NBAdminUtil.ChkAdminAuth(e.Item.Cells[0].Text,NBLib.MngAuthRole.GrpInfoMod))
			{
				// Setting the edit index and then rebinding renders that row with its edit
				// template.
				dGroupList.EditItemIndex = e.Item.ItemIndex ;
				DoGroupDataBind();
			}
			else
			{
				NBCmnUtil.ViewAlertMsg(Page,"권한이 없습니다.");
			}
		}

		private void dGroupList_CancelCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// An index of -1 leaves edit mode for every row.
			dGroupList.EditItemIndex = -1;
			DoGroupDataBind();
		}
		
		private void dGroupList_UpdateCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The group code is read from DataKeys, which DoGroupDataBind filled through
			// DataKeyField.
			if (!NBAdminUtil.ChkAdminAuth(dGroupList.DataKeys[e.Item.ItemIndex].ToString(),NBLib.MngAuthRole.GrpInfoMod))
			{
				NBCmnUtil.ViewAlertMsg(Page,"권한이 없습니다.");
				return;
			}
			if (GroupAddValidChk(e.Item))
			{
        SqlConnection dbSqlConn = null;
        try
        {
          DBUtil.DBConnection(ref dbSqlConn);
					ArrayList prmList= new ArrayList();

					TextBox txt_group_name_edit = (TextBox) e.Item.FindControl("txt_group_name_edit");

          prmList.Add(DBUtil.InsertParamItem("group_name",NBLib.FieldQryType.Char,txt_group_name_edit.Text));

					// Single quotes in the key are doubled, so a key "a'b" gives
					// group_code='a''b'. The update runs only if the builder returns a non-blank
					// query.
					string sUpdateQry= DBUtil.CreateUpdateQry("NB_GroupInfo",prmList,"group_code='" + dGroupList.DataKeys[e.Item.ItemIndex].ToString().Replace("'","''") + "'");
					if (sUpdateQry.Trim().Length>0)
					{
						SqlHelper.ExecuteNonQuery(dbSqlConn,CommandType.Text,sUpdateQry);
						dGroupList.EditItemIndex = -1;
						DoGroupDataBind();
					}
				}
				catch(Exception err)
				{
					NBCmnUtil.ViewAlertMsg(Page,err.Message);
				}
        finally
        {
          DBUtil.DBConnDispose(ref dbSqlConn);
        }
			}
		}

		/// <summary>
		/// Validates the name textbox found inside the row being edited.
		/// </summary>
		private bool GroupAddValidChk(DataGridItem GridItem)
		{
			TextBox txt_group_name_edit =  (TextBox)GridItem.FindControl("txt_group_name_edit");
			if (txt_group_name_edit.Text.Trim().Length == 0)
			{
				NBCmnUtil.ViewAlertMsg(Page,"그룹 이름이 없습니다.");
				return false;
			}
			
			return true;
		}

		private void ibtn_group_add_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if (GroupAddValidChk())
			{
        SqlConnection dbSqlConn = null;
        try
        {
          DBUtil.DBConnection(ref dbSqlConn);
					ArrayList prmList= new ArrayList();
					prmList.Add(DBUtil.InsertParamItem("group_code",NBLib.FieldQryType.Char,txt_group_code.Text));
					prmList.Add(DBUtil.InsertParamItem("group_name",NBLib.FieldQryType.Char,txt_group_name.Text));
					
          string sInsertQry= DBUtil.CreateInsertQry("NB_GroupInfo",prmList);
          if (sInsertQry.Trim().Length > 0)
			    {
				    int iRst = SqlHelper.ExecuteNonQuery(dbSqlConn,CommandType.Text,sInsertQry);
            // A positive affected-row count means the group row was inserted, and only then are
            // its default settings created.
            if (iRst > 0)
            {
              DefaultSettingCreate(dbSqlConn,txt_group_code.Text);
              DoGroupDataBind();
              objParentPage.DisplayBoardMenu();
              string sParam = "GroupPage/GroupMng.ascx";

              if (Request.QueryString["vm"] != null)
              {
                sParam += "&vm=s";
              }

              // Reloads the host page with pgc pointing at this control. Any vm value in the
              // request becomes vm=s. Passing false lets the response continue instead of ending
              // at once.
              Response.Redirect("../BoardMng/BoardMng.aspx?pgc=" + sParam,false);
            }
            else
            {
              throw new Exception("그룹 생성 중 오류가 있었습니다.");
            }
          }
				}
				catch(Exception err)
				{
					NBCmnUtil.ViewAlertMsg(Page,err.Message);
				}
        finally
        {
          DBUtil.DBConnDispose(ref dbSqlConn);
        }
			}
		}

    /// <summary>
    /// Takes the text of the first DefaultData element as SQL and fills in the group code. It runs
    /// that SQL on the caller's open connection. It returns true for any non-blank code, even when
    /// the XML has no such element or the text is empty, and returns false for a blank code.
    /// </summary>
    private bool DefaultSettingCreate(SqlConnection dbSqlConn,string sGroupCode)
    {
      bool rst = false;

      if (sGroupCode.Trim().Length > 0)
      {
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        doc.Load(Server.MapPath("../../CfgXml/GroupDefaultData.xml"));
        
        System.Xml.XmlNodeList nodes = doc.GetElementsByTagName("DefaultData");

        if (nodes.Count > 0)
        {
          string sSqlStr = nodes[0].InnerText;
          if (sSqlStr.Length > 0)
          {
            sSqlStr = ReplaceString(sSqlStr,sGroupCode);

            SqlHelper.ExecuteNonQuery(dbSqlConn,CommandType.Text,sSqlStr);    
          }
        }
        rst = true;
      }
      return rst;
    }

    private string ReplaceString(string sOriginStr,string sGroupCode)
    {
      // Every #GroupCode# placeholder is replaced, with quotes doubled, so "a'b" is written as
      // "a''b".
      string rtnStr = sOriginStr.Replace("#GroupCode#",sGroupCode.Replace("'","''"));

      return rtnStr;
    }

    public GroupMng()
    {
    }
  }
}
