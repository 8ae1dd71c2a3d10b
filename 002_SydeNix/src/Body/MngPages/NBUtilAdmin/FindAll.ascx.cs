/*
 * Searches posts across every board. Page_Load sets the host page's title and lets
 * NBAdminUtil.DisplayAdminAuth apply the all-board-search right to the search button and the
 * denial panel. On click it lists the board tables and runs one search query per table on a single
 * connection. Each query's WHERE text is built from six text boxes, with single quotes doubled.
 * Each hit adds a row with the board name, a subject linked to the post and the write date, and
 * the rows are bound to the grid. The drop-down can cap each query with a "top n" clause.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using BoardLib;
using SydeNix.Body.BoardMng;

namespace SydeNix.Body.MngPages.NBUtilAdmin
{
	/// <summary>
	///		FindAll에 대한 요약 설명입니다.
	/// </summary>
	public class FindAll : UserControl
	{
		#region 변수선언
		protected TextBox txt_writer;
		protected TextBox txt_mem_id;
		protected TextBox txt_email;
		protected TextBox txt_writer_ip;
		protected TextBox txt_subject;
		protected TextBox txt_content;
		protected DataGrid dFindAll;
		protected DropDownList ddl_top_limit;
		protected ImageButton imgbtn_start_find;

		private SydeNix.Body.BoardMng.BoardMng objParentPage;
		#endregion

		/// <summary>
		/// 페이지 로드
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			objParentPage = (SydeNix.Body.BoardMng.BoardMng)this.Parent.Page;

			//타이틀
			NBAdminUtil.view_pagetitle((Label)objParentPage.FindControl("lbl_page_name"), "게시물 추적", false);

			//권한 체크
			Panel pnl_auth = (Panel)objParentPage.FindControl("pnl_auth_deny");
			NBAdminUtil.DisplayAdminAuth("", NBLib.MngAuthRole.AllBoardSearch, imgbtn_start_find, pnl_auth);
		}


		#region Web Form 디자이너에서 생성한 코드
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
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{    
			this.imgbtn_start_find.Click += new ImageClickEventHandler(imgbtn_start_find_Click);
			this.Load += new EventHandler(Page_Load);

		}
		#endregion

		#region 사용자정의 이벤트
		/// <summary>
		/// SQL 문자열 리터럴에 넣을 값의 작은따옴표 처리
		/// </summary>
		private static string sEscapeSql(string sValue)
		{
			// Doubles each single quote so the value stays inside a quoted SQL literal, e.g.
			// O'Neil becomes O''Neil; % and _ are left as they are, so they still act as LIKE
			// wildcards.
			return sValue.Replace("'", "''");
		}

		/// <summary>
		/// Where 문자 구하기
		/// </summary>
		/// <returns></returns>
		private string sGetWhereStr()
		{
			string writer = txt_writer.Text.Trim();
			string mem_id = txt_mem_id.Text.Trim();
			string email = txt_email.Text.Trim();
			string writer_ip = txt_writer_ip.Text.Trim();
			string subject = txt_subject.Text.Trim();
			string content = txt_content.Text.Trim();

			System.IO.StringWriter s_where = new System.IO.StringWriter();

			// "*=" is the legacy T-SQL outer join: every row of a is kept, with b's columns null
			// where no guest_no matches.
			s_where.WriteLine("a.guest_no *= b.guest_no");

			// Each filter is added only when its box is not blank, as an "and ... like '%value%'"
			// contains match.
			if(!NBUtil.StrEmptyChk(writer))
			{
				s_where.WriteLine("and a.writer like '%" + sEscapeSql(writer) + "%'");
			}

			if(!NBUtil.StrEmptyChk(email))
			{
				s_where.WriteLine("and a.email like '%" + sEscapeSql(email) + "%'");
			}

			if(!NBUtil.StrEmptyChk(writer_ip))
			{
				s_where.WriteLine("and a.writer_ip like '%" + sEscapeSql(writer_ip) + "%'");
			}

			if(!NBUtil.StrEmptyChk(subject))
			{
				s_where.WriteLine("and a.subject like '%" + sEscapeSql(subject) + "%'");
			}

			if(!NBUtil.StrEmptyChk(content))
			{
				s_where.WriteLine("and a.content like '%" + sEscapeSql(content) + "%'");
			}

			if(!NBUtil.StrEmptyChk(mem_id))
			{
				// Limits a.guest_no to the guest numbers returned by the member-ID subquery.
				s_where.WriteLine("and a.guest_no in " + sGetFromStr());
			}


			return s_where.ToString();
		}


		
		/// <summary>
		/// 아이디 검색을 위한 From Str
		/// </summary>
		/// <returns></returns>
		private string sGetFromStr()
		{
			string mem_id = txt_mem_id.Text.Trim();

			System.IO.StringWriter from_where = new System.IO.StringWriter();
			// Parenthesised subquery text, used both as the IN list in the WHERE text and as
			// derived table b in the click handler's FROM text.
			from_where.WriteLine("(select guest_no from NB_MemberData where mem_id like '%" + sEscapeSql(mem_id) + "%')");

			return from_where.ToString();
		}


		/// <summary>
		/// 고급 검색 옵션에 의한 쿼리를 얻는다.
		/// </summary>
		/// <param name="sFieldName"></param> 필드명을 나타낸다.
		/// <returns></returns>
		private string sGetAdvanceQry(string sFieldName, string sInputValue)
		{
			// Turns one input into an "and ..." LIKE condition on sFieldName; the input is
			// upper-cased and quote-escaped, and blank input gives an empty string.
			string returnSQL = "";

			// | : or 검색
			// & : and 검색
			if(sInputValue.Trim().Length > 0)
			{
				//먼저 or 검색 여부
				string[] args_or = sEscapeSql(sInputValue.ToUpper()).Split('|');
				// "a|b" builds " or F like '%A%'  or F like '%B%' ", which the code below trims
				// and wraps as "(F like '%A%'  or F like '%B%' )".
				if(args_or.Length > 1)
				{
					foreach(string s_or in args_or)
					{
						returnSQL = returnSQL + " or " + sFieldName + " like '%" + s_or + "%' ";
					}
				}

				//끝에 공백 제거
				if(returnSQL.EndsWith("or "))
				{
					returnSQL = returnSQL.Remove((returnSQL.Length-3), 3);
				}

				//and 검색 여부
				string[] args_and = sEscapeSql(sInputValue.ToUpper()).Split('&');
				// "a&b" builds the same shape joined with "and"; an input holding both separators
				// adds both sets of clauses.
				if(args_and.Length > 1)
				{
					foreach(string s_and in args_and)
					{
						returnSQL = returnSQL + " and " + sFieldName + " like '%" + s_and + "%' ";
					}
				}

				//and 검색, or 검색 둘다 아닐때는 처음 문자로 간주
				if(returnSQL.Trim().Length == 0)
				{
					// With neither separator, e.g. "a", the result is "F like '%A%'" without
					// parentheses.
					returnSQL = sFieldName + " like '%" + args_or[0] + "%'";
				}
				else
				{
					if(returnSQL.StartsWith(" or "))
					{
						returnSQL = returnSQL.Remove(0, 4);//or 공백
					}
					else if(returnSQL.StartsWith(" and "))
					{
						returnSQL = returnSQL.Remove(0, 5);//and 공백
					}
					returnSQL = "(" + returnSQL + ")";
				}

				// Every non-empty result starts with "and ", ready to be appended to a WHERE text.
				returnSQL = "and " + returnSQL;
			}

			return returnSQL;
		}
		#endregion




		#region 이벤트
		/// <summary>
		/// 전체 게시물 검색
		/// </summary>
		private void imgbtn_start_find_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// One connection serves the board list and every per-board reader; the finally block
			// disposes it on success and on failure.
			SqlConnection sqlConn = null;
			try
			{
				//검색 결과를 만들 테이블
				DataTable dt_rslt = new DataTable("TblFindAll");
				dt_rslt.Columns.Add("board_name", typeof(string));
				dt_rslt.Columns.Add("subject", typeof(string));
				dt_rslt.Columns.Add("write_date", typeof(string));

				DBUtil.DBConnection(ref sqlConn);

				//게시판 리스트
				DataSet ds_board_list = SqlHelper.ExecuteDataset(sqlConn, CommandType.Text, AdminQryLib.GetBoardTableListWithName());
				DataTable dt_board_list = ds_board_list.Tables[0];

				
				
				
				string s_limit = string.Empty;
				int n_limit;
				// A limit is added only when an item is selected, its value is not "0" and it
				// parses as an integer; e.g. "100" gives "top 100", otherwise each query has no
				// limit.
				if(ddl_top_limit.SelectedIndex > -1 && ddl_top_limit.SelectedValue.Trim() != "0"
					&& int.TryParse(ddl_top_limit.SelectedValue.Trim(), out n_limit))
				{
					s_limit = "top " + n_limit.ToString();
				}

				foreach(DataRow dr_board in dt_board_list.Rows)
				{
					// Column 0 is a table name, used as alias a next to the member subquery as
					// alias b, so the WHERE text's a.guest_no and b.guest_no resolve.
					SqlDataReader dr_board_obj = SqlHelper.ExecuteReader(sqlConn, CommandType.Text, AdminQryLib.GetFindAllQry(
						dr_board[0].ToString() + " a, " + sGetFromStr() + " b", s_limit, sGetWhereStr()));
					
					// The board number is the third "_"-separated part of the table name, e.g.
					// "x_y_z" gives "z"; a name with fewer parts throws, and the catch reports it.
					string s_board_no = dr_board[0].ToString().Split('_')[2];

					while(dr_board_obj.Read())
					{
						DataRow dr = dt_rslt.NewRow();
						dr["board_name"] = dr_board[1].ToString();
						// The subject is HTML-encoded inside a link that opens the post's view
						// page by its idx_no in a new window.
						dr["subject"] = "<a href='" + NBUtil.GetBoardTransLink(s_board_no, "VIEW", "", "", "", "", dr_board_obj["idx_no"].ToString(), "", "")
							+ "' target='_blank'>" + HttpUtility.HtmlEncode(dr_board_obj["subject"].ToString())
							+ "</a>";
						dr["write_date"] = dr_board_obj["write_date"];
						dt_rslt.Rows.Add(dr);		
					}
					sqlConn.Close();
				}

				dFindAll.DataSource = dt_rslt;
				dFindAll.DataBind();
			}
			catch(Exception ex)
			{
				// Any query or parse error stops the search and is shown as an alert, and the grid
				// is not rebound.
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref sqlConn);
			}
		}
		#endregion
	}
}
