/*
 * Implements an admin user control that searches members, shows them in a paged grid, and acts on
 * the selection or the search result. The search handler builds a SQL WHERE fragment from the
 * filter boxes and saves it with the page size in ViewState. Later paging, mail sends and CSV
 * exports reuse those saved values. The enable, disable and delete actions run their update and
 * then repeat the search so the grid shows the new state. Mail and CSV actions pull member rows
 * themselves, fill per-member templates or CSV lines, and send mail through SMTP or stream a
 * download.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using BoardLib;

namespace SydeNix.Body.MngPages.MemberPage
{
	/// <summary>
	/// Must be hosted inside a BoardMng page, because Page_Load casts the parent page to that type
	/// to reach its title label and deny panel.
	/// </summary>
	public class MemMng : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataGrid dGroupList;
		protected System.Web.UI.WebControls.TextBox txt_guest_no_s;
		protected System.Web.UI.WebControls.TextBox txt_guest_no_e;
		protected System.Web.UI.WebControls.TextBox txt_mem_id;
		protected System.Web.UI.WebControls.TextBox txt_mem_name;
		protected System.Web.UI.WebControls.TextBox txt_mem_email;
		protected System.Web.UI.WebControls.TextBox txt_citizennum;
		protected System.Web.UI.WebControls.TextBox txt_birthday;
		protected System.Web.UI.WebControls.DropDownList ddl_sex;
		protected System.Web.UI.WebControls.TextBox txt_join_time;
		protected System.Web.UI.WebControls.TextBox txt_lastvisit_time;
		protected System.Web.UI.WebControls.TextBox txt_page_cnt;
		protected System.Web.UI.WebControls.DropDownList ddl_mailling_list;
		protected System.Web.UI.WebControls.CheckBox chk_mem;
		protected System.Web.UI.WebControls.ImageButton imgbtn_search_on;
		protected System.Web.UI.WebControls.ImageButton imgbtn_enable_true;
		protected System.Web.UI.WebControls.ImageButton imgbtn_enable_false;
		protected System.Web.UI.WebControls.ImageButton imgbtn_del_mem;
		protected System.Web.UI.WebControls.ImageButton imgbtn_mail_send_sel;
		protected System.Web.UI.WebControls.ImageButton imgbtn_mail_send_all;
		protected System.Web.UI.WebControls.Literal ltr_search_cnt;
		protected System.Web.UI.WebControls.ImageButton imgbtn_mail_send_search;
		protected System.Web.UI.WebControls.TextBox txt_point_num_s;
		protected System.Web.UI.WebControls.TextBox txt_point_num_e;
		protected System.Web.UI.WebControls.ImageButton imgbtn_chg_lvl;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_chk_ctrl_names;

		/// <summary>
		/// Holds the result of the latest MemDataBind call for this request only; it is not kept
		/// across postbacks, so paging queries the database again.
		/// </summary>
		DataSet dsMemData = null;

		protected System.Web.UI.WebControls.CheckBox chk_inc_mailling;
		protected System.Web.UI.WebControls.DropDownList ddl_csv_file;
		protected System.Web.UI.WebControls.ImageButton imgbtn_csv_save;
		protected System.Web.UI.WebControls.CheckBox chk_public_info;
		protected System.Web.UI.WebControls.ImageButton imgbtn_mail_preview;

		/// <summary>
		/// Set on each load from this.Parent.Page; if that page is not a BoardMng, the cast throws
		/// and the catch below shows the message as an alert.
		/// </summary>
		SydeNix.Body.BoardMng.BoardMng objParentPage = null;
		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				objParentPage = (SydeNix.Body.BoardMng.BoardMng)this.Parent.Page;
				NBAdminUtil.view_pagetitle((Label)objParentPage.FindControl("lbl_page_name"), "회원 관리 : 회원 검색 및 관리", false);

				// The mailing template list is loaded once; on postbacks the dropdown keeps its
				// items and selection through its own view state.
				if (!IsPostBack)
				{
					BindMaillingList();
				}

				// Restores the rows-per-page value saved by the search handler; this runs on every
				// request, postbacks included.
				if (Request.Cookies ["NB_MemMng_SearchPageRowCnt"] != null && !NBUtil.StrEmptyChk(Request.Cookies ["NB_MemMng_SearchPageRowCnt"].Value))
				{
					txt_page_cnt.Text = Request.Cookies ["NB_MemMng_SearchPageRowCnt"].Value;
				}

				// Passes the search button and the parent's deny panel to the MemSearch role
				// check, which decides how they are shown.
				Panel pnl_auth_deny = (Panel)(objParentPage.FindControl("pnl_auth_deny"));
				NBAdminUtil.DisplayAdminAuth("", NBLib.MngAuthRole.MemSearch, imgbtn_search_on, pnl_auth_deny);
			}
			catch(Exception ex)
			{ NBCmnUtil.ViewAlertMsg(this.Page, ex.Message); }
		}

		/// <summary>
		/// Called from grid binding expressions to build a javascript href that opens the detail
		/// window for one row. The guest_no column must hold a string or the cast fails; for
		/// guest_no 12 it returns javascript:OpenMemDetail('12');.
		/// </summary>
		public string get_mem_detail(Object data_item)
		{
			string sGuestNo = (string)DataBinder.Eval(data_item, "guest_no");
			string sRtnVal = "javascript:OpenMemDetail('" + sGuestNo + "');";
			return sRtnVal;
		}

		/// <summary>
		/// Fills the mailing dropdown, showing mail_name and posting back mail_code, which
		/// DoMaillingSend later uses to load the template. Errors become alerts, and the connection
		/// is always released in finally.
		/// </summary>
		private void BindMaillingList()
		{
			SqlConnection objConn = null;
			try
			{
				DBUtil.DBConnection(ref objConn);

				DataSet dsData = SqlHelper.ExecuteDataset(objConn, CommandType.Text, AdminQryLib.MaillingListSimple());

				ddl_mailling_list.DataSource = dsData;
				ddl_mailling_list.DataTextField = "mail_name";
				ddl_mailling_list.DataValueField = "mail_code";
				ddl_mailling_list.DataBind();
			}
			catch(Exception ex)
			{ NBCmnUtil.ViewAlertMsg(this.Page, ex.Message); }
			finally
			{ DBUtil.DBConnDispose(ref objConn); }
		}
		#region 웹 폼 디자이너에서 생성한 코드
		/// <summary>
		/// InitializeComponent attaches every click and paging handler and the Load handler before
		/// base.OnInit, so Page_Load and the events fire for this control.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET Web Form Designer에 필요합니다.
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
			this.imgbtn_search_on.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_search_on_Click);
			this.imgbtn_enable_true.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_enable_true_Click);
			this.imgbtn_enable_false.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_enable_false_Click);
			this.imgbtn_del_mem.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_del_mem_Click);
			this.imgbtn_chg_lvl.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_chg_lvl_Click);
			this.imgbtn_mail_send_sel.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_mail_send_sel_Click);
			this.imgbtn_mail_send_search.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_mail_send_search_Click);
			this.imgbtn_mail_send_all.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_mail_send_all_Click);
			this.imgbtn_csv_save.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_csv_save_Click);
			this.dGroupList.PageIndexChanged += new DataGridPageChangedEventHandler(this.dGroupList_PageIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Runs the member search with the given WHERE fragment and binds the grid. A page size of
		/// "0" turns paging off and shows every row; a positive value pages the grid. int.Parse
		/// throws on text that is not a number, so callers pass the value checked by the search
		/// handler.
		/// </summary>
		private void MemDataBind(string sWhere, string sPagerCnt)
		{
			SqlConnection objConn = null;
			try
			{
				DBUtil.DBConnection(ref objConn);

				dsMemData = SqlHelper.ExecuteDataset(objConn, CommandType.Text, AdminQryLib.MemSearch(sWhere));

				// For sPagerCnt "20", paging is turned on with 20 rows per page; the grid keeps
				// its CurrentPageIndex, which the caller sets.
				if (int.Parse(sPagerCnt) > 0)
				{
					dGroupList.AllowPaging = true;
					dGroupList.PageSize = int.Parse(sPagerCnt);
				}
				else
				{
					dGroupList.AllowPaging = false;
				}

				dGroupList.DataSource = dsMemData;
				dGroupList.DataBind();

				// The action controls are shown only when the search found rows; an empty result
				// hides them through SetButtonEnable(false).
				if (dsMemData.Tables[0].Rows.Count > 0)
				{
					// The count uses thousands separators, so 1234 rows display as "1,234".
					ltr_search_cnt.Text = dsMemData.Tables[0].Rows.Count.ToString("#,##0");

					SetButtonEnable(true);
					// The mode codes 1, 2 and 3 match the send-selected, send-search-result and
					// send-all buttons, and the client confirm gets the mailing checkbox id.
					imgbtn_mail_preview.Attributes["onclick"] = "return MailPreviewWin('" + ddl_mailling_list.ClientID + "');";
					imgbtn_mail_send_sel.Attributes["onclick"] = "return MailSendAgree('1', '" + chk_inc_mailling.ClientID + "');";
					imgbtn_mail_send_search.Attributes["onclick"] = "return MailSendAgree('2', '" + chk_inc_mailling.ClientID + "');";
					imgbtn_mail_send_all.Attributes["onclick"] = "return MailSendAgree('3', '" + chk_inc_mailling.ClientID + "');";
				}
				else
				{
					ltr_search_cnt.Text = "0";

					SetButtonEnable(false);
				}
			}
			catch(Exception ex)
			{ NBCmnUtil.ViewAlertMsg(this.Page, ex.Message); }
			finally
			{ DBUtil.DBConnDispose(ref objConn); }
		}

		/// <summary>
		/// Sets Enabled and Visible together for the action controls. Mailing controls are changed
		/// only when the template list has items; with no templates they keep their markup state,
		/// and the send handlers then refuse to act because they check Enabled and Visible on the
		/// dropdown.
		/// </summary>
		private void SetButtonEnable(bool bState)
		{
			imgbtn_enable_false.Enabled = bState;
			imgbtn_enable_true.Enabled = bState;
			imgbtn_del_mem.Enabled = bState;
			imgbtn_chg_lvl.Enabled = bState;
			ddl_csv_file.Enabled = bState;
			chk_public_info.Enabled = bState;
			imgbtn_csv_save.Enabled = bState;

			imgbtn_enable_false.Visible = bState;
			imgbtn_enable_true.Visible = bState;
			imgbtn_del_mem.Visible = bState;
			imgbtn_chg_lvl.Visible = bState;
			ddl_csv_file.Visible = bState;
			chk_public_info.Visible = bState;
			imgbtn_csv_save.Visible = bState;

			// With an empty template list the mailing controls are never switched on, so no send
			// can be started.
			if (ddl_mailling_list.Items.Count > 0)
			{
				ddl_mailling_list.Enabled = bState;
				chk_inc_mailling.Enabled = bState;
				imgbtn_mail_send_sel.Enabled = bState;
				imgbtn_mail_send_search.Enabled = bState;
				imgbtn_mail_send_all.Enabled = bState;
				imgbtn_mail_preview.Enabled = bState;

				ddl_mailling_list.Visible = bState;
				chk_inc_mailling.Visible = bState;
				imgbtn_mail_send_sel.Visible = bState;
				imgbtn_mail_send_search.Visible = bState;
				imgbtn_mail_send_all.Visible = bState;
				imgbtn_mail_preview.Visible = bState;
			}
		}

		/// <summary>
		/// Builds the WHERE clause text for AdminQryLib.MemSearch, always excluding the super-admin
		/// guest number. It always limits guest_no and point_num by ranges. Each other filter is
		/// added only when its box is filled, or for sex when it is not "-", and each adds an AND
		/// condition.
		/// </summary>
		private string GetWhereStr()
		{
			System.IO.StringWriter strRes = new System.IO.StringWriter ();
			strRes.Write("WHERE");
			// Every clause after this one starts with " AND", so this first condition must stay
			// first.
			strRes.Write(" guest_no != '" + NBLib.SuperAdmin + "'");
			strRes.Write(" AND guest_no BETWEEN ");
			strRes.Write(DBUtil.QryConvStr(txt_guest_no_s.Text.Trim(), false));
			strRes.Write(" AND ");

			// An empty upper guest number closes the range with the literal 'z'; starting at 100
			// with no end gives "guest_no BETWEEN <converted 100> AND 'z'".
			if (!NBUtil.StrEmptyChk(txt_guest_no_e.Text))
			{
				strRes.Write(DBUtil.QryConvStr(txt_guest_no_e.Text.Trim(), false));
			}
			else
			{
				strRes.Write("'z'");
			}

			// ISNULL makes members with no point value count as 0, so they still match a range
			// starting at 0; an empty start box is converted with "0" as its fallback.
			strRes.Write(" AND ISNULL(point_num, 0) BETWEEN ");
			strRes.Write(DBUtil.QryConvInt(txt_point_num_s.Text.Trim(), "0", false));
			strRes.Write(" AND ");

			if (!NBUtil.StrEmptyChk(txt_point_num_e.Text))
			{
				strRes.Write(DBUtil.QryConvInt(txt_point_num_e.Text.Trim(), "0", false));
			}
			else
			{
				// Without an upper point bound the range ends at 9999999999, so entering only a
				// start of 50 matches points from 50 upward.
				strRes.Write("9999999999");
			}

			// The "-" item means any sex, and no condition is added for it.
			if (ddl_sex.SelectedValue.CompareTo("-") != 0)
			{
				strRes.Write(" AND sex = " + DBUtil.QryConvStr(ddl_sex.SelectedValue, false));
			}
			
			// Keeps members who joined within the given number of days; entering 7 keeps rows
			// where DATEDIFF(DAY, join_time, GETDATE()) <= 7.
			if (!NBUtil.StrEmptyChk(txt_join_time.Text)) 
			{
				strRes.Write(
					" AND DATEDIFF(DAY, join_time, GETDATE()) <= " + 
					DBUtil.QryConvInt(txt_join_time.Text, "", false));
			}

			// Keeps members whose last visit is empty or older than the given number of days, so
			// members who never visited always match this filter.
			if (!NBUtil.StrEmptyChk(txt_lastvisit_time.Text)) 
			{
				strRes.Write(
					" AND (ISNULL(lastvisit_time, '') = '' OR DATEDIFF(DAY, lastvisit_time, GETDATE()) > " + 
					DBUtil.QryConvInt(txt_lastvisit_time.Text, "", false) + ")");
			}

			// The text filters match anywhere in the column through '%' + value + '%',
			// concatenated in SQL around the converted value.
			if (!NBUtil.StrEmptyChk(txt_mem_id.Text)) 
			{
				strRes.Write(
					" AND mem_id like '%' + " +
					DBUtil.QryConvStr(txt_mem_id.Text, false) + " + '%'");
			}

			if (!NBUtil.StrEmptyChk(txt_mem_name.Text)) 
			{
				strRes.Write(
					" AND mem_name like '%' + " +
					DBUtil.QryConvStr(txt_mem_name.Text, false) + " + '%'");
			}

			if (!NBUtil.StrEmptyChk(txt_mem_email.Text)) 
			{
				strRes.Write(
					" AND mem_email like '%' + " +
					DBUtil.QryConvStr(txt_mem_email.Text, false) + " + '%'");
			}

			if (!NBUtil.StrEmptyChk(txt_citizennum.Text)) 
			{
				strRes.Write(
					" AND citizennum like '%' + " +
					DBUtil.QryConvStr(txt_citizennum.Text, false) + " + '%'");
			}

			if (!NBUtil.StrEmptyChk(txt_birthday.Text)) 
			{
				strRes.Write(
					" AND birthday like '%' + " +
					DBUtil.QryConvStr(txt_birthday.Text, false) + " + '%'");
			}

			return strRes.ToString();
		}

		/// <summary>
		/// Sets every listed member to enabled ("1") or disabled ("0") in one update. Errors become
		/// alerts instead of propagating, and the caller then searches again either way.
		/// </summary>
		private void DoMemStateChg (System.Collections.ArrayList arrGuestNo, bool bState)
		{
			SqlConnection objConn = null;
			try
			{
				string sValue = "";
				if (bState == true) sValue = "1";
				else sValue = "0";

				DBUtil.DBConnection(ref objConn);

				// Copies the ArrayList into a string array so string.Join can build the quoted
				// list.
				string[] strUserId = new string[arrGuestNo.Count];
				for (int iCount = 0; iCount < strUserId.Length; iCount++)
				{
					strUserId[iCount] = arrGuestNo[iCount].ToString();
				}
				// For guest numbers 12 and 15 this yields '12','15', the form the query builder
				// receives as its IN-style list.
				string guestNos = "'" + string.Join("','", strUserId) + "'";
                
				SqlHelper.ExecuteNonQuery(objConn, CommandType.Text, AdminQryLib.MemStateChg(sValue , guestNos));
			}
			catch(Exception ex)
			{ NBCmnUtil.ViewAlertMsg(this.Page, ex.Message); }
			finally
			{ DBUtil.DBConnDispose(ref objConn); }
		}

		/// <summary>
		/// Deletes all listed members in one statement, building the same quoted guest-number list
		/// as DoMemStateChg.
		/// </summary>
		private void DoMemDelete(System.Collections.ArrayList arrGuestNo)
		{
			SqlConnection objConn = null;
			try
			{
				DBUtil.DBConnection(ref objConn);

				string[] strUserId = new string[arrGuestNo.Count];
				for (int iCount = 0; iCount < strUserId.Length; iCount++)
				{
					strUserId[iCount] = arrGuestNo[iCount].ToString();
				}
				string guestNos = "'" + string.Join("','", strUserId) + "'";

				SqlHelper.ExecuteNonQuery(objConn, CommandType.Text, AdminQryLib.MemDelete(guestNos));

			}
			catch(Exception ex)
			{ NBCmnUtil.ViewAlertMsg(this.Page, ex.Message); }
			finally
			{ DBUtil.DBConnDispose(ref objConn); }
		}

		/// <summary>
		/// Collects guest numbers of checked rows. Only rows of the grid's current page are in
		/// Items, so checks on other pages are not included.
		/// </summary>
		private System.Collections.ArrayList GetSelectItems()
		{
			System.Collections.ArrayList objArr = new System.Collections.ArrayList();

			CheckBox objChk;

			foreach (DataGridItem objItem in dGroupList.Items)
			{
				// Expects the first cell's first control to be the row checkbox and the second
				// cell's text to be the guest number; a change to the grid columns must keep this
				// layout.
				objChk = (CheckBox)objItem.Cells[0].Controls[0];
				if (objChk.Checked == true)
				{
					objArr.Add(objItem.Cells[1].Text.Trim());
				}
			}
			
			return objArr;
		}

		/// <summary>
		/// Sends one mailing template to each member with an email address. It loads the template
		/// by code, then reads the members for the given guest numbers, or an empty list when
		/// allSend is true. It fills placeholders per member and sends each message separately. The
		/// final alert reports only successful sends; failed sends are skipped without a message.
		/// </summary>
		private void DoMaillingSend(string sMailCode, System.Collections.ArrayList arrGuestNo, bool allSend)
		{
			SqlConnection objConn = null;
			try
			{
				DBUtil.DBConnection(ref objConn);

				// 메일의 발신자 이름과 메일 내용을 얻는다.
				SqlDataReader objMailTitle = SqlHelper.ExecuteReader(objConn, CommandType.Text, AdminQryLib.MaillingData(sMailCode));

				// An unknown mail code reads no row, so nothing is sent and no alert is shown.
				if(objMailTitle.Read())
				{
					string sMailSubject = objMailTitle["mail_subject"].ToString();
					string sSubject = "";
					string sMailSender = objMailTitle["mail_sender"].ToString();
					string sMailBcc = objMailTitle["mail_bcc"].ToString();
					string sMailBody = objMailTitle["mail_body"].ToString();
					string sBody = "";
					string sMailBodyType = objMailTitle["mail_body_type"].ToString();

					// One message object is reused for every recipient; From, Bcc and body format
					// stay fixed, while To, Subject and Body are replaced on each loop.
					System.Web.Mail.MailMessage objMessage = new System.Web.Mail.MailMessage();
					objMessage.From = sMailSender;
					objMessage.Bcc = sMailBcc;

					// 메일 내용 Type 에 따른 설정 - 텍스트인지 HTML 인지
					if (sMailBodyType.CompareTo("0") == 0)
					{
						objMessage.BodyFormat = System.Web.Mail.MailFormat.Text;
					}
					else
					{
						objMessage.BodyFormat = System.Web.Mail.MailFormat.Html;
					}					

					// 얻어낸 회원들을 설정한다.
					string sGuestNo = "";
					// For the send-all path arrGuestNo is null and never touched; sGuestNo stays
					// empty and is passed to the member query as is.
					if (allSend == false)
					{
						string[] strUserId = new string[arrGuestNo.Count];
						for (int iCount = 0; iCount < strUserId.Length; iCount++)
						{
							strUserId[iCount] = arrGuestNo[iCount].ToString();
						}
						sGuestNo = "'" + string.Join("','", strUserId) + "'";
					}					

					// All template fields were copied into locals above, so closing the connection
					// here, which ends the first reader, loses nothing still needed.
					objConn.Close();
					SqlDataReader objMemData = SqlHelper.ExecuteReader(objConn, CommandType.Text, AdminQryLib.MemDataForMailling(sGuestNo, chk_inc_mailling.Checked));

					int iSendCount = 0;
					// Members with a blank mem_email are skipped and do not count as sends.
					while(objMemData.Read())
					{
						// 이메일이 없는 회원은 메일 발송 대상자에서 제외시킴.
						if (!NBUtil.StrEmptyChk(objMemData["mem_email"].ToString())) 
						{
							// Each placeholder such as <#mem_name#> is replaced in both subject
							// and body from the current member row; a subject "Hi <#mem_name#>"
							// for a member named Kim becomes "Hi Kim".
							sSubject = sMailSubject.Replace("<#guest_no#>", objMemData["guest_no"].ToString());
							sSubject = sSubject.Replace("<#mem_id#>", objMemData["mem_id"].ToString());
							sSubject = sSubject.Replace("<#mem_pwd#>", objMemData["mem_pwd"].ToString());
							sSubject = sSubject.Replace("<#mem_name#>", objMemData["mem_name"].ToString());
							sSubject = sSubject.Replace("<#mem_email#>", objMemData["mem_email"].ToString());
							sSubject = sSubject.Replace("<#nick_name#>", objMemData["nick_name"].ToString());

							sBody = sMailBody.Replace("<#guest_no#>", objMemData["guest_no"].ToString());
							sBody = sBody.Replace("<#mem_id#>", objMemData["mem_id"].ToString());
							sBody = sBody.Replace("<#mem_pwd#>", objMemData["mem_pwd"].ToString());
							sBody = sBody.Replace("<#mem_name#>", objMemData["mem_name"].ToString());
							sBody = sBody.Replace("<#mem_email#>", objMemData["mem_email"].ToString());
							sBody = sBody.Replace("<#nick_name#>", objMemData["nick_name"].ToString());

							// 얻어낸 메일정보 설정
							objMessage.To = objMemData["mem_email"].ToString();
							objMessage.Subject = sSubject;
							objMessage.Body = sBody;

							// These CDO configuration fields tell the mail component to send
							// through the SMTP server named on the next line, using
							// NBUtil.GetSmtpServer().
							objMessage.Fields["http://schemas.microsoft.com/cdo/configuration/sendusing"] = "2";
							objMessage.Fields["http://schemas.microsoft.com/cdo/configuration/smtpserver"] = NBUtil.GetSmtpServer();
							// A failure for one recipient is swallowed, so the loop continues and
							// iSendCount counts only messages that were sent.
							try
							{
								System.Web.Mail.SmtpMail.Send(objMessage);
								iSendCount ++;
							}
							catch
							{
							}
						}
					}

					NBCmnUtil.ViewAlertMsg (this.Page, "총 " + iSendCount.ToString() + "통의 메일이 발송 되었습니다.");
				}
			}
			catch(Exception ex)
			{ NBCmnUtil.ViewAlertMsg(this.Page, ex.Message); }
			finally
			{ DBUtil.DBConnDispose(ref objConn); }
		}

		/// <summary>
		/// Starts a new search: it resets to the first page and stores the WHERE text and page size
		/// in ViewState. Paging and the search-based mail and CSV actions read those values back.
		/// The action handlers call it with null arguments to refresh the grid after they change
		/// data.
		/// </summary>
		private void imgbtn_search_on_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			dGroupList.CurrentPageIndex = 0;

			ViewState ["sWhereStr"] = GetWhereStr();
			
			// A blank, zero or non-numeric row count is stored as "0", which turns paging off in
			// MemDataBind; this check also keeps int.Parse there from failing.
			if (NBUtil.StrEmptyChk(txt_page_cnt.Text) || txt_page_cnt.Text.Trim().Equals("0") || !NBUtil.ChkNumType(txt_page_cnt.Text,0))
			{
				ViewState ["PagerCnt"] = "0";
			}
			else
			{
				ViewState ["PagerCnt"] = txt_page_cnt.Text;
			}
			MemDataBind(ViewState ["sWhereStr"].ToString(), ViewState ["PagerCnt"].ToString());

			// The raw textbox value is saved, even when it was turned into "0" above, and
			// Page_Load restores it on later requests.
			NBCmnUtil.SaveCookiValue("NB_MemMng_SearchPageRowCnt", txt_page_cnt.Text, 1800);
		}

		/// <summary>
		/// Enables the checked members, or alerts when none are checked, then searches again so the
		/// grid reflects the change.
		/// </summary>
		private void imgbtn_enable_true_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			try
			{
				System.Collections.ArrayList objArr = GetSelectItems();
				if (objArr.Count >0)
				{
					DoMemStateChg(objArr, true);
				}
				else
				{
					NBCmnUtil.ViewAlertMsg(this.Page, "변경할 회원을 선택해 주세요.");
				}
				// The refresh rebuilds the filter from the current textboxes and goes back to page
				// one, so the user leaves the page they acted on.
				imgbtn_search_on_Click(null, null);
			}
			catch(Exception ex)
			{ throw ex; }
		}

		/// <summary>
		/// Disables the checked members and refreshes, the same way as the enable handler but
		/// passing false.
		/// </summary>
		private void imgbtn_enable_false_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			System.Collections.ArrayList objArr = GetSelectItems();
			if (objArr.Count >0)
			{
				DoMemStateChg(objArr, false);
			}
			else
			{
				NBCmnUtil.ViewAlertMsg(this.Page, "변경할 회원을 선택해 주세요.");
			}
			imgbtn_search_on_Click(null, null);
		}

		/// <summary>
		/// Deletes the checked members and refreshes the grid; the alert text for an empty
		/// selection matches the state-change handlers.
		/// </summary>
		private void imgbtn_del_mem_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			System.Collections.ArrayList objArr = GetSelectItems();
			if (objArr.Count >0)
			{
				DoMemDelete(objArr);
			}
			else
			{
				NBCmnUtil.ViewAlertMsg(this.Page, "변경할 회원을 선택해 주세요.");
			}
			imgbtn_search_on_Click(null, null);
		}

		/// <summary>
		/// Mailing needs the MaillingSend role on top of search access, and the dropdown must be
		/// enabled, visible and have a selection, which MemDataBind sets only after a search found
		/// rows.
		/// </summary>
		private void imgbtn_mail_send_sel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if (NBAdminUtil.ChkAdminAuth("", NBLib.MngAuthRole.MaillingSend) == true)
			{
				if ((ddl_mailling_list.Enabled == true) && (ddl_mailling_list.Visible == true) && (ddl_mailling_list.SelectedIndex > -1))
				{
					System.Collections.ArrayList objArr = GetSelectItems();
					if (objArr.Count >0)
					{
						DoMaillingSend(ddl_mailling_list.SelectedValue, objArr, false);
					}
					else
					{
						NBCmnUtil.ViewAlertMsg(this.Page, "메일을 발송할 회원을 선택해 주세요.");
					}
				}
			}
			else
				NBCmnUtil.ViewAlertMsg (this.Page, "권한이 없습니다.");
		}

		/// <summary>
		/// Sends the selected template to all members, letting the member query choose recipients
		/// from an empty guest list; there is no selection check.
		/// </summary>
		private void imgbtn_mail_send_all_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if (NBAdminUtil.ChkAdminAuth("", NBLib.MngAuthRole.MaillingSend) == true)
			{
				if ((ddl_mailling_list.Enabled == true) && (ddl_mailling_list.Visible == true) && (ddl_mailling_list.SelectedIndex > -1))
					DoMaillingSend(ddl_mailling_list.SelectedValue, null, true);
			}
			else
				NBCmnUtil.ViewAlertMsg (this.Page, "권한이 없습니다.");
		}

		/// <summary>
		/// Rebinds with the filter and page size saved by the last search, so a page change keeps
		/// the original criteria even if the filter boxes were edited since.
		/// </summary>
		private void dGroupList_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			dGroupList.CurrentPageIndex = e.NewPageIndex;
			MemDataBind(ViewState ["sWhereStr"].ToString(), ViewState ["PagerCnt"].ToString());
		}

		/// <summary>
		/// Sends to every member matched by the saved search, not only the current grid page; an
		/// empty result sends nothing and shows no alert.
		/// </summary>
		private void imgbtn_mail_send_search_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if (NBAdminUtil.ChkAdminAuth("", NBLib.MngAuthRole.MaillingSend) == true)
			{
				if ((ddl_mailling_list.Enabled == true) && (ddl_mailling_list.Visible == true) && (ddl_mailling_list.SelectedIndex > -1))
				{
					// 메일 발송 회원 추출
					System.Collections.ArrayList objArr = GetSearchMemList_ForMail();

					if (objArr != null && objArr.Count > 0)
					{
						DoMaillingSend(ddl_mailling_list.SelectedValue, objArr, false); // 메일 발송
					}
				}
			}
			else
				NBCmnUtil.ViewAlertMsg (this.Page, "권한이 없습니다.");
		}

		/// <summary>
		/// Runs the saved search again and returns all matched guest numbers as strings; a null
		/// table gives an empty list. The CSV export also uses it.
		/// </summary>
		private System.Collections.ArrayList GetSearchMemList_ForMail()
		{
			// 메일 발송 회원 추출
			System.Collections.ArrayList objArr = new System.Collections.ArrayList();
			DataTable objTable = DBUtil.RunDBToDataTable(CommandType.Text, AdminQryLib.MemSearch(ViewState ["sWhereStr"].ToString()));
			if (objTable != null)
			{
				foreach(DataRow objRow in objTable.Rows)
				{
					objArr.Add(objRow["guest_no"].ToString());
				}
			}
			return objArr;
		}

		/// <summary>
		/// Passes the checked guest numbers to a popup window through a hidden field instead of the
		/// query string.
		/// </summary>
		private void imgbtn_chg_lvl_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			string sCheckedCtrls = "";
			System.Collections.ArrayList objArr = GetSelectItems(); 
			foreach(object obj in objArr.ToArray()) 
			{ 
				// The numbers are joined with a trailing separator, so 12 and 15 give "12|15|"; an
				// empty selection leaves the string empty, which the check below uses.
				sCheckedCtrls += obj + "|";
			}
			hid_chk_ctrl_names.Value = sCheckedCtrls;
			
			if (NBUtil.StrEmptyChk(sCheckedCtrls))
			{
				NBCmnUtil.ViewAlertMsg (this.Page, "회원을 선택해 주세요.");
			}
			else
			{
				// The popup URL gets the hidden field's ClientID in the cn parameter, so the page
				// it opens can find the field by that id.
				this.Page.RegisterStartupScript("ChgMemLvl", "<script language='javascript'>WinOpenSimple ('../MngPages/MemberPage/ChangeMemberLevel.aspx?cn=" + hid_chk_ctrl_names.ClientID + "', 'ChangeMemberLevel', 'width=500, height=400');</script>");
			}
		}

		/// <summary>
		/// Exports members as CSV by mode: "1" is the checked rows on this page, "2" is every row
		/// of the saved search, and "3" is all members. Mode 2 stays silent when nothing matches,
		/// while mode 1 alerts.
		/// </summary>
		private void imgbtn_csv_save_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if ((ddl_csv_file.Enabled == true) && (ddl_csv_file.Visible == true) && (ddl_csv_file.SelectedIndex > -1))
			{
				bool bOpenInfo = chk_public_info.Checked;
				// The chk_public_info setting is read before the switch and passed to every mode,
				// so it decides which columns are blanked.
				switch (ddl_csv_file.SelectedValue)
				{
					case "1" :	// 선택 회원 CSV 파일 생성
						{
							System.Collections.ArrayList objArr = GetSelectItems();
							if (objArr != null && objArr.Count > 0)
							{
								GetCsvFiles(objArr, false, bOpenInfo);
							}
							else
							{
								NBCmnUtil.ViewAlertMsg (this.Page, "CSV파일로 생성할 회원을 선택해 주세요.");
							}
						}
						break;
					case "2" :	// 검색 회원 CSV 파일 생성
						{
							System.Collections.ArrayList objArr = GetSearchMemList_ForMail();
							if (objArr != null && objArr.Count > 0)
							{
								GetCsvFiles(objArr, false, bOpenInfo);
							}
						}
						break;
					case "3" :	// 전체회원 CSV 파일 생성
						{
							GetCsvFiles(null, true, bOpenInfo);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Builds the whole CSV in memory and sends it as a download. It writes a 30-column header
		/// and then one line per member. When bOpenInfo is true, fields whose *_open flag is false
		/// become empty columns, so the column count stays fixed. Paired fields such as messenger
		/// type and id, birthday and calendar type, and zip code and address are blanked together.
		/// </summary>
		private void GetCsvFiles(System.Collections.ArrayList arrGuestNo, bool allMake, bool bOpenInfo) 
		{
			SqlConnection objConn = null;
			try
			{
				System.IO.StringWriter objCsvDataString = new System.IO.StringWriter();

				// The header order must match the order of the values written per row below;
				// adding a column means changing both places.
				objCsvDataString.Write ("회원번호,");
				objCsvDataString.Write ("회원 등급,");
				objCsvDataString.Write ("아이디,");
				objCsvDataString.Write ("비밀번호,");
				objCsvDataString.Write ("이름,");
				objCsvDataString.Write ("이메일,");
				objCsvDataString.Write ("닉네임(별명),");
				objCsvDataString.Write ("메신져 타입,");
				objCsvDataString.Write ("메신져 ID,");
				objCsvDataString.Write ("홈페이지,");
				objCsvDataString.Write ("주민등록번호,");
				objCsvDataString.Write ("생년월일,");
				objCsvDataString.Write ("생일 음/양력,");
				objCsvDataString.Write ("성별,");
				objCsvDataString.Write ("핸드폰,");
				objCsvDataString.Write ("집전화번호,");
				objCsvDataString.Write ("회사전화번호,");
				objCsvDataString.Write ("집 우편번호,");
				objCsvDataString.Write ("집주소,");
				objCsvDataString.Write ("회사 우편번호,");
				objCsvDataString.Write ("회사 주소,");
				objCsvDataString.Write ("비밀번호 질문,");
				objCsvDataString.Write ("비밀번호 힌트,");
				objCsvDataString.Write ("가입 시각,");
				objCsvDataString.Write ("마지막 방문 시각,");
				objCsvDataString.Write ("포인트,");
				objCsvDataString.Write ("회원 승인 여부,");
				objCsvDataString.Write ("메일링 승인 여부,");
				objCsvDataString.Write ("회원 이미지,");
				objCsvDataString.WriteLine ("사인 이미지");

				DBUtil.DBConnection(ref objConn);

				string sGuestNo = "";
				// 얻어낸 회원들을 설정한다.
				if (allMake == false)
				{
					string[] strUserId = new string[arrGuestNo.Count];
					for (int iCount = 0; iCount < strUserId.Length; iCount++)
					{
						strUserId[iCount] = arrGuestNo[iCount].ToString();
					}
					sGuestNo = "'" + string.Join("','", strUserId) + "'";
				}

				SqlDataReader objMemData = SqlHelper.ExecuteReader(objConn, CommandType.Text, AdminQryLib.MemDataForCsv(sGuestNo));

				// Text fields go through CsvField, while numbers, zip codes, dates, citizennum and
				// birthday are written raw.
				while(objMemData.Read())
				{
					objCsvDataString.Write ("" + objMemData["guest_no"].ToString() + ",");
					objCsvDataString.Write ("" + objMemData["level_code"].ToString() + ",");
					objCsvDataString.Write ("" + CsvField(objMemData["mem_id"].ToString()) + ",");
					objCsvDataString.Write ("" + CsvField(objMemData["mem_pwd"].ToString()) + ",");
					
					// Even with bOpenInfo, citizennum is written for every member because no open
					// flag is checked for it.
					if (bOpenInfo == true)
					{
						if (NBUtil.ConvStrToBool(objMemData["mem_name_open"].ToString()) == true)
							objCsvDataString.Write ("" + CsvField(objMemData["mem_name"].ToString()) + ",");
						else
							objCsvDataString.Write (",");

						if (NBUtil.ConvStrToBool(objMemData["mem_email_open"].ToString()) == true)
							objCsvDataString.Write ("" + CsvField(objMemData["mem_email"].ToString()) + ",");
						else
							objCsvDataString.Write (",");

						if (NBUtil.ConvStrToBool(objMemData["nick_name_open"].ToString()) == true)
							objCsvDataString.Write ("" + CsvField(objMemData["nick_name"].ToString()) + ",");
						else
							objCsvDataString.Write (",");

						if (NBUtil.ConvStrToBool(objMemData["messenger_id_open"].ToString()) == true)
						{
							objCsvDataString.Write ("" + ConvIMType(objMemData["messenger_type"].ToString()) + ",");
							objCsvDataString.Write ("" + CsvField(objMemData["messenger_id"].ToString()) + ",");
						}
						else
						{
							objCsvDataString.Write (",");
							objCsvDataString.Write (",");
						}

						if (NBUtil.ConvStrToBool(objMemData["homepage_open"].ToString()) == true)
							objCsvDataString.Write ("" + CsvField(objMemData["homepage"].ToString()) + ",");
						else
							objCsvDataString.Write (",");

						objCsvDataString.Write ("" + objMemData["citizennum"].ToString() + ",");

						if (NBUtil.ConvStrToBool(objMemData["birthday_open"].ToString()) == true)
						{
							objCsvDataString.Write ("" + objMemData["birthday"].ToString() + ",");
							objCsvDataString.Write ("" + ConvLunarType(objMemData["lunar_use"].ToString()) + ",");
						}
						else
						{
							objCsvDataString.Write (",");
							objCsvDataString.Write (",");
						}

						if (NBUtil.ConvStrToBool(objMemData["sex_open"].ToString()) == true)
							objCsvDataString.Write ("" + ConvSexType(objMemData["sex"].ToString()) + ",");
						else
							objCsvDataString.Write (",");

						if (NBUtil.ConvStrToBool(objMemData["mobilephone_open"].ToString()) == true)
							objCsvDataString.Write ("" + CsvField(objMemData["mobilephone"].ToString()) + ",");
						else
							objCsvDataString.Write (",");

						if (NBUtil.ConvStrToBool(objMemData["homephone_open"].ToString()) == true)
							objCsvDataString.Write ("" + CsvField(objMemData["homephone"].ToString()) + ",");
						else
							objCsvDataString.Write (",");

						if (NBUtil.ConvStrToBool(objMemData["workphone_open"].ToString()) == true)
							objCsvDataString.Write ("" + CsvField(objMemData["workphone"].ToString()) + ",");
						else
							objCsvDataString.Write (",");

						if (NBUtil.ConvStrToBool(objMemData["homeaddr_open"].ToString()) == true)
						{
							objCsvDataString.Write ("" + objMemData["homezip"].ToString() + ",");
							objCsvDataString.Write ("" + CsvField(objMemData["homeaddr"].ToString()) + ",");
						}
						else
						{
							objCsvDataString.Write (",");
							objCsvDataString.Write (",");
						}

						if (NBUtil.ConvStrToBool(objMemData["workaddr_open"].ToString()) == true)
						{
							objCsvDataString.Write ("" + objMemData["workzip"].ToString() + ",");
							objCsvDataString.Write ("" + CsvField(objMemData["workaddr"].ToString()) + ",");
						}
						else
						{
							objCsvDataString.Write (",");
							objCsvDataString.Write (",");
						}
					}
					else
					{
						// Without bOpenInfo every personal field is written whatever the member's
						// open flags say.
						objCsvDataString.Write ("" + CsvField(objMemData["mem_name"].ToString()) + ",");
						objCsvDataString.Write ("" + CsvField(objMemData["mem_email"].ToString()) + ",");
						objCsvDataString.Write ("" + CsvField(objMemData["nick_name"].ToString()) + ",");
						objCsvDataString.Write ("" + ConvIMType(objMemData["messenger_type"].ToString()) + ",");
						objCsvDataString.Write ("" + CsvField(objMemData["messenger_id"].ToString()) + ",");
						objCsvDataString.Write ("" + CsvField(objMemData["homepage"].ToString()) + ",");
						objCsvDataString.Write ("" + objMemData["citizennum"].ToString() + ",");
						objCsvDataString.Write ("" + objMemData["birthday"].ToString() + ",");
						objCsvDataString.Write ("" + ConvLunarType(objMemData["lunar_use"].ToString()) + ",");
						objCsvDataString.Write ("" + ConvSexType(objMemData["sex"].ToString()) + ",");
						objCsvDataString.Write ("" + CsvField(objMemData["mobilephone"].ToString()) + ",");
						objCsvDataString.Write ("" + CsvField(objMemData["homephone"].ToString()) + ",");
						objCsvDataString.Write ("" + CsvField(objMemData["workphone"].ToString()) + ",");
						objCsvDataString.Write ("" + objMemData["homezip"].ToString() + ",");
						objCsvDataString.Write ("" + CsvField(objMemData["homeaddr"].ToString()) + ",");
						objCsvDataString.Write ("" + objMemData["workzip"].ToString() + ",");
						objCsvDataString.Write ("" + CsvField(objMemData["workaddr"].ToString()) + ",");
					}

					// These trailing columns are shared by both branches and are written in every
					// mode.
					objCsvDataString.Write ("" + CsvField(objMemData["passfind_q"].ToString()) + ",");
					objCsvDataString.Write ("" + CsvField(objMemData["passfind_a"].ToString()) + ",");
					objCsvDataString.Write ("" + objMemData["join_time"].ToString() + ",");
					objCsvDataString.Write ("" + objMemData["lastvisit_time"].ToString() + ",");
					objCsvDataString.Write ("" + objMemData["point_num"].ToString() + ",");
					objCsvDataString.Write ("" + ConvUserEnable(objMemData["user_enable"].ToString()) + ",");
					objCsvDataString.Write ("" + ConvMaillingType(objMemData["mailling_chk"].ToString()) + ",");
					objCsvDataString.Write ("" + CsvField(objMemData["mempic_name"].ToString()) + ",");
					objCsvDataString.WriteLine ("" + CsvField(objMemData["memsign_name"].ToString()));
				}
	
				// Clear removes any markup already buffered, so the response carries only the CSV.
				// The finally block still runs when End aborts the thread, so the connection is
				// released.
				Response.Clear();
				// Encoding.Default is the server's system code page, so the Korean header and data
				// are encoded with it instead of UTF-8.
				Response.ContentEncoding = Encoding.Default;
				Response.ContentType = "multipart/form-data";
				Response.AddHeader("Content-Disposition", "attachment;filename=pelmelor_member_" + System.DateTime.Now.ToString("yyyyMMdd") + ".csv");
				Response.Write (objCsvDataString.ToString());
				Response.Flush();
				Response.Close();
				Response.End();
			}
			catch(System.Threading.ThreadAbortException) { throw; }	// Response.End()의 중단은 오류로 잡지 않는다 (Mono에서 잡으면 다음 요청이 실패한다).
			catch(Exception ex)
			{ NBCmnUtil.ViewAlertMsg(this.Page, ex.Message); }
			finally
			{ DBUtil.DBConnDispose(ref objConn); }
		}

		/// <summary>
		/// Quotes a field only when it holds a comma, quote or line break, doubling inner quotes:
		/// a,"b" becomes "a,""b""" while plain text returns unchanged.
		/// </summary>
		private string CsvField(string sValue)
		{
			// IndexOfAny returns -1 when none of the characters is present, so such values skip
			// quoting.
			if (sValue.IndexOfAny(new char[] {',', '"', '\r', '\n'}) < 0)
				return sValue;
			return "\"" + sValue.Replace("\"", "\"\"") + "\"";
		}

		/// <summary>
		/// Maps messenger codes "1" to "5" to names; a null or any other code gives an empty
		/// string, which is an empty CSV column.
		/// </summary>
		private string ConvIMType(string IMType)
		{
			string sRtnVal = string.Empty;
			if (IMType != null)
			{
				switch(IMType)
				{
					case "1" :
						sRtnVal = "MSN";
						break;

					case "2" :
						sRtnVal = "NateON";
						break;

					case "3" :
						sRtnVal = "Yahoo";
						break;

					case "4" :
						sRtnVal = "Daum";
						break;

					case "5" :
						sRtnVal = "BuddyBuddy";
						break;
				}
			}
			return sRtnVal;
		}

		/// <summary>
		/// Maps "0" and "1" to the two sex labels; any other value, or null, gives an empty string.
		/// </summary>
		private string ConvSexType(string SexType)
		{
			string sRtnVal = string.Empty;
			if (SexType != null)
			{
				switch(SexType)
				{
					case "0" :
						sRtnVal = "남성";
						break;

					case "1" :
						sRtnVal = "여성";
						break;
				}
			}
			return sRtnVal;
		}

		/// <summary>
		/// Maps the calendar-type code "0" or "1" to its label; any other value gives an empty
		/// column.
		/// </summary>
		private string ConvLunarType(string LunarType)
		{
			string sRtnVal = string.Empty;
			if (LunarType != null)
			{
				switch(LunarType)
				{
					case "0" :
						sRtnVal = "양력";
						break;

					case "1" :
						sRtnVal = "음력";
						break;
				}
			}
			return sRtnVal;
		}

		/// <summary>
		/// Maps the mailing consent flag "0" or "1" to a refuse or allow label; any other value
		/// gives an empty string.
		/// </summary>
		private string ConvMaillingType(string MaillingType)
		{
			string sRtnVal = string.Empty;
			if (MaillingType != null)
			{
				switch(MaillingType)
				{
					case "0" :
						sRtnVal = "수신거부";
						break;

					case "1" :
						sRtnVal = "수신허용";
						break;
				}
			}
			return sRtnVal;
		}

		/// <summary>
		/// Maps the approval flag "0" or "1" to the unapproved or approved label; any other value,
		/// or null, gives an empty string.
		/// </summary>
		private string ConvUserEnable(string UserEnable)
		{
			string sRtnVal = string.Empty;
			if (UserEnable != null)
			{
				switch(UserEnable)
				{
					case "0" :
						sRtnVal = "미승인";
						break;

					case "1" :
						sRtnVal = "승인";
						break;
				}
			}
			return sRtnVal;
		}
	}
}
