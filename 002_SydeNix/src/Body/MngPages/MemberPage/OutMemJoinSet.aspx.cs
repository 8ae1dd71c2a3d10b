/*
 * Maps the site's fixed member columns and its configured extra member items onto columns of a
 * chosen database table, keeping each mapping as a row of NB_JoinMatchTable keyed by src_field.
 * Every load reads the saved target table from the mem_id row, lists that table's columns through
 * SP_HELP, and rebuilds one checkbox, label and dropdown row per NB_AddMemberDataCfg item. First
 * loads also fill the table and column lists and restore the saved mappings. Controls follow a
 * prefix_key ID scheme (chk_, ltr_, fld_, seps_, sept_), and every loop recovers the key by
 * dropping the first underscore segment. Choosing a table writes the mem_id row; saving upserts or
 * deletes one row per checkbox in a single SQL batch, and the save button shows only with a table
 * chosen and a SuperAdmin cookie.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BoardLib;

namespace SydeNix.Body.MngPages.MemberPage {
	public class OutMemJoinSet : System.Web.UI.UserControl {
		/// <summary>
		/// One CheckBox, Literal and DropDownList per fixed member column, named chk_, ltr_ and
		/// fld_ plus the same key; the loops below find related controls only through this naming,
		/// so a renamed control silently drops out of loading and saving.
		/// </summary>
		protected CheckBox chk_mem_id;
		protected Literal ltr_mem_id;
		protected CheckBox chk_mem_pwd;
		protected Literal ltr_mem_pwd;
		protected DropDownList fld_mem_pwd;
		protected CheckBox chk_mem_name;
		protected Literal ltr_mem_name;
		protected DropDownList fld_mem_name;
		protected CheckBox chk_mem_email;
		protected Literal ltr_mem_email;
		protected DropDownList fld_mem_email;
		protected CheckBox chk_nick_name;
		protected Literal ltr_nick_name;
		protected DropDownList fld_nick_name;
		protected CheckBox chk_messenger_type;
		protected Literal ltr_messenger_type;
		protected DropDownList fld_messenger_type;
		protected CheckBox chk_messenger_id;
		protected Literal ltr_messenger_id;
		protected DropDownList fld_messenger_id;
		protected CheckBox chk_homepage;
		protected Literal ltr_homepage;
		protected DropDownList fld_homepage;
		protected CheckBox chk_citizennum;
		protected Literal ltr_citizennum;
		protected DropDownList fld_citizennum;
		protected CheckBox chk_birthday;
		protected Literal ltr_birthday;
		protected DropDownList fld_birthday;
		protected CheckBox chk_lunar_use;
		protected Literal ltr_lunar_use;
		protected DropDownList fld_lunar_use;
		protected CheckBox chk_sex;
		protected Literal ltr_sex;
		protected DropDownList fld_sex;
		protected CheckBox chk_mobilephone;
		protected Literal ltr_mobilephone;
		protected DropDownList fld_mobilephone;
		protected CheckBox chk_homephone;
		protected Literal ltr_homephone;
		protected DropDownList fld_homephone;
		protected CheckBox chk_workphone;
		protected Literal ltr_workphone;
		protected DropDownList fld_workphone;
		protected CheckBox chk_homezip;
		protected Literal ltr_homezip;
		protected DropDownList fld_homezip;
		protected CheckBox chk_homeaddr;
		protected Literal ltr_homeaddr;
		protected DropDownList fld_homeaddr;
		protected CheckBox chk_workzip;
		protected Literal ltr_workzip;
		protected DropDownList fld_workzip;
		protected CheckBox chk_workaddr;
		protected Literal ltr_workaddr;
		protected DropDownList fld_workaddr;
		protected CheckBox chk_passfind_a;
		protected Literal ltr_passfind_a;
		protected DropDownList fld_passfind_a;
		protected CheckBox chk_lastvisit_time;
		protected Literal ltr_lastvisit_time;
		protected DropDownList fld_lastvisit_time;
		protected CheckBox chk_point_num;
		protected Literal ltr_point_num;
		protected DropDownList fld_point_num;
		protected CheckBox chk_user_enable;
		protected Literal ltr_user_enable;
		protected DropDownList fld_user_enable;
		protected CheckBox chk_mailling_chk;
		protected Literal ltr_mailling_chk;
		protected DropDownList fld_mailling_chk;
		protected CheckBox chk_mempic_name;
		protected Literal ltr_mempic_name;
		protected DropDownList fld_mempic_name;
		protected CheckBox chk_memsign_name;
		protected Literal ltr_memsign_name;
		protected DropDownList fld_memsign_name;
		protected CheckBox chk_mem_name_open;
		protected Literal ltr_mem_name_open;
		protected DropDownList fld_mem_name_open;
		protected CheckBox chk_mem_email_open;
		protected Literal ltr_mem_email_open;
		protected DropDownList fld_mem_email_open;
		protected CheckBox chk_nick_name_open;
		protected Literal ltr_nick_name_open;
		protected DropDownList fld_nick_name_open;
		protected CheckBox chk_messenger_id_open;
		protected Literal ltr_messenger_id_open;
		protected DropDownList fld_messenger_id_open;
		protected CheckBox chk_homepage_open;
		protected Literal ltr_homepage_open;
		protected DropDownList fld_homepage_open;
		protected CheckBox chk_birthday_open;
		protected Literal ltr_birthday_open;
		protected DropDownList fld_birthday_open;
		protected CheckBox chk_sex_open;
		protected Literal ltr_sex_open;
		protected DropDownList fld_sex_open;
		protected CheckBox chk_mobilephone_open;
		protected Literal ltr_mobilephone_open;
		protected DropDownList fld_mobilephone_open;
		protected CheckBox chk_homephone_open;
		protected Literal ltr_homephone_open;
		protected DropDownList fld_homephone_open;
		protected CheckBox chk_workphone_open;
		protected Literal ltr_workphone_open;
		protected DropDownList fld_workphone_open;
		protected CheckBox chk_homeaddr_open;
		protected Literal ltr_homeaddr_open;
		protected DropDownList fld_homeaddr_open;
		protected CheckBox chk_workaddr_open;
		protected Literal ltr_workaddr_open;
		protected DropDownList fld_workaddr_open;
		protected ImageButton imgbtn_save;
		protected HtmlTable tbl_additem_match;
		protected HtmlInputHidden hid_add_item;
		/// <summary>
		/// Separator boxes exist only for phones, zips, addresses, citizennum and birthday; the
		/// save code stores empty separators for every other column.
		/// </summary>
		protected TextBox seps_mobilephone;
		protected TextBox seps_homephone;
		protected TextBox seps_workphone;
		protected TextBox seps_homezip;
		protected TextBox seps_homeaddr;
		protected TextBox seps_workzip;
		protected TextBox seps_workaddr;
		protected TextBox seps_citizennum;
		protected TextBox seps_birthday;
		protected TextBox sept_birthday;
		protected TextBox sept_mobilephone;
		protected TextBox sept_homephone;
		protected TextBox sept_workphone;
		protected TextBox sept_homezip;
		protected TextBox sept_homeaddr;
		protected TextBox sept_workzip;
		protected TextBox sept_workaddr;
		/// <summary>
		/// The mapping key; imgbtn_save_Click refuses to save while this dropdown is on its blank
		/// item.
		/// </summary>
		protected DropDownList fld_mem_id;
		protected DropDownList ddl_tar_table;
		protected ImageButton imgbtn_tar_table;
		protected TextBox sept_citizennum;

		/// <summary>
		/// Parent.Page cast to BoardMng, used to reach the lbl_page_name label and the
		/// pnl_auth_deny panel.
		/// </summary>
		private SydeNix.Body.BoardMng.BoardMng objParentPage;

		/// <summary>
		/// Column rows from SP_HELP for the saved target table; stays null when no table is saved,
		/// leaving each field dropdown with only its blank item.
		/// </summary>
		DataTable dtTarFields = null;
		/// <summary>
		/// Saved target table name, read from the mem_id row on every request.
		/// </summary>
		string sTarTable = string.Empty;

		#region 1) 화면 이벤트 정의 모듈 Page_Load()
		/// <summary>
		/// The order matters: sTarTable must be read before the table list and column lookup use
		/// it, and dtTarFields must exist before any dropdown is bound. AddItemMatch runs on every
		/// request, postbacks included, so the dynamic add-item controls exist to take posted
		/// values and can be found by the save handler. CurrDataBind relies on hid_add_item, which
		/// AddItemMatch fills.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e) {
			objParentPage = (SydeNix.Body.BoardMng.BoardMng)Parent.Page;
			NBAdminUtil.view_pagetitle((Label)objParentPage.FindControl("lbl_page_name"), "외부 회원 테이블 연동", false);

			sTarTable = GetTarTableName();
			if (!IsPostBack) GetTarTableList();
			GetTarTableFields();
			if (!IsPostBack) SetTarField();
			AddItemMatch();
			if (!IsPostBack) CurrDataBind();
			SetEnableSet();

			// Runs after SetEnableSet because that method sets imgbtn_save.Visible from the table
			// choice; checking last keeps the button hidden for anyone whose cookie does not match
			// NBLib.SuperAdmin.
			string sAuthID = NBCmnUtil.GetCookieValue("SYDENIX_MBNO");
			if (!sAuthID.Equals(NBLib.SuperAdmin)) {
				//관리자가 아님 
				Panel pnl = (Panel)objParentPage.FindControl("pnl_auth_deny");
				pnl.Visible = true;
				imgbtn_save.Visible = false;
			}
		}

		/// <summary>
		/// Enables checkboxes, separator boxes and field dropdowns only when a non-empty table is
		/// selected; with the blank first item everything is disabled and the save button hidden.
		/// Only direct children are visited, so add-item controls nested in tbl_additem_match are
		/// untouched, and IDs with other prefixes such as ltr_, ddl_ or hid_ fall through the
		/// switch.
		/// </summary>
		private void SetEnableSet() {
			bool bChecked = false;
			if (ddl_tar_table.SelectedItem != null && !NBUtil.StrEmptyChk(ddl_tar_table.SelectedValue)) {
				bChecked = true;
			}

			string[] ctrl_info;
			foreach (Control ctrl in this.Controls) {
				if (ctrl.ID != null && !ctrl.ID.Equals("chk_mem_id")) { //PK 항목은 무조건 연동을 하도록 고정한다.
					ctrl_info = ctrl.ID.Split('_');
					string key_name = String.Join("_", ctrl_info, 1, ctrl_info.Length - 1);

					switch (ctrl_info[0].ToUpper()) {
						case "CHK":
							CheckBox chk = (CheckBox)ctrl;
							chk.Enabled = bChecked;
							break;
						case "SEPS":
							TextBox sepS = (TextBox)ctrl;
							sepS.Enabled = bChecked;
							break;
						case "SEPT":
							TextBox sepT = (TextBox)ctrl;
							sepT.Enabled = bChecked;
							break;
						case "FLD":
							DropDownList ddl = (DropDownList)ctrl;
							ddl.Enabled = bChecked;
							break;
					}
				}
			}

			imgbtn_save.Visible = bChecked;
		}

		private void GetTarTableList() {
			// User tables come from SYSOBJECTS sorted by name; the leading blank item lets no
			// table be chosen, which SetEnableSet treats as the disabled state.
			DataTable dtTarTable = DBUtil.RunDBToDataTable(System.Data.CommandType.Text, @"SELECT [name] FROM SYSOBJECTS WHERE OBJECTPROPERTY ([id], 'IsUserTable') = 1 ORDER BY [name] ASC");
			ddl_tar_table.Items.Clear();
			ddl_tar_table.Items.Add(new ListItem(string.Empty, string.Empty));
			foreach (DataRow dr in dtTarTable.Rows) {
				ddl_tar_table.Items.Add(new ListItem(dr["name"].ToString(), dr["name"].ToString()));
			}
			NBUtil.lstctrl_chk(ddl_tar_table, sTarTable);
		}

		/// <summary>
		/// The mem_id row, written by imgbtn_tar_table_Click, is the only place the chosen target
		/// table is kept.
		/// </summary>
		private string GetTarTableName() {
			string sTarTable = DBUtil.RunDBToScalar(CommandType.Text, @"SELECT tar_table FROM NB_JoinMatchTable WHERE src_field = 'mem_id'");
			return sTarTable;
		}

		/// <summary>
		/// SP_HELP returns several result sets for a table; the second holds one row per column
		/// with a Column_name field, which BindTarField reads.
		/// </summary>
		private void GetTarTableFields() {
			if (!NBUtil.StrEmptyChk(sTarTable)) {
				string sQry = "SP_HELP " + DBUtil.QryConvStr(sTarTable, false);
				DataSet dsTmp = DBUtil.RunDBToDataSet(System.Data.CommandType.Text, sQry);
				if (dsTmp != null && dsTmp.Tables[1] != null) {
					dtTarFields = dsTmp.Tables[1];
				}
			}
		}

		/// <summary>
		/// Binds every direct-child fld_ dropdown, for example fld_homeaddr; add-item dropdowns are
		/// bound as AddItemMatch creates them.
		/// </summary>
		private void SetTarField() {
			string[] ctrl_info;
			foreach (Control ctrl in this.Controls) {
				if (ctrl.ID != null) {
					ctrl_info = ctrl.ID.Split('_');
					string key_name = String.Join("_", ctrl_info, 1, ctrl_info.Length - 1);

					if (ctrl_info[0].ToUpper().Equals("FLD")) {
						DropDownList ddl = (DropDownList)ctrl;
						BindTarField(ddl);
					}
				}
			}
		}

		/// <summary>
		/// The blank first item stands for an unmapped field, since every list is cleared and
		/// rebuilt from it.
		/// </summary>
		private void BindTarField(DropDownList ddlField) {
			if (ddlField != null) {
				ddlField.Items.Clear();
				ddlField.Items.Add(new ListItem("", ""));
				if (dtTarFields != null) {
					foreach (DataRow dr in dtTarFields.Rows) {
						ddlField.Items.Add(new ListItem(dr["Column_name"].ToString(), dr["Column_name"].ToString()));
					}
				}
				ddlField.DataBind();
			}
		}

		/// <summary>
		/// For item code X, read in priority order, it builds chk_X, ltr_X showing the item name
		/// followed by X in parentheses, and fld_X, then places them in one three-cell row of
		/// tbl_additem_match.
		/// </summary>
		private void AddItemMatch() {
			StringWriter qry = new StringWriter();
			qry.WriteLine("SELECT add_item_code, add_item_name FROM NB_AddMemberDataCfg ORDER BY priority");

			DataSet item_tmp = DBUtil.RunDBToDataSet(System.Data.CommandType.Text, qry.ToString());
			if (item_tmp != null) {
				DataTable dtAddItem = item_tmp.Tables[0];

				CheckBox chkAddItemCode = null;
				Literal ltrAddItemText = null;
				DropDownList ddlAddItemField = null;

				HtmlTableRow row = null;
				HtmlTableCell cell = null;

				// Reset on each call so it lists exactly this request's controls; each ID ends
				// with '|', so splitting leaves a trailing empty entry that readers skip.
				hid_add_item.Value = string.Empty; //추가 항목 매핑 체크 박스 컨트롤 명을 담을 변수

				foreach (DataRow dr in dtAddItem.Rows) {
					//매핑 체크 박스
					chkAddItemCode = new CheckBox();
					chkAddItemCode.ID = "chk_" + dr["add_item_code"].ToString();
					hid_add_item.Value += chkAddItemCode.ID + "|";

					//항목 이름
					ltrAddItemText = new Literal();
					ltrAddItemText.ID = "ltr_" + dr["add_item_code"].ToString();
					ltrAddItemText.Text = dr["add_item_name"].ToString() + "(" + dr["add_item_code"].ToString() + ")";
					hid_add_item.Value += ltrAddItemText.ID + "|";

					//대상 필드
					ddlAddItemField = new DropDownList();
					BindTarField(ddlAddItemField);
					ddlAddItemField.ID = "fld_" + dr["add_item_code"].ToString();
					ddlAddItemField.CssClass = "out_mem_lst";
					hid_add_item.Value += ddlAddItemField.ID + "|";

					//각 객체 별 행 생성
					row = new HtmlTableRow();

					//매핑 체크 박스
					cell = new HtmlTableCell();
					cell.Attributes["class"] = "tb_title1";
					cell.Controls.Add(chkAddItemCode);
					row.Cells.Add(cell);

					//항목 이름
					cell = new HtmlTableCell();
					cell.Attributes["class"] = "tb_data3";
					cell.Controls.Add(ltrAddItemText);
					row.Cells.Add(cell);

					cell = new HtmlTableCell();
					cell.Attributes["class"] = "tb_data3";
					cell.Controls.Add(ddlAddItemField);
					row.Cells.Add(cell);

					//테이블에 행 추가
					tbl_additem_match.Rows.Add(row);
				}
			}
		}

		/// <summary>
		/// Restores saved mappings by matching each row's src_field against the key part of control
		/// IDs; for example chk_mem_email_open splits into chk, mem, email, open and yields key
		/// mem_email_open. Rows with add_item '1' are matched through hid_add_item and FindControl,
		/// because those controls sit inside table cells and are not in this.Controls.
		/// </summary>
		private void CurrDataBind() {
			StringWriter qry = new StringWriter();
			qry.WriteLine("SELECT src_field, tar_field, tar_table, src_sep, tar_sep, add_item FROM NB_JoinMatchTable");

			DataSet data_list = DBUtil.RunDBToDataSet(CommandType.Text, qry.ToString());
			if (data_list != null) {
				DataTable dtDatas = data_list.Tables[0];

				if (dtDatas != null) {
					DataRow[] drNormal = dtDatas.Select("add_item <> '1'");
					DataRow[] drAddItem = dtDatas.Select("add_item = '1'");

					string[] ctrl_info;
					string key_name;
					if (drNormal != null) {
						foreach (DataRow dr in drNormal) {
							foreach (Control ctrl in this.Controls) {
								if (ctrl.ID != null) {
									ctrl_info = ctrl.ID.Split('_');
									key_name = String.Join("_", ctrl_info, 1, ctrl_info.Length - 1);

									if (dr["src_field"].ToString().Equals(key_name)) {
										switch (ctrl_info[0].ToUpper()) {
											case "CHK":
												CheckBox ctrlChk = (CheckBox)ctrl;
												ctrlChk.Checked = true;
												break;
											case "SEPS":
												TextBox ctrlsepS = (TextBox)ctrl;
												ctrlsepS.Text = dr["src_sep"].ToString();
												break;
											case "SEPT":
												TextBox ctrlsepT = (TextBox)ctrl;
												ctrlsepT.Text = dr["tar_sep"].ToString();
												break;
											case "TBL":
												TextBox ctrlTbl = (TextBox)ctrl;
												ctrlTbl.Text = dr["tar_table"].ToString();
												break;
											case "FLD":
												DropDownList ctrlFld = (DropDownList)ctrl;
												// The fld_ dropdowns already hold the target columns
												// here, since SetTarField runs earlier on first
												// load, so the saved tar_field can be selected.
												NBUtil.lstctrl_chk(ctrlFld, dr["tar_field"].ToString());
												break;
										}
									}
								}
							}
						}
					}

					if (drAddItem != null) {
						// FindControl searches this control's naming scope, which reaches controls
						// nested in the table cells that the this.Controls loops never visit.
						string[] hidSplitWord = hid_add_item.Value.Split('|');

						foreach (DataRow dr in drAddItem) {
							foreach (string compNm in hidSplitWord) {
								if (!NBUtil.StrEmptyChk(compNm)) {
									Control ctrl = this.FindControl(compNm);
									if (ctrl != null) {
										ctrl_info = ctrl.ID.Split('_');
										key_name = String.Join("_", ctrl_info, 1, ctrl_info.Length - 1);

										if (dr["src_field"].ToString().Equals(key_name)) {
											switch (ctrl_info[0].ToUpper()) {
												case "CHK":
													CheckBox ctrlChk = (CheckBox)ctrl;
													ctrlChk.Checked = true;
													break;
												case "TBL":
													TextBox ctrlTbl = (TextBox)ctrl;
													ctrlTbl.Text = dr["tar_table"].ToString();
													break;
												case "FLD":
													DropDownList ctrlFld = (DropDownList)ctrl;
													NBUtil.lstctrl_chk(ctrlFld, dr["tar_field"].ToString());
													break;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		#endregion

		#region 3) 컨트롤 이벤트 정의 모듈

		#region 3.1) 마우스 이벤트
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load and button handlers are attached
		/// before those events can fire.
		/// </summary>
		protected override void OnInit(EventArgs e) {
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent() {
			this.imgbtn_tar_table.Click += new ImageClickEventHandler(this.imgbtn_tar_table_Click);
			this.imgbtn_save.Click += new ImageClickEventHandler(this.imgbtn_save_Click);
			this.Load += new EventHandler(this.Page_Load);
		}
		#endregion

		#region 3.2) 항목 체크 이벤트
		/// <summary>
		/// Rebuilds every mapping from the current control state into one batch run by a single
		/// RunDBToNone call: a checked box upserts its row (update if the src_field exists, else
		/// insert) and an unchecked box deletes it. Load runs before this click handler, so
		/// hid_add_item and the dynamic controls already exist. Any exception is shown as an alert;
		/// one thrown while building the batch leaves the database untouched, as the batch runs
		/// only at the end.
		/// </summary>
		private void imgbtn_save_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
			try {
				if (NBUtil.StrEmptyChk(fld_mem_id.SelectedValue)) {
					NBCmnUtil.ViewAlertMsg(this.Page, "메핑 키 정보의 필드 명은 반드시 입력 하셔야 합니다.");
					return;
				}

				StringWriter qry = new StringWriter();

				string[] ctrl_info;
				string key_name;
				// Covers the fixed fields, including chk_mem_id, which SetEnableSet never
				// disables; add items are handled by the second loop because they are not direct
				// children.
				foreach (Control ctrl in this.Controls) {
					if (ctrl.ID != null) {
						ctrl_info = ctrl.ID.Split('_');
						key_name = String.Join("_", ctrl_info, 1, ctrl_info.Length - 1);

						if (ctrl_info[0].ToUpper().Equals("CHK")) {
							CheckBox chk = (CheckBox)ctrl;

							if (chk.Checked) {
								DropDownList ddl = (DropDownList)this.FindControl("ddl_" + key_name);
								string tarTable = string.Empty;
								if (ddl_tar_table.SelectedItem != null) {
									tarTable = ddl_tar_table.SelectedValue;
								}
								DropDownList fld = (DropDownList)this.FindControl("fld_" + key_name);
								TextBox sep_s = null;
								// Columns without seps_ or sept_ boxes get empty separator
								// strings.
								if (this.FindControl("seps_" + key_name) != null) {
									sep_s = (TextBox)this.FindControl("seps_" + key_name);
								}
								string sepSrc = string.Empty;
								if (sep_s != null) {
									sepSrc = sep_s.Text;
								}
								TextBox sep_t = null;
								if (this.FindControl("sept_" + key_name) != null) {
									sep_t = (TextBox)this.FindControl("sept_" + key_name);
								}
								string sepTar = string.Empty;
								if (sep_t != null) {
									sepTar = sep_t.Text;
								}

								qry.WriteLine("IF EXISTS(SELECT * FROM NB_JoinMatchTable WHERE src_field = " + DBUtil.QryConvStr(key_name, false) + ")");
								qry.Write("	UPDATE NB_JoinMatchTable SET ");
								// Each value in a SET or VALUES list except the last is passed to
								// QryConvStr with true; the last gets false and is followed by the
								// WHERE clause or the closing parenthesis.
								qry.Write("tar_field = " + DBUtil.QryConvStr(fld.SelectedValue, true));
								// The selected table is written into every fixed row, the mem_id
								// row included.
								qry.Write("tar_table = " + DBUtil.QryConvStr(tarTable, true));
								qry.Write("src_sep = " + DBUtil.QryConvStr(sepSrc, true));
								qry.Write("tar_sep = " + DBUtil.QryConvStr(sepTar, true));
								qry.Write("add_item = '0' ");
								qry.WriteLine("WHERE src_field = " + DBUtil.QryConvStr(key_name, false));
								qry.WriteLine("ELSE");
								qry.Write("	INSERT INTO NB_JoinMatchTable (src_field, tar_field, tar_table, src_sep, tar_sep, add_item) VALUES (");
								qry.Write(DBUtil.QryConvStr(key_name, true));
								qry.Write(DBUtil.QryConvStr(fld.SelectedValue, true));
								qry.Write(DBUtil.QryConvStr(tarTable, true));
								qry.Write(DBUtil.QryConvStr(sepSrc, true));
								qry.Write(DBUtil.QryConvStr(sepTar, true));
								qry.WriteLine(DBUtil.QryConvStr("0", false) + ")");
							} else {
								qry.WriteLine("DELETE NB_JoinMatchTable WHERE src_field = " + DBUtil.QryConvStr(key_name, false));
							}
						}
					}
				}

				// Add-item rows store only tar_field and add_item '1'; tar_table and separators
				// are never written for them. Of the hidden list's entries, only chk_ ones pass
				// the prefix test, so each item is handled once.
				string[] splitWord = hid_add_item.Value.Split('|');

				foreach (string itemChk in splitWord) {
					if (!NBUtil.StrEmptyChk(itemChk)) {
						Control ctrl = this.FindControl(itemChk);

						if (ctrl != null) {
							ctrl_info = ctrl.ID.Split('_');
							key_name = String.Join("_", ctrl_info, 1, ctrl_info.Length - 1);

							if (ctrl_info[0].ToUpper().Equals("CHK")) {
								CheckBox chk = (CheckBox)ctrl;

								if (chk.Checked) {
									DropDownList fld = (DropDownList)this.FindControl("fld_" + key_name);

									qry.WriteLine("IF EXISTS(SELECT * FROM NB_JoinMatchTable WHERE src_field = " + DBUtil.QryConvStr(key_name, false) + ")");
									qry.Write("	UPDATE NB_JoinMatchTable SET ");
									qry.Write("tar_field = " + DBUtil.QryConvStr(fld.SelectedValue, true));
									qry.Write("add_item = '1' ");
									qry.WriteLine("WHERE src_field = " + DBUtil.QryConvStr(key_name, false));
									qry.WriteLine("ELSE");
									qry.Write("	INSERT INTO NB_JoinMatchTable (src_field, tar_field, add_item) VALUES (");
									qry.Write(DBUtil.QryConvStr(key_name, true));
									qry.Write(DBUtil.QryConvStr(fld.SelectedValue, true));
									qry.WriteLine(DBUtil.QryConvStr("1", false) + ")");
								} else {
									qry.WriteLine("DELETE NB_JoinMatchTable WHERE src_field = " + DBUtil.QryConvStr(key_name, false));
								}
							}
						}
					}
				}

				// All upserts and deletes go to the database in one call, after the whole batch
				// has been built.
				DBUtil.RunDBToNone(CommandType.Text, qry.ToString());
				NBCmnUtil.ViewAlertMsg(this.Page, "저장 하였습니다.");
			} catch (Exception SendErr) {
				NBCmnUtil.ViewAlertMsg(this.Page, SendErr.Message);
			}
		}

		/// <summary>
		/// Stores the dropdown's table in the mem_id row, inserting that row with only src_field,
		/// tar_table and add_item '0' when absent, so this insert leaves tar_field unset until a
		/// save. Returns without action unless the SYDENIX_MBNO cookie equals NBLib.SuperAdmin.
		/// </summary>
		private void imgbtn_tar_table_Click(object sender, ImageClickEventArgs e) {
			if (!NBCmnUtil.GetCookieValue("SYDENIX_MBNO").Equals(NBLib.SuperAdmin)) {
				return;
			}
			if (ddl_tar_table.SelectedItem != null) {
				StringWriter qry = new StringWriter();
				qry.WriteLine("IF EXISTS(SELECT * FROM NB_JoinMatchTable WHERE src_field = 'mem_id')");
				qry.Write("	UPDATE NB_JoinMatchTable SET ");
				qry.Write("tar_table = " + DBUtil.QryConvStr(ddl_tar_table.SelectedValue, false));
				qry.WriteLine("WHERE src_field = 'mem_id'");
				qry.WriteLine("ELSE");
				qry.Write("	INSERT INTO NB_JoinMatchTable (src_field, tar_table, add_item) VALUES (");
				qry.Write("'mem_id',");
				qry.Write(DBUtil.QryConvStr(ddl_tar_table.SelectedValue, true));
				qry.WriteLine(DBUtil.QryConvStr("0", false) + ")");

				//한줄 입력 하기
				if (DBUtil.RunDBToNone(CommandType.Text, qry.ToString()) > 0) {
					// dtTarFields was read during Load from the previous table, and the column
					// lists rebind only when IsPostBack is false, so this postback alone leaves
					// the old columns; NBCmnUtil.ViewMsgGoUrl receives the current URL only when
					// the batch reports affected rows.
					NBCmnUtil.ViewMsgGoUrl(this.Page, Request.Url.ToString(), "");
				}
			}
		}
		#endregion		

		#endregion

	}
}
