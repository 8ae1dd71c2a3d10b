/*
 * Shows per-board posting statistics for one month inside the BoardMng admin page: five totals and
 * a daily bar chart of posts and hits. On first request the board list is bound, the month is set
 * to the current one, GetBoardReport fills the total literals and MonthViewDayRender draws the
 * chart. The month label carries the selected month across postbacks. The month links and the
 * board drop-down copy or shift that month into pbSelMonth and then rerun GetBoardReport and
 * MonthViewDayRender in that order, because the chart scales against the month totals that
 * GetBoardReport writes into the literals.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.SqlClient;

using BoardLib;

namespace SydeNix.Body.MngPages.Report
{
	public class BoardReport : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Label lblCurrMonth;
		protected System.Web.UI.WebControls.LinkButton lnkPrevMonth;
		protected System.Web.UI.WebControls.LinkButton lnkNextMonth;
		protected System.Web.UI.HtmlControls.HtmlTable tblMonthView;
		protected System.Web.UI.WebControls.DropDownList ddlBoardList;
		protected System.Web.UI.WebControls.Literal ltrTotalCount;
		protected System.Web.UI.WebControls.Literal ltrTodayWrite;
		protected System.Web.UI.WebControls.Literal ltrTodayRead;
		protected System.Web.UI.WebControls.Literal ltrMonthWrite;
		protected System.Web.UI.WebControls.Literal ltrMonthRead;


		// 페이지 변수 선언
		private BoardMng.BoardMng objParentPage;
		/// <summary>
		/// Holds the selected month as "yyyy.MM". Because it is a plain field it starts empty on
		/// every postback, so the handlers restore it from lblCurrMonth before querying.
		/// </summary>
		public string pbSelMonth = "";

		// 결과 차트 데이터
		private DataTable dtMonthWrite = null;
		/// <summary>
		/// Both tables are filled by MonthViewLoad and disposed by MonthViewUnLoad after each chart
		/// render.
		/// </summary>
		private DataTable dtMonthRead = null;


		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				this.objParentPage = (BoardMng.BoardMng)this.Parent.Page;

				//페이지 로드
				NBAdminUtil.view_pagetitle((Label)objParentPage.FindControl("lbl_page_name"), "게시판 통계", false);

				if(!this.IsPostBack)
				{
					// 게시판 리스트 바인딩
					this.DoBoardListBind();

					//통계의 현재 년월을 셋팅
					pbSelMonth			= System.DateTime.Now.ToString("yyyy.MM");

					//view current month
					lblCurrMonth.Text	= pbSelMonth;

					//통계 정보 표시
					GetBoardReport();

					//그래프 표시
					MonthViewDayRender();
				}
				
			}
			catch(Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
		}
		private void DoBoardListBind()
		{
			// 필드 쿼리문
			string qry = "select board_no, board_name from nb_boardset order by board_no asc";
			
			SqlConnection	dbConn	= null; // DB연결 객체

			try
			{
				//데이타 베이스 연결
				DBUtil.DBConnection(ref dbConn);

				DataSet ds = SqlHelper.ExecuteDataset(dbConn, CommandType.Text, qry);
				if (ds != null)
				{
					this.ddlBoardList.DataSource		= ds; //DataSet 을 바인딩
					this.ddlBoardList.DataTextField		= "board_name";
					this.ddlBoardList.DataValueField	= "board_no";
					this.ddlBoardList.DataBind();
				}
				// Selects the first board, which is the lowest board_no given the ascending order,
				// so the first report has a board to show.
				this.ddlBoardList.SelectedIndex			= 0;
			}
			catch(Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref dbConn);
			}
		}
		/// <summary>
		/// 해당 게시판에 대한 통계를 구함
		/// </summary>
		private void GetBoardReport()
		{
			StringWriter	sr = new StringWriter();

			if(this.ddlBoardList.SelectedIndex > -1)
			{
				// The board number selects the table: each board's posts live in nb_boarddata_
				// followed by that number.
				string	strBoardNo	= this.ddlBoardList.SelectedValue;

				sr.WriteLine("declare ");
				sr.WriteLine("	@total_count int, @today_write_count int, @today_read_count int, ");
				sr.WriteLine("	@month_write_count int, @month_read_count int	");

				sr.WriteLine("select @total_count = count(*) from nb_boarddata_{0}", strBoardNo);

				sr.WriteLine("select @today_write_count = count (*) ");
				sr.WriteLine("from nb_boarddata_{0} ", strBoardNo);
				// Style 102 turns a datetime into "yyyy.mm.dd" text, so this matches posts written
				// on the server's current day.
				sr.WriteLine("where convert (char(10), write_date, 102) = convert (char(10), getdate(), 102)");

				// This counts the hits on posts written today, not reads made today; the outer
				// isnull makes it 0 when no rows match.
				sr.WriteLine("select @today_read_count = isnull(sum (isnull (hit_cnt, 0)), 0) ");
				sr.WriteLine("from nb_boarddata_{0} ", strBoardNo);
				sr.WriteLine("where convert (char(10), write_date, 102) = convert (char(10), getdate(), 102)");

				sr.WriteLine("select @month_write_count = count (*) ");
				sr.WriteLine("from nb_boarddata_{0} ", strBoardNo);
				// The first seven characters of style 102 are "yyyy.mm", the same shape as
				// pbSelMonth.
				sr.WriteLine("where convert (char(7), write_date, 102) = '{0}'", this.pbSelMonth);

				sr.WriteLine("select @month_read_count = isnull(sum (isnull (hit_cnt, 0)), 0) ");
				sr.WriteLine("from nb_boarddata_{0} ", strBoardNo);
				sr.WriteLine("where convert (char(7), write_date, 102) = '{0}'", this.pbSelMonth);

				// The final select returns the five variables as one row, so the reader below
				// reads just that row.
				sr.WriteLine("select ");
				sr.WriteLine("	@total_count as total_count, @today_write_count as today_write_count, @today_read_count as today_read_count, ");
				sr.WriteLine("	@month_write_count as month_write_count, @month_read_count as month_read_count");

				
				SqlConnection	dbConn	= null; // DB연결 객체
				try
				{					
					//데이타 베이스 연결
					DBUtil.DBConnection(ref dbConn);

					SqlDataReader		dr		= SqlHelper.ExecuteReader(dbConn, CommandType.Text, sr.ToString());

					if(dr.Read())
					{
						// "#,0" adds thousands separators, and MonthViewDayRender strips the
						// commas before parsing these values back.
						this.ltrTotalCount.Text		= long.Parse(dr["total_count"].ToString()).ToString("#,0");
						this.ltrTodayWrite.Text		= long.Parse(dr["today_write_count"].ToString()).ToString("#,0");
						this.ltrTodayRead.Text		= long.Parse(dr["today_read_count"].ToString()).ToString("#,0");
						this.ltrMonthWrite.Text		= long.Parse(dr["month_write_count"].ToString()).ToString("#,0");
						this.ltrMonthRead.Text		= long.Parse(dr["month_read_count"].ToString()).ToString("#,0");
					}
				}
				catch(Exception ex)
				{
					NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
				}
				finally
				{
					DBUtil.DBConnDispose(ref dbConn);
				}
			}
		}
		/// <summary>
		/// Returns nVal as a percentage of nTotal, rounded to one decimal, and shows any nonzero
		/// value as at least 1. For example, nTotal 200 and nVal 30 gives 15. With nTotal 5000 and
		/// nVal 2 the result is 0.04, which rounds to 0.0 and is raised to 1 so the bar stays
		/// visible. A zero nVal returns 0 before any division.
		/// </summary>
		private double GetPercent(double nTotal, double nVal)
		{
			if(nVal != 0)
			{
				double nRes = nVal / nTotal * 100;
				double nRoundRes = Math.Round(nRes, 1);

				if(nRoundRes == 0)
					nRoundRes = 1;

				return nRoundRes;
			}
			else
				return 0;
		}
		/// <summary>
		/// 글 수와 조회수 월별 통계 차트 그리기
		/// </summary>
		private void MonthViewDayRender()
		{
			string	strBaseMonth	= this.pbSelMonth;
			string[] strBases		= strBaseMonth.Split(new char[] {'.'});
			string	curDt			= string.Empty;
			double	nWriteBar		= 0;
			double	nReadBar		= 0;

			//Months of the Year have September, April, June and November  = 30 days
			//all the rest have 31 days except, of course, February = 28 or 29
			int nDays				= DateTime.DaysInMonth(int.Parse(strBases[0]), int.Parse(strBases[1]));
			
			//현재 month 의 총 작성된 글 수
			double	nCurrMWriteCnt	= double.Parse(this.ltrMonthWrite.Text.Replace(",", ""));

			//현재 month 의 총 읽은 수
			double	nCurrMReadCnt	= double.Parse(this.ltrMonthRead.Text.Replace(",", ""));
				
			//둘 중 더 큰 값 비교 -> 총 막대 갯수로 사용
			double	nHighCnt		= 0;
			// Write and read bars share one scale, the larger monthly total. With 40 posts and 200
			// hits, a day with 10 posts draws a 5% bar and a day with 50 hits draws a 25% bar. A
			// single day cannot exceed its month, so widths stay at or below 100.
			if(nCurrMWriteCnt > nCurrMReadCnt)
				nHighCnt	= nCurrMWriteCnt;
			else
				nHighCnt	= nCurrMReadCnt;

			int		nWriteCnt		= 0;
			int		nReadCnt		= 0;

			//데이타
			this.MonthViewLoad();

			for(int i=1; i<=nDays; i++)
			{
				nWriteCnt		= 0;
				nReadCnt		= 0;

				// Builds "yyyy.MM.dd" with a zero-padded day so it matches the style-102 dt text
				// returned by MonthViewLoad. Days without rows keep their counts and bars at 0.
				curDt			= strBaseMonth + "." + i.ToString().PadLeft(2, '0');
				
				DataRow[] dr1	= dtMonthWrite.Select("dt = '" + curDt + "'");
				if(dr1.Length > 0)
				{
					// Column 1 is cnt, the day's post count.
					nWriteCnt	= int.Parse(dr1[0][1].ToString());
					nWriteBar	= this.GetPercent(nHighCnt, (double.Parse(dr1[0][1].ToString())));
				}
				else
					nWriteBar	= 0;

				DataRow[] dr2 = dtMonthRead.Select("dt = '" + curDt + "'");
				if(dr2.Length > 0)
				{
					nReadCnt	= int.Parse(dr2[0][1].ToString());
					nReadBar	= this.GetPercent(nHighCnt, (double.Parse(dr2[0][1].ToString())));
				}
				else
					nReadBar	= 0;

				//	글 수
				HtmlTableRow tblRow = null;
				tblRow = new HtmlTableRow();
				
				//날짜 표시
				HtmlTableCell dateRow	= new HtmlTableCell();
				// Spans the post row and the hits row that follow, so each day takes two table
				// rows.
				dateRow.RowSpan			= 2;
				dateRow.Align			= "center";
				dateRow.Width			= "90";
				dateRow.Attributes["class"]		= "graph_header_font";
				dateRow.InnerHtml		= curDt;
				tblRow.Cells.Add(dateRow);

				//글 수 타이틀
				HtmlTableCell subjRow = new HtmlTableCell();
				subjRow.Align			= "center";
				subjRow.Width			= "80";
				subjRow.Attributes["class"]		= "graph_title_font";
				subjRow.InnerHtml		= "작성 글";
				tblRow.Cells.Add(subjRow);
				
				//수에 따른 글 수 그래프 표시
				HtmlTableCell barOneCell	= new HtmlTableCell();
				barOneCell.Align			= "left";
				barOneCell.Attributes["class"]		= "graph_font";
				// The bar is a div whose width is the percentage from GetPercent, and its title
				// shows the exact count.
				barOneCell.InnerHtml		= "<div style='width : " + nWriteBar + "%' class='graph_color' title='" + nWriteCnt.ToString("#,0") + "개'><img src='../../Images/tran.gif' width='1' height='1' border='0'></div>";
				tblRow.Cells.Add(barOneCell);

				tblMonthView.Rows.Add(tblRow);


				//	읽은 수
				tblRow = new HtmlTableRow();
				
				//읽은 수 타이틀
				subjRow					= new HtmlTableCell();
				subjRow.Align			= "center";
				subjRow.Width			= "80";
				subjRow.Attributes["class"]		= "graph_title_font";
				subjRow.InnerHtml		= "읽은 수";
				tblRow.Cells.Add(subjRow);

				
				//수에 따른 읽은 수 그래프 표시
				barOneCell				= new HtmlTableCell();
				barOneCell.Align		= "left";
				barOneCell.Attributes["class"]	= "graph_font";
				barOneCell.InnerHtml	= "<div style='width : " + nReadBar + "%' class='graph_color2' title='" + nReadCnt.ToString("#,0") + "개'><img src='../../Images/tran.gif' width='1' height='1' border='0'></div>";
				tblRow.Cells.Add(barOneCell);

				tblMonthView.Rows.Add(tblRow);
			}
				
			MonthViewUnLoad();
		}
		private void MonthViewLoad()
		{
			StringWriter sr = new StringWriter();
			string strBoardNo = this.ddlBoardList.SelectedValue;

			// Two result sets come back in one batch: per-day post counts, then per-day summed
			// hit_cnt, read below as Tables[0] and Tables[1].
			sr.WriteLine("select convert (char(10), write_date, 102) as dt, count (write_date) as cnt");
			sr.WriteLine("from nb_boarddata_{0}", strBoardNo);
			sr.WriteLine("where convert (char(7), write_date, 102) = '{0}'", this.pbSelMonth);
			sr.WriteLine("group by convert (char(10), write_date, 102)");
			sr.WriteLine("order by convert (char(10), write_date, 102) asc");

			sr.WriteLine("select convert (char(10), write_date, 102) as dt, sum (hit_cnt) as cnt");
			sr.WriteLine("from nb_boarddata_{0}", strBoardNo);
			sr.WriteLine("where convert (char(7), write_date, 102) = '{0}'", this.pbSelMonth);
			sr.WriteLine("group by convert (char(10), write_date, 102)");
			sr.WriteLine("order by convert (char(10), write_date, 102) asc");

			SqlConnection dbConn = null;
			try
			{
				//데이타 베이스 연결
				DBUtil.DBConnection(ref dbConn);

				DataSet ds = SqlHelper.ExecuteDataset(dbConn, CommandType.Text, sr.ToString());

				if (ds != null)
				{
					dtMonthWrite	= ds.Tables[0];
					dtMonthRead		= ds.Tables[1];
				}

			}
			catch(Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref dbConn);
			}
		}
		private void MonthViewUnLoad()
		{
			if(dtMonthWrite != null)
				dtMonthWrite.Dispose();

			if(dtMonthRead != null)
				dtMonthRead.Dispose();
		}

		/// <summary>
		/// 이전달로 이동
		/// </summary>
		private void lnkPrevMonth_Click(object sender, System.EventArgs e)
		{
			this.MoveMonth(-1);
		}
		/// <summary>
		/// 다음달로 이동
		/// </summary>
		private void lnkNextMonth_Click(object sender, System.EventArgs e)
		{
			this.MoveMonth(1);
		}
		/// <summary>
		/// 월 이동
		/// </summary>
		/// <param name="nMove">이동할 달</param>
		private void MoveMonth(int nMove)
		{
			string	strMonth = this.lblCurrMonth.Text;
			// Parsed as the first day of the displayed month, so AddMonths steps by whole months
			// across year boundaries.
			DateTime dtMonth = DateTime.Parse(strMonth + ".01");

			//월 표시 변경
			this.pbSelMonth	= dtMonth.AddMonths(nMove).ToString("yyyy.MM");
			this.lblCurrMonth.Text = this.pbSelMonth;

			//redraw
			this.ddlBoardList.SelectedIndex	= this.ddlBoardList.SelectedIndex;
			GetBoardReport();

			this.MonthViewDayRender();
		}


		#region Web Form 디자이너에서 생성한 코드
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 이 호출은 ASP.NET Web Form 디자이너에 필요합니다.
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.ddlBoardList.SelectedIndexChanged	+= new System.EventHandler(this.ddlBoardList_SelectedIndexChanged);
			this.lnkPrevMonth.Click		+= new System.EventHandler(this.lnkPrevMonth_Click);
			this.lnkNextMonth.Click		+= new System.EventHandler(this.lnkNextMonth_Click);
			this.Load					+= new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void ddlBoardList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// pbSelMonth is empty on a postback, so the displayed month is copied back before the
			// report is rebuilt for the new board.
			this.pbSelMonth	= this.lblCurrMonth.Text;
			GetBoardReport();

			MonthViewDayRender();
		}
	}
}
