/*
 * Builds a member statistics view for one month: headline counts of members and logins, plus a
 * per-day bar chart of joins and logins. On first load the month is the current one, and the
 * previous/next links shift it by one month. The month is read back from the label on each move,
 * because the plain field is not kept between requests. Every refresh runs GetMemReport before
 * MonthViewDayRender, since the chart takes its scale from the monthly totals that GetMemReport
 * writes into the literals. MonthViewDayRender fills the two shared per-day tables through
 * MonthViewLoad, adds two table rows per day and then disposes the tables through MonthViewUnLoad.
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
using System.Data.SqlClient;
using BoardLib;

namespace SydeNix.Body.MngPages.Report
{
	public class MemberReport : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Literal ltrTotalMemCount;
		protected System.Web.UI.WebControls.Literal ltrTodayJoin;
		protected System.Web.UI.WebControls.Literal ltrTodayContact;
		protected System.Web.UI.WebControls.Literal ltrMonthJoin;
		protected System.Web.UI.WebControls.Literal ltrMonthContact;
		protected System.Web.UI.HtmlControls.HtmlTable tblMonthView;
		protected System.Web.UI.WebControls.Label lblCurrMonth;
		protected System.Web.UI.WebControls.LinkButton lnkPrevMonth;
		protected System.Web.UI.WebControls.LinkButton lnkNextMonth;

		/// <summary>
		/// Selected month as "yyyy.MM". SQL style 102 renders dates as yyyy.mm.dd, so the first 7
		/// characters of a converted date match this text.
		/// </summary>
		public string		pbSelMonth;
		/// <summary>
		/// Per-day result sets, filled by MonthViewLoad and used only during one MonthViewDayRender
		/// call.
		/// </summary>
		DataTable			dtMonthJoin = null;
		DataTable			dtMonthContact = null;
		BoardMng.BoardMng	objParentPage;

		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				// The host page must be a BoardMng page, or this cast throws and the catch shows
				// the message as an alert.
				objParentPage = (BoardMng.BoardMng)this.Parent.Page;
				NBAdminUtil.view_pagetitle((Label)objParentPage.FindControl("lbl_page_name"), "회원 통계", false);
				// On postback the month comes from MoveMonth instead, via the label text.
				if( !IsPostBack )
				{
					pbSelMonth = DateTime.Now.ToString("yyyy.MM");
					lblCurrMonth.Text = pbSelMonth;
					GetMemReport();
					MonthViewDayRender();
				}
			}
			catch( Exception err )
			{
				NBCmnUtil.ViewAlertMsg(this.Page, err.Message);
			}
		}

		/// <summary>
		/// Doubles each single quote so the month text stays inside its SQL string literal; null
		/// yields an empty literal.
		/// </summary>
		private static string SqlEsc(string strVal)
		{
			return strVal == null ? "" : strVal.Replace("'", "''");
		}

		private void GetMemReport()
		{
			// Runs as one batch: each count goes into a variable, and a final select returns all
			// five as a single row.
			StringWriter	strSql = new StringWriter();

			strSql.WriteLine("declare ");
			strSql.WriteLine("	@total_count int, @today_join_count int, @today_contact_count int, ");
			strSql.WriteLine("	@month_join_count int, @month_contact_count int	");
			// 전체 가입자
			strSql.WriteLine("select @total_count = count (*) ");
			strSql.WriteLine("from nb_memberdata ");
			strSql.WriteLine("where guest_no != '000000'");
			// 금일 가입자
			strSql.WriteLine("select @today_join_count = count (*) ");
			strSql.WriteLine("from nb_memberdata ");
			// The "today" figures always use the server date, whatever month is selected.
			strSql.WriteLine("where guest_no != '000000' and convert (char(10), join_time, 102) = convert (char(10), getdate(), 102)");
			// 금일 접속자
			strSql.WriteLine("select @today_contact_count = isnull(mem_login, 0) ");
			strSql.WriteLine("from NB_Log ");
			strSql.WriteLine("where log_date = convert (char(10), getdate(), 102)");
			// 당월 가입자
			strSql.WriteLine("select @month_join_count = count (*) ");
			strSql.WriteLine("from nb_memberdata ");
			// Style 102 cut to char(7) gives yyyy.mm, which is compared with the selected month.
			strSql.WriteLine("where guest_no != '000000' and convert (char(7), join_time, 102) = '" + SqlEsc(pbSelMonth) + "'");
			// 당월 접속자
			strSql.WriteLine("select @month_contact_count = sum (isnull(mem_login, 0)) ");
			strSql.WriteLine("from NB_Log ");
			strSql.WriteLine("where substring (log_date, 1, 7) = '" + SqlEsc(pbSelMonth) + "'");

			strSql.WriteLine("select ");
			// isnull turns an empty sum or a missing log row into 0, so every column parses as a
			// number below.
			strSql.WriteLine("	isnull(@total_count, 0) as total_count, isnull(@today_join_count, 0) as today_join_count, isnull(@today_contact_count, 0) as today_contact_count, ");
			strSql.WriteLine("	isnull(@month_join_count, 0) as month_join_count, isnull(@month_contact_count, 0) as month_contact_count");
			SqlConnection		conn = null;
			try
			{
				DBUtil.DBConnection(ref conn);
				SqlDataReader		sRd = SqlHelper.ExecuteReader(conn, CommandType.Text, strSql.ToString());
				if( sRd.Read() )
				{
					// Formats with group separators, e.g. 12345 becomes "12,345";
					// MonthViewDayRender strips the commas again.
					ltrTotalMemCount.Text	= long.Parse(sRd["total_count"].ToString()).ToString("#,0");
					ltrTodayJoin.Text		= long.Parse(sRd["today_join_count"].ToString()).ToString("#,0");
					ltrTodayContact.Text	= long.Parse(sRd["today_contact_count"].ToString()).ToString("#,0");
					ltrMonthJoin.Text		= long.Parse(sRd["month_join_count"].ToString()).ToString("#,0");
					ltrMonthContact.Text	= long.Parse(sRd["month_contact_count"].ToString()).ToString("#,0");
				}
			}
			catch( Exception err )
			{
				NBCmnUtil.ViewAlertMsg(this.Page, err.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref conn);
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Designer 지원에 필요한 메서드입니다.
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{    
			this.lnkPrevMonth.Click	+= new EventHandler(lnkPrevMonth_Click);
			this.lnkNextMonth.Click	+= new EventHandler(lnkNextMonth_Click);

			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Bar width for a day as a percentage of nTotal, rounded to one decimal.
		/// </summary>
		private double GetPercent(double nTotal, double nVal)
		{
			double		dPercent;

			dPercent = (nVal / nTotal) * 100;
			dPercent = Math.Round(dPercent, 1);
			// A tiny share such as 2 of 5000 (0.04, rounded to 0) becomes 1, so a day with data
			// keeps a bar at least 1% wide.
			if( dPercent == 0 )	dPercent = 1;

			return dPercent;
		}

		private void MonthViewDayRender()
		{
			// DaysInMonth needs the year and month as numbers, so the "yyyy.MM" text is split on
			// the dot.
			string	[]strDate = pbSelMonth.Split('.');
			string	strValDt = "";
			double	dJoinPercent = 0;
			double	dContactPercent = 0;
			int		nDaysInMonth = DateTime.DaysInMonth(int.Parse(strDate[0]), int.Parse(strDate[1]));
			// Reads back the monthly totals that GetMemReport displayed, so it must run first.
			double	dJoinTotalCount = double.Parse(ltrMonthJoin.Text.Replace(",", ""));
			double	dContactTotalCount = double.Parse(ltrMonthContact.Text.Replace(",", ""));
			double	dMonthTotal = 0;

			// Both bars share the larger of the two totals as 100%, which keeps join and login
			// bars on one scale.
			if( dJoinTotalCount > dContactTotalCount )				dMonthTotal = dJoinTotalCount;					else	dMonthTotal = dContactTotalCount;

			MonthViewLoad();
			for(int i=1; i<=nDaysInMonth; i++)
			{
				int		nJoinCount=0, nContactCount=0;

				// Builds "yyyy.MM.dd" with a two-digit day, the same text as the dt column of both
				// result sets.
				strValDt = pbSelMonth + "." + i.ToString().PadLeft(2, '0');
				DataRow	[]drs = dtMonthJoin.Select("dt = '" + strValDt + "'");

				if( drs.Length > 0 )
				{
					// Column 1 is cnt. A day with no row keeps a count of 0 and a width of 0.
					nJoinCount = int.Parse(drs[0][1].ToString());
					dJoinPercent = GetPercent(dMonthTotal, double.Parse(drs[0][1].ToString()));
				}
				else
				{
					dJoinPercent = 0;
				}

				drs = dtMonthContact.Select("dt = '" + strValDt + "'");
				if( drs.Length > 0 )
				{
					nContactCount = int.Parse(drs[0][1].ToString());
					dContactPercent = GetPercent(dMonthTotal, double.Parse(drs[0][1].ToString()));
				}
				else
				{
					dContactPercent = 0;
				}

				HtmlTableRow		objRow = null;
				HtmlTableCell		objCell = null;

				objRow		= new HtmlTableRow();
				objCell		= new HtmlTableCell();
				// The date cell spans both rows, so the second row for a day has only a label and
				// a bar.
				objCell.RowSpan = 2;
				objCell.Align = "center";
				objCell.Width = "90";
				objCell.Attributes["class"]		= "graph_header_font";
				objCell.InnerHtml		= strValDt;
				objRow.Cells.Add(objCell);

				objCell			= new HtmlTableCell();
				objCell.Align	= "center";
				objCell.Width	= "80";
				objCell.Attributes["class"]		= "graph_title_font";
				objCell.InnerHtml		= "가입자";
				objRow.Cells.Add(objCell);

				objCell = new HtmlTableCell();
				objCell.Align = "left";
				objCell.Attributes["class"]		= "graph_font";
				// The bar is a div sized by the percentage, and its tooltip shows the exact count.
				objCell.InnerHtml		= "<div style='width : " + dJoinPercent.ToString() + "%' class='graph_color' title='" + nJoinCount.ToString("#,0") + "명'><img src='../../Images/tran.gif' width='1' height='1' border='0'></div>";
				objRow.Cells.Add(objCell);

				tblMonthView.Rows.Add(objRow);

				objRow		= new HtmlTableRow();
				objCell		= new HtmlTableCell();
				objCell.Align	= "center";
				objCell.Width	= "80";
				objCell.Attributes["class"]		= "graph_title_font";
				objCell.InnerHtml		= "접속자";
				objRow.Cells.Add(objCell);

				objCell			= new HtmlTableCell();
				objCell.Align	= "left";
				objCell.Attributes["class"]		= "graph_font";
				objCell.InnerHtml		= "<div style='width : " + dContactPercent.ToString() + "%' class='graph_color2' title='" + nContactCount.ToString("#,0") + "명'><img src='../../Images/tran.gif' width='1' height='1' border='0'></div>";
				objRow.Cells.Add(objCell);

				tblMonthView.Rows.Add(objRow);
			}
			
			// Rendering is done, so the per-day tables are released.
			MonthViewUnLoad();
		}

		/// <summary>
		/// Returns two result sets in one call: daily joins first, then daily logins.
		/// </summary>
		private void MonthViewLoad()
		{
			StringWriter	strSql = new StringWriter();

			//가입자수

			strSql.WriteLine("select convert (char(10), join_time, 102) as dt, count (join_time) as cnt");
			strSql.WriteLine("from nb_memberdata");
			strSql.WriteLine("where guest_no != '000000' and convert (char(7), join_time, 102) = '" + SqlEsc(pbSelMonth) + "'");
			strSql.WriteLine("group by convert (char(10), join_time, 102)");
			strSql.WriteLine("order by convert (char(10), join_time, 102) asc");

			// log_date is grouped and matched as text, so its rows line up with the yyyy.mm.dd
			// keys built when rendering.
			strSql.WriteLine("select log_date as dt, sum (isnull(mem_login, 0)) as cnt");
			strSql.WriteLine("from nb_log");
			strSql.WriteLine("where substring(log_date, 1, 7) = '" + SqlEsc(pbSelMonth) + "'");
			strSql.WriteLine("group by log_date");
			strSql.WriteLine("order by log_date asc");

			SqlConnection		conn = null;
			try
			{
				DBUtil.DBConnection(ref conn);

				// 데이터베이스에서 Data를 추출한다.
				DataSet		dSetMonthView = SqlHelper.ExecuteDataset(conn, CommandType.Text, strSql.ToString());
				if( dSetMonthView != null )
				{
					// The table order follows the order of the two selects above.
					dtMonthJoin = dSetMonthView.Tables[0];     // 가입자수
					dtMonthContact = dSetMonthView.Tables[1];     // 접속자수
				}
			}
			catch( Exception err )
			{
				NBCmnUtil.ViewAlertMsg(this.Page, err.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref conn);
			}
		}

		private void MonthViewUnLoad()
		{
			if( dtMonthJoin != null )		dtMonthJoin.Dispose();
			if( dtMonthContact != null )	dtMonthContact.Dispose();
		}

		private void lnkPrevMonth_Click(object sender, System.EventArgs e)
		{
			MoveMonth(-1);
		}
		private void lnkNextMonth_Click(object sender, System.EventArgs e)
		{
			MoveMonth(1);
		}

		private void MoveMonth(int nMove)
		{
			string		strCurrMonth = lblCurrMonth.Text;
			// Appends ".01" to form a parsable first day. AddMonths rolls the year, so month 01
			// moved by -1 gives month 12 of the year before.
			DateTime	dt = DateTime.Parse(strCurrMonth + ".01");
			pbSelMonth = dt.AddMonths(nMove).ToString("yyyy.MM");
			lblCurrMonth.Text = pbSelMonth;

			// Same order as on first load: the totals first, then the chart that depends on them.
			GetMemReport();
			MonthViewDayRender();
		}
	}
}
