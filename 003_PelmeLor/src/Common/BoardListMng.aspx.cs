/*
 * Runs an administration page that acts on a chosen set of posts from one board: it approves or
 * unapproves them, deletes them, or copies or moves them to another board of the same group, and
 * can mail each post's author. On every request the board number and the pipe-separated post ids
 * are read from the query string into mBoardNo and mChkList, and the queries on board data are
 * built from them. The first load fills the group list and the board list for the first group, and
 * changing the group rebinds the board list. Each button handler checks for an administrator mail
 * cookie when notification is ticked, then runs its action. Copy and move go through DoTransBoard
 * once per post and copy attached files, and every action sends its mail while the source row
 * still exists.
 */
namespace PelmeLor.Common
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.IO;
	using BoardLib;

	/// <summary>
	/// Page class whose controls are wired to handlers in InitializeComponent; all state between
	/// handlers lives in the two query-string fields and the controls themselves.
	/// </summary>
	public class BoardListMng : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button WNBtnAgreeYes;
		protected System.Web.UI.WebControls.Button WNBtnAgreeNo;
		protected System.Web.UI.WebControls.Button WNBtnDelete;
		protected System.Web.UI.WebControls.CheckBox WNChkAlertUse;
		protected System.Web.UI.WebControls.DropDownList WNDdlGroupList;
		protected System.Web.UI.WebControls.DropDownList WNDdlBoardList;
		protected System.Web.UI.WebControls.Button WNRdoMCStart;
    /// <summary>
    /// When ticked, this box makes each action mail the post authors, and it makes every button
    /// handler require the MBEMAIL cookie first.
    /// </summary>
    protected System.Web.UI.WebControls.CheckBox ChkAlert;
    protected System.Web.UI.WebControls.Button WNRdoMMStart;
	
		/// <summary>
		/// Board number from the "bno" query value. It is kept only when it is made of word
		/// characters, and stays empty otherwise. Table, procedure and upload folder names are
		/// built by appending it.
		/// </summary>
		private string mBoardNo = string.Empty;
		/// <summary>
		/// Comma-separated integer post ids built from the "chkid" query value, for example
		/// "3,7,12". It is placed directly inside the IN (...) lists of the update, select and
		/// delete queries.
		/// </summary>
		private string mChkList = string.Empty;

		/// <summary>
		/// The query string is parsed on every request, postbacks included, because the two fields
		/// are not kept between requests. The dropdowns are bound only on the first load so that a
		/// postback keeps the user's selection.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			this.DoQueryStringLoad();
			if ( !IsPostBack )
			{
				this.InitSetting();			
			}
		}
		
		/// <summary>
		/// Fills mBoardNo and mChkList. A missing or rejected value leaves the field at
		/// string.Empty.
		/// </summary>
		private void DoQueryStringLoad()
		{
			if ( !NBUtil.StrEmptyChk( Request.QueryString["bno"] ) )
			{
				string sBoardNo = Request.QueryString["bno"].Trim();
				// In .NET, \w accepts letters, digits and underscore, so a value such as "free_01"
				// is kept, while "a b" or "x;y" is dropped and mBoardNo stays empty.
				if ( System.Text.RegularExpressions.Regex.IsMatch(sBoardNo, @"^\w+$") )
				{
					mBoardNo = sBoardNo;
				}
			}	
			if ( !NBUtil.StrEmptyChk( Request.QueryString["chkid"] ) )
			{
				string sTempArray = Request.QueryString["chkid"].Trim();				
				// Example: "3| 7|x|12" splits into "3", " 7", "x" and "12". " 7" is trimmed and
				// parsed, "x" fails TryParse and is skipped, and the loop builds ",3,7,12".
				string[] sTemp = sTempArray.Split('|');
				mChkList = string.Empty;
				foreach( string Val in sTemp )
				{
					int nIdxNo;
					// Only values that parse as int are appended, so the list holds nothing but
					// digits, a minus sign and commas.
					if ( !NBUtil.StrEmptyChk(Val) && int.TryParse(Val.Trim(), out nIdxNo) )
					{
						mChkList = mChkList + "," + nIdxNo.ToString();
					}
				}

				// Strips the single leading comma the loop always adds, so ",3,7,12" becomes
				// "3,7,12". If no value parsed, mChkList stays empty.
				if ( mChkList.Length > 0 )
				{
					if ( mChkList.StartsWith(",") )
					{
						mChkList = mChkList.Substring(1,mChkList.Length-1);
					}
				}
			}
		}

		/// <summary>
		/// One connection is shared by both binds. The board list is bound for the first group,
		/// which matches the group list's default selection after DataBind.
		/// </summary>
		private void InitSetting()
		{
			SqlConnection SqlConn = null;
			try
			{
				DBUtil.DBConnection(ref SqlConn);
				DoGroupListBind(SqlConn);
				// DoGroupListBind closes the shared connection in its finally block before it is
				// handed on here.
				if( !NBUtil.StrEmptyChk( WNDdlGroupList.Items[0].Value ) )
				{
					DoBoardListBind(SqlConn, WNDdlGroupList.Items[0].Value.Trim() );
				}
			}
			catch( Exception err )
			{
				throw err;
			}
			finally
			{
				DBUtil.DBConnDispose(ref SqlConn);
			}
		}

		/// <summary>
		/// Binds every group, ordered by code, as text group_name and value group_code. Whether any
		/// group exists decides whether both copy and move start buttons are enabled.
		/// </summary>
		private void DoGroupListBind(SqlConnection dbSqlConn)
		{
			try
			{ 
				string sql = "SELECT group_code, group_name FROM NB_GroupInfo ORDER BY group_code";
                DataSet ds = SqlHelper.ExecuteDataset(dbSqlConn, CommandType.Text, sql);

				// With no group rows, the list is left unbound and neither copy nor move can be
				// started.
				if (ds.Tables[0].Rows.Count > 0)
				{
					this.WNDdlGroupList.DataSource = ds;
					this.WNDdlGroupList.DataTextField  = "group_name";
					this.WNDdlGroupList.DataValueField = "group_code";
					this.WNDdlGroupList.DataBind();
					
					this.WNRdoMCStart.Enabled = true;
					this.WNRdoMMStart.Enabled = true;
				}
				else
				{
					this.WNRdoMCStart.Enabled = false;
					this.WNRdoMMStart.Enabled = false;
				}
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				// The connection is closed even on success, so a caller reusing the same
				// SqlConnection receives it closed.
				dbSqlConn.Close();
			}
		}
		
		
		/// <summary>
		/// Binds the boards belonging to sGroupCode, excluding the board currently being managed,
		/// so posts cannot be copied or moved onto their own board.
		/// </summary>
		private void DoBoardListBind(SqlConnection dbSqlConn, string sGroupCode)
		{
			try
			{
                string sql = "SELECT board_no, board_name FROM NB_BoardSet" ;
                // Prefix match: group code "A1" selects boards "A100", "A1x" and so on. Both
                // values are passed as parameters, not spliced into the text.
                sql += " WHERE board_no LIKE @group_code + '%'";
                sql += " AND board_no != @board_no";
                sql += " ORDER BY board_no";
                SqlParameter[] parameters = new SqlParameter[2];
                parameters[0] = new SqlParameter("@group_code", sGroupCode);
                parameters[1] = new SqlParameter("@board_no", mBoardNo);
                DataSet ds = SqlHelper.ExecuteDataset(dbSqlConn, CommandType.Text, sql, parameters);

				// Only the copy button follows the board count here. The move button keeps
				// whatever state DoGroupListBind gave it.
				if(ds.Tables[0].Rows.Count > 0)
				{
					this.WNDdlBoardList.DataSource = ds;
					this.WNDdlBoardList.DataTextField  = "board_name";
					this.WNDdlBoardList.DataValueField = "board_no";
					this.WNDdlBoardList.DataBind();

					this.WNRdoMCStart.Enabled = true;
				}
				else
				{
					this.WNRdoMCStart.Enabled = false;
				}
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dbSqlConn.Close();
			}
		}

		/// <summary>
		/// Rebinds the target board list whenever another group is chosen, using a connection of
		/// its own.
		/// </summary>
		private void WNDdlGroupList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SqlConnection SqlConn = null;
			try
			{
				DBUtil.DBConnection(ref SqlConn);
				DoBoardListBind(SqlConn, WNDdlGroupList.SelectedValue.Trim() );
			}
			catch( Exception err )
			{
				throw err;
			}
			finally
			{
				DBUtil.DBConnDispose(ref SqlConn);
			}
		}

		#region Web Form 디자이너에서 생성한 코드입니다.
		/// <summary>
		/// InitializeComponent must run before base.OnInit so the Load and click handlers are
		/// attached before those events fire.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET Web Form 디자이너에 의해 필요합니다.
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
			this.WNBtnAgreeYes.Click += new System.EventHandler(this.WNBtnAgreeYes_Click);
			this.WNBtnAgreeNo.Click += new System.EventHandler(this.WNBtnAgreeNo_Click);
			this.WNDdlGroupList.SelectedIndexChanged += new System.EventHandler(this.WNDdlGroupList_SelectedIndexChanged);
			this.WNRdoMCStart.Click += new System.EventHandler(this.WNRdoMCStart_Click);
			this.WNBtnDelete.Click += new System.EventHandler(this.WNBtnDelete_Click);
			this.WNRdoMMStart.Click += new System.EventHandler(this.WNRdoMMStart_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Approves the checked posts by setting agree_yn to "1". On success the opener page is
		/// reloaded, as signalled by the last argument true.
		/// </summary>
		private void WNBtnAgreeYes_Click(object sender, System.EventArgs e)
		{
			// Reads the administrator address from the URL-encoded MBEMAIL cookie. A missing
			// cookie gives an empty string, which stops the action below when mail is requested.
			string sAlertMail = Request.Cookies["MBEMAIL"] != null ? base.Server.UrlDecode( Request.Cookies["MBEMAIL"].Value ).Trim() : string.Empty;
			if ( ChkAlert.Checked )
			{
				if ( NBUtil.StrEmptyChk(sAlertMail) )
				{
					NBCmnUtil.ViewAlertMsg(this.Page, "관리자 메일이 설정 되어 있어야 작업 후 글쓴이에게 메일로 알림 기능이 가능 합니다.");
					return;
				}
			}
			// DoChgAgreeYN reports its own exceptions and returns false, so the failure message
			// may follow an error alert.
			if ( this.DoChgAgreeYN( "1" ) )
			{
				NBCmnUtil.ViewMsgOpenerReLoad(this.Page, "변경 완료", true);
			}
			else
			{
				NBCmnUtil.ViewAlertMsg(this.Page, "변경 실패");
			}
		}

		/// <summary>
		/// Same flow as WNBtnAgreeYes_Click but sets agree_yn to "0".
		/// </summary>
		private void WNBtnAgreeNo_Click(object sender, System.EventArgs e)
		{
			string sAlertMail = Request.Cookies["MBEMAIL"] != null ? base.Server.UrlDecode( Request.Cookies["MBEMAIL"].Value ).Trim() : string.Empty;
			if ( ChkAlert.Checked )
			{
				if ( NBUtil.StrEmptyChk(sAlertMail) )
				{
					NBCmnUtil.ViewAlertMsg(this.Page, "관리자 메일이 설정 되어 있어야 작업 후 글쓴이에게 메일로 알림 기능이 가능 합니다.");
					return;
				}
			}
			if ( this.DoChgAgreeYN( "0" ) )
			{
				NBCmnUtil.ViewMsgOpenerReLoad(this.Page, "변경 완료", true);
			}
			else
			{
				NBCmnUtil.ViewAlertMsg(this.Page, "변경 실패");
			}
		}

		/// <summary>
		/// Sets agree_yn to sFlag ("1" or "0") on every post in mChkList in a single UPDATE. It
		/// returns true only when at least one row changed.
		/// </summary>
		private bool DoChgAgreeYN(string sFlag)
		{
			SqlConnection SqlConn = null;
			bool cRes = false;

			try
			{
				DBUtil.DBConnection(ref SqlConn);
				// Example: mBoardNo "free", sFlag "1" and mChkList "3,7" give UPDATE
				// NB_BoardData_free SET agree_yn = '1' WHERE idx_no in (3,7).
				string sql = "UPDATE NB_BoardData_" + mBoardNo + " SET agree_yn = '" + sFlag + "' WHERE idx_no in ("+ this.mChkList +")";
				if ( SqlHelper.ExecuteNonQuery(SqlConn, CommandType.Text, sql) > 0 )
				{
					cRes = true;
					
					// Mail goes out per id in mChkList, not per updated row. An id with no row
					// yields no mail because DoSendAlertMsgAgree finds nothing to read.
					if ( ChkAlert.Checked )
					{
						string[] CheckedBoardNo = mChkList.Split(',');
						for ( int i=0; i<CheckedBoardNo.Length; i++)
						{
							string sIdxNum = CheckedBoardNo[i];
							DoSendAlertMsgAgree(sIdxNum, sFlag);
						}						
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions, including those from the mail step, are shown to the user and turned
				// into a false result. The UPDATE may already have been applied at that point.
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref SqlConn);
			}
			return cRes;
		}
		
		/// <summary>
		/// Deletes the checked posts, after the same cookie check as the approval buttons.
		/// </summary>
		private void WNBtnDelete_Click(object sender, System.EventArgs e)
		{
			string sAlertMail = Request.Cookies["MBEMAIL"] != null ? base.Server.UrlDecode( Request.Cookies["MBEMAIL"].Value ).Trim() : string.Empty;
			if ( ChkAlert.Checked )
			{
				if ( NBUtil.StrEmptyChk(sAlertMail) )
				{
					NBCmnUtil.ViewAlertMsg(this.Page, "관리자 메일이 설정 되어 있어야 작업 후 글쓴이에게 메일로 알림 기능이 가능 합니다.");
					return;
				}
			}
			if ( this.DoDeleteItem() )
			{
				NBCmnUtil.ViewMsgOpenerReLoad(this.Page, "삭제 완료", true);
			}
			else
			{
				NBCmnUtil.ViewAlertMsg(this.Page, "삭제 실패");
			}
		}
		
		/// <summary>
		/// Reads which of the requested ids exist, then mails and deletes them one at a time in
		/// ascending idx_no order. It returns true unless an exception interrupts the loop.
		/// </summary>
		private bool DoDeleteItem()
		{
			SqlConnection SqlConn = null;
			bool cRes = false;
			try
			{
				DBUtil.DBConnection(ref SqlConn);
				
				string sql = string.Empty;
				// Example: mChkList "3,7,99" where 99 does not exist gives rows 3 and 7 only, so a
				// missing id is silently skipped.
				sql = "select idx_no from NB_BoardData_" + mBoardNo + " where idx_no in (";
				sql += mChkList;
				sql += ") order by idx_no asc";
                SqlDataReader SqlRead = SqlHelper.ExecuteReader(SqlConn, CommandType.Text, sql);
								
				while( SqlRead.Read() )
				{
					// The alert is sent before DeleteOk because DoSendAlertMsgDel reads the post's
					// row and level fields, which must still exist.
					DoSendAlertMsgDel( SqlRead["idx_no"].ToString() );
					NBUtil.DeleteOk(mBoardNo, SqlRead["idx_no"].ToString());
				}

				// Reached after the loop even when no id matched, so an empty selection still
				// counts as success.
				cRes = true;

			}
			catch( Exception ex )
			{
				// The error is reported with the opener-reload call and false, and the method then
				// returns false. Posts handled before the failure stay deleted.
				NBCmnUtil.ViewMsgOpenerReLoad(this.Page, ex.Message, false );
			}
			finally
			{
				DBUtil.DBConnDispose(ref SqlConn);
			}
			return cRes;
		}
		
		/// <summary>
		/// Copies each checked post, with its file records and physical files, into board
		/// sTarBoard. The posts are loaded into a DataTable first so the connection can be reused
		/// per row. The method returns true whenever no exception escapes, since exceptions are
		/// rethrown.
		/// </summary>
		private bool DoCopyItem(string sTarBoard)
		{
			SqlConnection SqlConn = null;
			string cSql;
		
			bool cRes = true;

			try
			{
				DBUtil.DBConnection(ref SqlConn);

				
				cSql = "SELECT * FROM NB_BoardData_" + mBoardNo + " WHERE idx_no in ("+ this.mChkList +") ";
				// Rows are handled grouped by ref_no ascending and, within a group, by level_no2
				// then level_no1 descending, and each becomes a new post in the target in this
				// order.
				cSql += "ORDER BY ref_no ASC, level_no2 DESC, level_no1 DESC ";
                DataSet cDataSet = SqlHelper.ExecuteDataset(SqlConn, CommandType.Text, cSql);
                DataTable cDataTable = cDataSet.Tables[0];
				// The DataSet holds the rows in memory, so the connection can be closed before the
				// per-row work.
				SqlConn.Close();
				
				if( cDataTable.Rows.Count > 0 )
				{					
					foreach (DataRow cDataRow in cDataTable.Rows)
					{						
						// Each column is passed as a string, and a NULL column becomes "" through
						// DBNull.ToString. DoTransBoard also copies the NB_FileData rows.
						DoTransBoard(mBoardNo,
							sTarBoard,							
							cDataRow["idx_no"].ToString(),
							cDataRow["guest_no"].ToString(),
							cDataRow["writer"].ToString(),
							cDataRow["cat_code"].ToString(),
							cDataRow["pwd"].ToString(),
							cDataRow["level_no1"].ToString(),
							cDataRow["level_no2"].ToString(),
							cDataRow["agree_yn"].ToString(),
							cDataRow["private_yn"].ToString(),
							cDataRow["vote_yn"].ToString(),
							cDataRow["sum_yn"].ToString(),
							cDataRow["sum_html_use"].ToString(),
							cDataRow["sum_content"].ToString(),
							cDataRow["ref_no"].ToString(),
							cDataRow["email"].ToString(),
							cDataRow["homepage"].ToString(),
							cDataRow["writer_ip"].ToString(),
							cDataRow["subject"].ToString(),
							cDataRow["content"].ToString(),
							cDataRow["html_use"].ToString(),
							cDataRow["replymail_yn"].ToString(),
							cDataRow["cmmtmail_yn"].ToString(),
							cDataRow["notice_yn"].ToString(),
							cDataRow["link1"].ToString(),
							cDataRow["link2"].ToString(),
							cDataRow["vote_start"].ToString(),
							cDataRow["vote_end"].ToString(),
							cDataRow["disp_start_date"].ToString(),
							cDataRow["disp_end_date"].ToString());
						
						// Lists the stored file names (name plus extension) of the source post,
						// skipping rows whose name is blank after trimming the right side.
						cSql = "select (file_name + file_ext) as fname from NB_FileData_" + mBoardNo + " where idx_no = " + cDataRow["idx_no"].ToString() + " and rtrim(file_name) != ''";
                        SqlDataReader SqlRead = SqlHelper.ExecuteReader(SqlConn, CommandType.Text, cSql);
						
						while( SqlRead.Read() )
						{
							string sSrcPath = "";
							string sTarPath = "";
							string sFileName = SqlRead["fname"].ToString();

							if( !NBUtil.StrEmptyChk( sFileName ) )
							{
								// Files sit in a folder per board under the upload root, for
								// example root\NB_BoardData_free\photo.jpg copied to
								// root\NB_BoardData_news\photo.jpg.
								sSrcPath = NBUtil.GetUploadRootPath() + "\\NB_BoardData_" + mBoardNo + "\\" + sFileName;
								sTarPath = NBUtil.GetUploadRootPath() + "\\NB_BoardData_" + sTarBoard + "\\" + sFileName;
								
								// The overwrite flag true replaces a same-named file already in
								// the target folder. A missing source file raises an exception
								// that ends the whole copy.
								System.IO.File.Copy(sSrcPath, sTarPath, true);
							}
						}
						// Closing the connection also ends the open reader, so the next row's
						// queries can run on this connection.
						SqlConn.Close();
						
						// Mails the author about the copy. The mail is built from the source row,
						// which copying leaves in place.
						DoSendAlertMsgCopy(cDataRow["idx_no"].ToString());
					}
				}
				// Shown once after all rows, also when the selection matched no rows.
				NBCmnUtil.ViewMsgOpenerReLoad(this.Page, "복사 되었습니다.", true );
			}
			catch( Exception ex )
			{
				throw ex;
			}
			finally
			{
				DBUtil.DBConnDispose(ref SqlConn);
			}
			return cRes;
		}
		
		/// <summary>
		/// Same steps as DoCopyItem, but each source post is removed after its copy, files and mail
		/// are done, which turns the copy into a move.
		/// </summary>
		private bool DoMoveItem(string sTarBoard)
		{
			SqlConnection SqlConn = null;
			string cSql;
		
			bool cRes = true;

			try
			{
				DBUtil.DBConnection(ref SqlConn);

				
				cSql = "SELECT * FROM NB_BoardData_" + mBoardNo + " WHERE idx_no in ("+ this.mChkList +") ";
				cSql += "ORDER BY ref_no ASC, level_no2 DESC, level_no1 DESC ";
                DataSet cDataSet = SqlHelper.ExecuteDataset(SqlConn, CommandType.Text, cSql);
                DataTable cDataTable = cDataSet.Tables[0];
				SqlConn.Close();
				
				if( cDataTable.Rows.Count > 0 )
				{					
					foreach (DataRow cDataRow in cDataTable.Rows)
					{						
						DoTransBoard(mBoardNo,
							sTarBoard,							
							cDataRow["idx_no"].ToString(),
							cDataRow["guest_no"].ToString(),
							cDataRow["writer"].ToString(),
							cDataRow["cat_code"].ToString(),
							cDataRow["pwd"].ToString(),
							cDataRow["level_no1"].ToString(),
							cDataRow["level_no2"].ToString(),
							cDataRow["agree_yn"].ToString(),
							cDataRow["private_yn"].ToString(),
							cDataRow["vote_yn"].ToString(),
							cDataRow["sum_yn"].ToString(),
							cDataRow["sum_html_use"].ToString(),
							cDataRow["sum_content"].ToString(),
							cDataRow["ref_no"].ToString(),
							cDataRow["email"].ToString(),
							cDataRow["homepage"].ToString(),
							cDataRow["writer_ip"].ToString(),
							cDataRow["subject"].ToString(),
							cDataRow["content"].ToString(),
							cDataRow["html_use"].ToString(),
							cDataRow["replymail_yn"].ToString(),
							cDataRow["cmmtmail_yn"].ToString(),
							cDataRow["notice_yn"].ToString(),
							cDataRow["link1"].ToString(),
							cDataRow["link2"].ToString(),
							cDataRow["vote_start"].ToString(),
							cDataRow["vote_end"].ToString(),
							cDataRow["disp_start_date"].ToString(),
							cDataRow["disp_end_date"].ToString());
						
						cSql = "select (file_name + file_ext) as fname from NB_FileData_" + mBoardNo + " where idx_no = " + cDataRow["idx_no"].ToString() + " and rtrim(file_name) != ''";
                        SqlDataReader SqlRead = SqlHelper.ExecuteReader(SqlConn, CommandType.Text, cSql);
						
						while( SqlRead.Read() )
						{
							string sSrcPath = "";
							string sTarPath = "";
							string sFileName = SqlRead["fname"].ToString();

							if( !NBUtil.StrEmptyChk( sFileName ) )
							{
								sSrcPath = NBUtil.GetUploadRootPath() + "\\NB_BoardData_" + mBoardNo + "\\" + sFileName;
								sTarPath = NBUtil.GetUploadRootPath() + "\\NB_BoardData_" + sTarBoard + "\\" + sFileName;
								
								System.IO.File.Copy(sSrcPath, sTarPath, true);
							}
						}
						
						// The move mail must be sent before DeleteOk, because it reads the source
						// row that DeleteOk removes.
						DoSendAlertMsgMove( cDataRow["idx_no"].ToString() );
						// Removal is per row. A failure on a later row leaves the earlier posts
						// already moved and deleted from the source.
						NBUtil.DeleteOk(mBoardNo, cDataRow["idx_no"].ToString());

						// Frees the connection from the file reader before the next row's queries.
						SqlConn.Close();
					}
				}
				NBCmnUtil.ViewMsgOpenerReLoad(this.Page, "이동 되었습니다.", true );
			}
			catch( Exception ex )
			{
				throw ex;
			}
			finally
			{
				DBUtil.DBConnDispose(ref SqlConn);
			}
			return cRes;
		}
		
		/// <summary>
		/// Sends a delete notice for one post, and only when no row in the same ref_no group sits
		/// exactly one level deeper on both level columns. The check runs as one batch: the first
		/// SELECT loads the post's levels into variables, and the second counts matching rows.
		/// </summary>
		private void DoSendAlertMsgDel(string sIdxNo)
		{
			if ( ChkAlert.Checked )
			{	
				SqlConnection SqlConn = null;
				
				try
				{
					DBUtil.DBConnection(ref SqlConn);

					StringWriter sql = new StringWriter();

					// WriteLine with a format argument substitutes {0}, so mBoardNo "free" and
					// sIdxNo "12" produce "FROM NB_BoardData_free" and "WHERE idx_no = 12".
					sql.WriteLine(@"DECLARE @nLevelNo1 int,");
					sql.WriteLine(@"	@nLevelNo2 int,");
					sql.WriteLine(@"	@nRefNo int ");

					sql.WriteLine(@"SELECT @nLevelNo1 = level_no1, @nLevelNo2 = level_no2, @nRefNo = ref_no");
					sql.WriteLine(@"	FROM NB_BoardData_{0}", mBoardNo);
					sql.WriteLine(@"	WHERE idx_no = {0}", sIdxNo);
					sql.WriteLine(@"SELECT COUNT(idx_no)");
					sql.WriteLine(@"	FROM NB_BoardData_{0}", mBoardNo);
					// Example: a post with ref_no 5, level_no1 0 and level_no2 0 counts rows with
					// ref_no 5, level_no1 1 and level_no2 1. If the post does not exist, the
					// variables stay NULL, every comparison fails and the count is 0.
					sql.WriteLine(@"	WHERE ref_no = @nRefNo AND level_no1 = @nLevelNo1 + 1 AND level_no2 = @nLevelNo2 + 1");
                    string cRes = SqlHelper.ExecuteScalar(SqlConn, CommandType.Text, sql.ToString()).ToString();
					sql.Close();

					// A count of 0 continues to the mail. A post that no longer exists then finds
					// no row below and sends nothing.
					if( int.Parse(cRes) <= 0)
					{
						string cSql = "", sActStr = "";
						string cMailTemplate = "";

						cSql = "select isnull(email, '') as email, write_date, subject, writer, content, isnull(html_use, '') as html_use from NB_BoardData_" + mBoardNo + " where idx_no = " + sIdxNo;
						sActStr = "삭제";

						// The template is read from Common/AlertMail.xml under the folder named by
						// the PelmeLorPath application setting, mapped to a physical path.
						string sFilePath	= base .Server .
							MapPath (System .
							Configuration .
							ConfigurationSettings .
							AppSettings["PelmeLorPath"] +
							"/Common/AlertMail.xml");

						// Gets the template text at the XPath /MailMsg/BoardMngMail. Its $$...$$
						// markers are replaced below.
						cMailTemplate = NBUtil.getAlertMailStr(sFilePath, "/MailMsg/BoardMngMail");

                        SqlDataReader SqlRead = SqlHelper.ExecuteReader(SqlConn, CommandType.Text, cSql);
						if( SqlRead.Read() )
						{ 
							string sContent = string.Empty;
							// html_use "1" sends the stored content as is. Any other value,
							// including "" from a NULL, encodes it first.
							if( SqlRead["html_use"].ToString().Equals("1") )
							{
								sContent = SqlRead["content"].ToString();
							}
							else
							{
								// Example: "a<b\r\nc" becomes "a&lt;b<br>c". Only CRLF pairs
								// become breaks, so a lone \n stays as it is.
								sContent =	base.Server.HtmlEncode(SqlRead["content"].ToString()).Replace("\r\n", "<br>");
							}
							string sOriDesc = SqlRead["content"].ToString();

							// write_date is parsed from its string form and written as year, month
							// and day with Korean unit words. A value that fails to parse throws,
							// and the exception propagates to the caller.
							cMailTemplate = cMailTemplate.Replace("$$WRITEDAY$$",	DateTime.Parse(SqlRead["write_date"].ToString()).ToString("yyyy년 MM월 dd일"));
							cMailTemplate = cMailTemplate.Replace("$$ACTION$$",		sActStr);
							cMailTemplate = cMailTemplate.Replace("$$WRITER$$",		SqlRead["writer"].ToString());
							cMailTemplate = cMailTemplate.Replace("$$SUBJECT$$",	SqlRead["subject"].ToString());
							cMailTemplate = cMailTemplate.Replace("$$DESC$$",		"<작성 글 본문 내용> <br><br>" + sContent);

							// Mail is sent only when the administrator cookie exists and the
							// author left an address. The sender is the decoded cookie value.
							if ( Request.Cookies["MBEMAIL"]  != null && SqlRead["email"].ToString().Length > 0)
							{
								string sEmailFrom = base.Server.UrlDecode( Request.Cookies["MBEMAIL"].Value ).Trim();
								NBUtil.SendMail(sEmailFrom, SqlRead["email"].ToString(), "", "", "[" + SqlRead["subject"].ToString() + "] 제목의 글이 " + sActStr + " 되었습니다.", cMailTemplate, "1");
							}
						}
					}
				}
				catch( Exception ex )
				{
					throw ex;
				}
				finally
				{
					DBUtil.DBConnDispose(ref SqlConn);
				}
			}
		}

		/// <summary>
		/// Builds and sends the copy notice for one source post. The action text names the chosen
		/// target board.
		/// </summary>
		private void DoSendAlertMsgCopy(string sIdxNo)
		{
			if ( ChkAlert.Checked )
			{
				SqlConnection SqlConn = null;
				try
				{
					DBUtil.DBConnection(ref SqlConn);

					string cSql = "", sActStr = "";
					string cMailTemplate = "";

					cSql = "select isnull(email, '') as email, write_date, subject, writer, content, isnull(html_use, '') as html_use from NB_BoardData_" + mBoardNo + " where idx_no = " + sIdxNo;
					// Uses the visible text of the selected target board, so the board list must
					// still hold the selection made before the click.
					sActStr = "[" + WNDdlBoardList.SelectedItem.Text + "] 게시판 으로 복사";

					string sFilePath	= base .Server .
						MapPath (System .
						Configuration .
						ConfigurationSettings .
						AppSettings["PelmeLorPath"] +
						"/Common/AlertMail.xml");

					cMailTemplate = NBUtil.getAlertMailStr(sFilePath, "/MailMsg/BoardMngMail");

                    SqlDataReader SqlRead = SqlHelper.ExecuteReader(SqlConn, CommandType.Text, cSql);
					if( SqlRead.Read() )
					{ 
						string sContent = string.Empty;
						if( SqlRead["html_use"].ToString().Equals("1") )
						{
							sContent = SqlRead["content"].ToString();
						}
						else
						{
							sContent =	base.Server.HtmlEncode(SqlRead["content"].ToString()).Replace("\r\n", "<br>");
						}

						string sOriDesc = SqlRead["content"].ToString();

						cMailTemplate = cMailTemplate.Replace("$$WRITEDAY$$",	DateTime.Parse(SqlRead["write_date"].ToString()).ToString("yyyy년 MM월 dd일"));
						cMailTemplate = cMailTemplate.Replace("$$ACTION$$",		sActStr);
						cMailTemplate = cMailTemplate.Replace("$$WRITER$$",		SqlRead["writer"].ToString());
						cMailTemplate = cMailTemplate.Replace("$$SUBJECT$$",	SqlRead["subject"].ToString());
						cMailTemplate = cMailTemplate.Replace("$$DESC$$",		"<작성 글 본문 내용> <br><br>" + sContent);

						if ( Request.Cookies["MBEMAIL"]  != null && SqlRead["email"].ToString().Length > 0)
						{
							string sEmailFrom = base.Server.UrlDecode( Request.Cookies["MBEMAIL"].Value ).Trim();
							NBUtil.SendMail(sEmailFrom, SqlRead["email"].ToString(), "", "", "[" + SqlRead["subject"].ToString() + "] 제목의 글이 " + sActStr + " 되었습니다.", cMailTemplate, "1");
						}
					}
				}
				catch( Exception ex )
				{
					throw ex;
				}
				finally
				{
					DBUtil.DBConnDispose(ref SqlConn);
				}
			}
		}

		/// <summary>
		/// Builds and sends the move notice for one source post. It must run before the source row
		/// is deleted.
		/// </summary>
		private void DoSendAlertMsgMove(string sIdxNo)
		{
			if ( ChkAlert.Checked )
			{
				SqlConnection SqlConn = null;
				
				try
				{
					DBUtil.DBConnection(ref SqlConn);

					string cSql = "", sActStr = "";
					string cMailTemplate = "";

					cSql = "select isnull(email, '') as email, write_date, subject, writer, content, isnull(html_use, '') as html_use from NB_BoardData_" + mBoardNo + " where idx_no = " + sIdxNo;
					// The action text names the target board taken from the current dropdown
					// selection.
					sActStr = "[" + WNDdlBoardList.SelectedItem.Text + "] 게시판 으로 이동";

					string sFilePath	= base .Server .
						MapPath (System .
						Configuration .
						ConfigurationSettings .
						AppSettings["PelmeLorPath"] +
						"/Common/AlertMail.xml");

					cMailTemplate = NBUtil.getAlertMailStr(sFilePath, "/MailMsg/BoardMngMail");

                    SqlDataReader SqlRead = SqlHelper.ExecuteReader(SqlConn, CommandType.Text, cSql);
					
					if( SqlRead.Read() )
					{ 
						string sContent = string.Empty;
						if( SqlRead["html_use"].ToString().Equals("1") )
						{
							sContent = SqlRead["content"].ToString();
						}
						else
						{
							sContent =	base.Server.HtmlEncode(SqlRead["content"].ToString()).Replace("\r\n", "<br>");
						}
						string sOriDesc = SqlRead["content"].ToString();

						cMailTemplate = cMailTemplate.Replace("$$WRITEDAY$$",	DateTime.Parse(SqlRead["write_date"].ToString()).ToString("yyyy년 MM월 dd일"));
						cMailTemplate = cMailTemplate.Replace("$$ACTION$$",		sActStr);
						cMailTemplate = cMailTemplate.Replace("$$WRITER$$",		SqlRead["writer"].ToString());
						cMailTemplate = cMailTemplate.Replace("$$SUBJECT$$",	SqlRead["subject"].ToString());
						cMailTemplate = cMailTemplate.Replace("$$DESC$$",		"<작성 글 본문 내용> <br><br>" + sContent);

						if ( Request.Cookies["MBEMAIL"]  != null && SqlRead["email"].ToString().Length > 0)
						{
							string sEmailFrom = base.Server.UrlDecode( Request.Cookies["MBEMAIL"].Value ).Trim();
							NBUtil.SendMail(sEmailFrom, SqlRead["email"].ToString(), "", "", "[" + SqlRead["subject"].ToString() + "] 제목의 글이 " + sActStr + " 되었습니다.", cMailTemplate, "1");
						}
					}
				}
				catch( Exception ex )
				{
					throw ex;
				}
				finally
				{
					DBUtil.DBConnDispose(ref SqlConn);
				}
			}
		}

		/// <summary>
		/// Builds and sends the approval notice for one post. sAgreeType "1" gives the approved
		/// wording, and any other value the unapproved wording.
		/// </summary>
		private void DoSendAlertMsgAgree(string sIdxNo, string sAgreeType)
		{
			SqlConnection SqlConn = null;

			if ( ChkAlert.Checked )
			{
				try
				{
					DBUtil.DBConnection(ref SqlConn);

					string cSql = "", sActStr = "";
					string cMailTemplate = "";

					cSql = "select isnull(email, '') as email, write_date, subject, writer, content, isnull(html_use, '') as html_use from NB_BoardData_" + mBoardNo + " where idx_no = " + sIdxNo;

					// Only "1" counts as approval, so a value like "Y" would be reported as
					// unapproved.
					if ( sAgreeType == "1" )
					{
						sActStr = "승인 상태로 변경 ";
					}
					else
					{
						sActStr = "미승인 상태로 변경 ";
					}

					string sFilePath	= base .Server .
						MapPath (System .
						Configuration .
						ConfigurationSettings .
						AppSettings["PelmeLorPath"] +
						"/Common/AlertMail.xml");

					cMailTemplate = NBUtil.getAlertMailStr(sFilePath, "/MailMsg/BoardMngMail");

                    SqlDataReader SqlRead = SqlHelper.ExecuteReader(SqlConn, CommandType.Text, cSql);
					if( SqlRead.Read() )
					{ 
						string sContent = string.Empty;
						if( SqlRead["html_use"].ToString().Equals("1") )
						{
							sContent = SqlRead["content"].ToString();
						}
						else
						{
							sContent =	Server.HtmlEncode(SqlRead["content"].ToString()).Replace("\r\n", "<br>");
						}
						string sOriDesc = SqlRead["content"].ToString();

						cMailTemplate = cMailTemplate.Replace("$$WRITEDAY$$",	DateTime.Parse(SqlRead["write_date"].ToString()).ToString("yyyy년 MM월 dd일"));
						cMailTemplate = cMailTemplate.Replace("$$ACTION$$",		sActStr);
						cMailTemplate = cMailTemplate.Replace("$$WRITER$$",		SqlRead["writer"].ToString());
						cMailTemplate = cMailTemplate.Replace("$$SUBJECT$$",	SqlRead["subject"].ToString());
						cMailTemplate = cMailTemplate.Replace("$$DESC$$",		"<작성 글 본문 내용> <br><br>" + sContent);

						if ( Request.Cookies["MBEMAIL"]  != null && SqlRead["email"].ToString().Length > 0)
						{
							string sEmailFrom = base.Server.UrlDecode( Request.Cookies["MBEMAIL"].Value ).Trim();
							NBUtil.SendMail(sEmailFrom, SqlRead["email"].ToString(), "", "", "[" + SqlRead["subject"].ToString() + "] 제목의 글이 " + sActStr + " 되었습니다.", cMailTemplate, "1");
						}
					}
				}
				catch( Exception ex )
				{
					throw ex;
				}
				finally
				{
					DBUtil.DBConnDispose(ref SqlConn);
				}
			}
		}

		/// <summary>
		/// Starts a copy to the selected board. It needs a selection in both lists and, when mail
		/// is ticked, the administrator cookie.
		/// </summary>
		private void WNRdoMCStart_Click(object sender, System.EventArgs e)
		{
			// SelectedIndex is -1 when a list has no selection, for instance when no group or
			// board was bound.
			if( WNDdlGroupList.SelectedIndex > -1 && WNDdlBoardList.SelectedIndex > -1 )
			{
				string sAlertMail = Request.Cookies["MBEMAIL"] != null ? base.Server.UrlDecode( Request.Cookies["MBEMAIL"].Value ).Trim() : string.Empty;
				if ( ChkAlert.Checked )
				{
					if ( NBUtil.StrEmptyChk(sAlertMail) )
					{
						NBCmnUtil.ViewAlertMsg(this.Page, "관리자 메일이 설정 되어 있어야 작업 후 글쓴이에게 메일로 알림 기능이 가능 합니다.");
						return;
					}
				}
				// The return value is not checked. DoCopyItem shows its own result message, or its
				// exception propagates.
				this.DoCopyItem( WNDdlBoardList.SelectedValue );
			}
			else
			{
				NBCmnUtil.ViewAlertMsg(this.Page, "복사할 게시판을 선택해 주세요.");
			}
		}

		/// <summary>
		/// Inserts one post into board sTarBoardNo as a new, non-reply post through the target
		/// board's stored procedures, then duplicates the source post's file records under the new
		/// id. The files themselves are copied by the caller.
		/// </summary>
		private void DoTransBoard(string sSrcBoardNo, 	string sTarBoardNo, string sIdxNo,
			string sGuestNo,	string sWriter,		string sCatCode,
			string sPwd,		string sLevelNo1,	string sLevelNo2,
			string sAgreeYN,	string sPrivateYN,	string sVoteYN,
            string sSumYN, string sSumHtmlUse, string sSumContent,
			string sCurrRefNo,	string sEmail,		string sHomePage,
			string sWriteIP,	string sSubject,	string sContent,
			string sChkHtml,	string sChkAlert,	string sChkCmmtAlert,
			string sChkNotice,	string sLink1,		string sLink2,
			string sVoteStart,	string sVoteEnd,	string sParmStartDate,
			string sParmEndData)
		{						
			SqlConnection SqlConn = null;

			try
			{
				string sql			= string.Empty;
				string sNewDataNum	= string.Empty;
				string aGuestNo		= string.Empty;
				string aWriter		= string.Empty;
				string aCatCode		= string.Empty;
				string aPwd			= string.Empty;
				string aAgreeYN		= string.Empty;
				string aPrivateYN	= string.Empty;
				string aVoteYN		= string.Empty;
				string aSumYN		= string.Empty;
				string aSumHtmlUse	= string.Empty;
				string aSumContent	= string.Empty;
				
				int nConvLevelNo1	= 0;
				int nConvLevelNo2	= 0;


				DBUtil.DBConnection(ref SqlConn);

				// The stored procedure name carries the board number, so each board has its own id
				// generator. Its scalar result is the new idx_no.
				sql = "nbsp_get_new_idx_" + sTarBoardNo;
                sNewDataNum = SqlHelper.ExecuteScalar(SqlConn, CommandType.StoredProcedure, sql).ToString();
				aGuestNo		= sGuestNo;
				aWriter			= sWriter;
				aCatCode		= sCatCode;
				aPwd			= sPwd;
				// The level columns arrive as strings and are converted to int for the int
				// parameters.
				nConvLevelNo1	= NBUtil.ConvStrToInt(sLevelNo1);
				nConvLevelNo2	= NBUtil.ConvStrToInt(sLevelNo2);
				aAgreeYN		= sAgreeYN;
				aPrivateYN		= sPrivateYN;
				aVoteYN			= sVoteYN;
				aSumYN			= sSumYN;
				aSumHtmlUse		= sSumHtmlUse;
				aSumContent		= sSumContent;
				
                // Exactly 32 parameters, indices 0 through 31, fill the array. Adding one means
                // enlarging the array as well.
                int i = 0;
                System.Data.SqlClient.SqlParameter[] parameters = new
                    System.Data.SqlClient.SqlParameter[32];
                // int.Parse throws if the id procedure returns something non-numeric.
                parameters[i] = new System.Data.SqlClient.SqlParameter("@new_idx_no", int.Parse(sNewDataNum));
                i++;
                // reply_yn "0" and an empty curr_level_no2 make the write procedure treat the row
                // as a new post. It keeps the source ref_no and level values.
                parameters[i] = new System.Data.SqlClient.SqlParameter("@reply_yn", "0");
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@curr_ref_no", sCurrRefNo);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@curr_level_no2", "");
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@guest_no", aGuestNo);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@writer", aWriter);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@email", sEmail);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@homepage", sHomePage);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@writer_ip", sWriteIP);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@cat_code", aCatCode);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@subject", sSubject);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@content", sContent);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@html_use", sChkHtml);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@pwd", aPwd);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@level_no1", nConvLevelNo1);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@level_no2", nConvLevelNo2);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@replymail_yn", sChkAlert);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@cmmtmail_yn", sChkCmmtAlert);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@agree_yn", aAgreeYN);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@private_yn", aPrivateYN);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@notice_yn", sChkNotice);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@link1", sLink1);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@link2", sLink2);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@vote_yn", aVoteYN);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@vote_start", sVoteStart);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@vote_end", sVoteEnd);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@vote_disp_type", "");
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@sum_yn", aSumYN);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@sum_content", aSumContent);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@sum_html_use", aSumHtmlUse);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@disp_start_date", sParmStartDate);
                i++;
                parameters[i] = new System.Data.SqlClient.SqlParameter("@disp_end_date", sParmEndData);

                // The file records are copied only when the write procedure reports affected rows.
                if (SqlHelper.ExecuteNonQuery(SqlConn, CommandType.StoredProcedure, "nbsp_write_boarddata_" + sTarBoardNo, parameters) > 0)
				{
					sql = "insert into NB_FileData_" + sTarBoardNo + " (idx_no, fidx_no, file_name, file_ext, file_down, file_size, file_desc) ";
					
					// Example: new id 120 and source idx 12 insert every NB_FileData row of post
					// 12 from the source board into the target table, with idx_no set to 120 and
					// the other columns copied unchanged.
					sql += "select "+ sNewDataNum +", fidx_no, file_name, file_ext, file_down, file_size, file_desc from NB_FileData_" + sSrcBoardNo + " where idx_no = '" + sIdxNo + "'";
                    SqlHelper.ExecuteNonQuery(SqlConn, CommandType.Text, sql);
				}
			}
			catch( Exception ex )
			{
				// The error is shown to the user and rethrown unchanged with throw, so DoCopyItem
				// or DoMoveItem stops at this row.
				NBCmnUtil.ViewAlertMsg(this.Page, ex .Message);
				throw;
			}
			finally
			{
				DBUtil.DBConnDispose(ref SqlConn);
			}
		}

		/// <summary>
		/// Starts a move to the selected board, with the same selection and cookie checks as the
		/// copy button.
		/// </summary>
		private void WNRdoMMStart_Click(object sender, System.EventArgs e)
		{
			if( WNDdlGroupList.SelectedIndex > -1 && WNDdlBoardList.SelectedIndex > -1 )
			{						
				string sAlertMail = Request.Cookies["MBEMAIL"] != null ? base.Server.UrlDecode( Request.Cookies["MBEMAIL"].Value ).Trim() : string.Empty;
				if ( ChkAlert.Checked )
				{
					if ( NBUtil.StrEmptyChk(sAlertMail) )
					{
						NBCmnUtil.ViewAlertMsg(this.Page, "관리자 메일이 설정 되어 있어야 작업 후 글쓴이에게 메일로 알림 기능이 가능 합니다.");
						return;
					}
				}
				// DoMoveItem reports its own result, and its exceptions propagate to the page.
				this.DoMoveItem( WNDdlBoardList.SelectedValue );
			}
			else
			{
				NBCmnUtil.ViewAlertMsg(this.Page, "이동할 게시판을 선택해 주세요.");
			}
		}
	}
}
