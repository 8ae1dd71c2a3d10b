/*
 * Lets the logged-in user write a memo and lists the memos they have sent, each with a delete
 * button. A tid or gno query value prefills the recipient ID; gno also looks up the ID and locks
 * the box. Sending resolves the recipient's guest number from the ID and inserts a row with
 * rcv_chk '0'. Deleting marks the row '5', or removes it when the recipient has already deleted it
 * ('6', set by MemoRcv). The list and its buttons are rebuilt on every load so their clicks can be
 * dispatched.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.Odbc;

using System.Net.Sockets;


using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;

using PelmeLor;
using BoardLib;

namespace PelmeLor.Common
{
	/// <summary>
	/// MemoSend에 대한 요약 설명입니다.
	/// </summary>
	public class MemoSend : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Image imgTitles;
		protected System.Web.UI.WebControls.TextBox txtSendTarID;
		protected System.Web.UI.WebControls.TextBox txtSendMsgTitle;
		protected System.Web.UI.WebControls.TextBox txtSendMsgCont;
		protected System.Web.UI.WebControls.ImageButton btnMemoSend;
		protected System.Web.UI.HtmlControls.HtmlTable tblSendMemoList;

		/// <summary>
		/// Holds the gno query value only when one was supplied; it is otherwise passed straight to
		/// GetGnoToMemId.
		/// </summary>
		private string sGno;

		/// <summary>
		/// Any exception, including the not-logged-in case, clears the response, shows the message
		/// and closes the window. The order matters: the recipient box is filled before the sent
		/// list is bound.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				// 로그인 상태인지 체크 한다.
				if(BoardLib.NBUtil.isLogin())
				{
					BindTarValue();
					SendDataBind();
				}
				else
				{
					throw new Exception("로그인해 주세요.");
				}
			}
			catch(Exception ex)
			{
				this.Response.Clear();
				BoardLib.NBCmnUtil.ViewMsgAndClose(this.Page, ex.Message);
				return;
			}
		}

		private void BindTarValue()
		{
			// tid is applied only on the first load, so a postback keeps whatever the user typed.
			if(!IsPostBack && !BoardLib.NBUtil.StrEmptyChk(this.Request.QueryString["tid"]))
			{
				txtSendTarID.Text = this.Request.QueryString["tid"];
			}

			// gno is handled on every request, postbacks included, so the looked-up ID and the
			// read-only lock are reapplied each time.
			if(!BoardLib.NBUtil.StrEmptyChk(this.Request.QueryString["gno"]))
			{
				sGno = this.Request.QueryString["gno"];

				// gno 로 ID 빼오기
				GetGnoToMemId(sGno);
			}
		}

		/// <summary>
		/// Fetches mem_id for the guest number. When it is non-empty, the recipient box is filled,
		/// made read-only and greyed.
		/// </summary>
		private void GetGnoToMemId(string sGno)
		{
			SqlConnection sqlConn = null;
			
			try
			{
				// DB 연결
				DBUtil.DBConnection(ref sqlConn);

				string sQry = "select mem_id from nb_memberdata where guest_no = '" + sGno.Replace("'", "''") + "'";
				string sMemId = SqlHelper.ExecuteScalar(sqlConn, CommandType.Text, sQry).ToString();

				if(sMemId != null && !BoardLib.NBUtil.StrEmptyChk(sMemId))
				{
					txtSendTarID.Text = sMemId;
					txtSendTarID.ReadOnly = true;
					txtSendTarID.BackColor = Color.FromName("#f5f5f5");
				}
			}
			catch(Exception ex)
			{
				this.Response.Write(ex.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref sqlConn);	//	DB연결 종료					
			}
		}

		#region 웹 디자이너에서 생성한 코드
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET 웹 폼 디자이너에		필요합니다.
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
			this.btnMemoSend.Click += new System.Web.UI.ImageClickEventHandler(this.btnMemoSend_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region 메모 관련 함수
		#region 보낸 메모 DataBinding
		/// <summary>
		/// Rebuilds the sent list. Each memo adds three rows: a separator, a header with the delete
		/// button, and the encoded subject and body. There is no read or reply button here.
		/// </summary>
		private void SendDataBind()
		{
			// 객체 초기화
			tblSendMemoList.Rows.Clear();
			HtmlTableRow hTR;
			HtmlTableCell hTD;

			SqlConnection sqlConn = null;
			
			try
			{
				// DB 연결
				DBUtil.DBConnection(ref sqlConn);

				//DB 내용 구하기

				// DATASET 생성
				StringWriter sWriter = new StringWriter();
				sWriter.WriteLine("SELECT ");
				sWriter.WriteLine("	b.send_guest_no, b.send_date, b.memo_subject, b.memo_cont, b.rcv_chk, a.mem_id ");
				sWriter.WriteLine("FROM ");
				sWriter.WriteLine("	NB_MemberData a, NB_MemoData b ");
				sWriter.WriteLine("where ");
				// Joining on the recipient makes mem_id the recipient's ID. Rows marked '5'
				// (deleted by this sender) are hidden, while '6' still shows on this side.
				sWriter.WriteLine("	a.guest_no = b.rcv_guest_no AND b.rcv_chk IN ('0', '1', '6') AND b.send_guest_no = " + DBUtil.QryConvStr(this.Server.UrlDecode(this.Request.Cookies["MBNO"].Value), false) + "");
				sWriter.WriteLine("ORDER BY send_date desc");

				DataSet ds = SqlHelper.ExecuteDataset(sqlConn, CommandType.Text, sWriter.ToString());

				DataTable dtContent = ds.Tables[0];

				// The connection is closed once the DataSet is filled; the finally block disposes
				// it.
				sqlConn.Close();
				
				if(dtContent.Rows.Count > 0)
				{
					StringBuilder sHT;
					StringBuilder sHC;
					string sKey;
					LinkButton lBtn;
					int iCnt = 0;

					foreach(DataRow row in dtContent.Rows)
					{
						hTR = new HtmlTableRow();
						hTD = new HtmlTableCell();
						hTD.Height = "1";
						hTD.BgColor = "#eaeaea";
						hTR.Cells.Add(hTD);
						tblSendMemoList.Rows.Add(hTR);

						// Send Info
						sHT = new StringBuilder();
						if(row["rcv_chk"].ToString() == "0")
						{
							sHT.Append("<span class=\"send_rcv_unchk\">미확인</span>");
						}
						else
						{
							sHT.Append("<span class=\"send_rcv_chk\">확인</span>");
						}
						sHT.Append(" <span class=\"send_msg_id\">" + row["send_date"].ToString() + "</span>에 <span class=\"send_msg_id\">" + row["mem_id"].ToString() + "</span>님 에게 발송");

						sHC = new StringBuilder();
						sHC.Append("<span class=\"msg_title\">" + this.Server.HtmlEncode(row["memo_subject"].ToString()) + "</span><br>");
						sHC.Append(this.Server.HtmlEncode(row["memo_cont"].ToString()).Replace("\r\n", "<br>"));


						hTR = new HtmlTableRow();
						// The cookie number stands in the guest-number segment; the query's filter
						// makes it equal to each row's send_guest_no.
						sKey = sGetMemoKey("ChgState" + iCnt.ToString() + "_" + row["rcv_chk"].ToString(), this.Server.UrlDecode(this.Request.Cookies["MBNO"].Value), row["send_date"].ToString());
						lBtn = new LinkButton();
						lBtn.Text = "[X]";
						lBtn.Attributes["title"] = "삭제";
						lBtn.ID = sKey;
						lBtn.Click += new System.EventHandler(this.MemoDelete_Click);

						hTD = new HtmlTableCell();
						hTD.Height = "22";	//	메시지 개별 명찰
						hTD.InnerHtml = sHT.ToString();
						hTD.Controls.Add(lBtn);
						hTR.Cells.Add(hTD);
						tblSendMemoList.Rows.Add(hTR);

						// Cont Info
						hTR = new HtmlTableRow();
						hTD = new HtmlTableCell();
						hTD.Attributes["class"] = "msg_body";
						hTD.InnerHtml = sHC.ToString();
						hTR.Cells.Add(hTD);
						tblSendMemoList.Rows.Add(hTR);

						iCnt++;
					}
				}
				else
				{
					//데이터가 없을 경우
					hTR = new HtmlTableRow();
					hTD = new HtmlTableCell();
					hTD.Height = "40";
					hTD.Align = "center";
					// The empty-list row reuses the same text as the received page.
					hTD.InnerHtml = "받은 메시지가 없습니다.";
					hTR.Cells.Add(hTD);
					tblSendMemoList.Rows.Add(hTR);
				}
			}
			catch(Exception ex)
			{
				this.Response.Write(ex.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref sqlConn);	//	DB연결 종료					
			}
		}
		#endregion

		#region 메모 삭제 관련
		/// <summary>
		/// Segment [1] of the ID is the row's rcv_chk, [2] the sender's number and [3] the stamp,
		/// following the "ChgState&lt;n&gt;_&lt;rcv_chk&gt;_&lt;number&gt;_&lt;stamp&gt;" layout.
		/// </summary>
		private void MemoDelete_Click(object sender, System.EventArgs e)
		{
			//rcv_chk = 5 //수신정보삭제(발송자)
			//rcv_chk = 6 //수신정보삭제(수신자)
			LinkButton lBtn = (LinkButton) sender;

			string sRi01time = lBtn.ID;
			string[] arrRi01time;
			arrRi01time = sRi01time.Split('_');

			DoMemoDel(arrRi01time[2], arrRi01time[3], arrRi01time[1]);

			// The list is rebuilt now; DoMemoDel has also queued a redirect back to this page.
			SendDataBind();
		}

		/// <summary>
		/// Matches the memo by sender number and send time to the second, rebuilding "yyyy-MM-dd
		/// HH:mm:ss" from the 14-digit stamp to compare against CONVERT style 20.
		/// </summary>
		private void DoMemoDel(string sMbNo, string sSendDate, string sRcvChk)
		{
			string sPrm = sSendDate.Substring(0, 4) + "-" + sSendDate.Substring(4, 2) + "-" + sSendDate.Substring(6, 2) + " ";
			sPrm += sSendDate.Substring(8, 2) + ":" + sSendDate.Substring(10, 2) + ":" + sSendDate.Substring(12, 2);
			
			string sQry = string.Empty;
			string sSafeMbNo = sMbNo.Replace("'", "''");

			// When the recipient has already deleted the memo ('6'), the row is removed, and the
			// UPDATE after it matches nothing.
			if(sRcvChk == "6")
			{
				sQry = "DELETE NB_MemoData WHERE send_guest_no = '" + sSafeMbNo + "' and CONVERT(varchar, send_date, 20) = '" + sPrm + "' \r\n";
			}
			
			// Otherwise the row is only marked '5'. It disappears from this list but stays in the
			// recipient's list, which includes '5'.
			sQry += "UPDATE NB_MemoData SET rcv_chk = '5' WHERE send_guest_no = '" + sSafeMbNo + "' and CONVERT(varchar, send_date, 20) = '" + sPrm + "'";

			SqlConnection sqlConn = null;
			
			try
			{
				// DB 연결
				DBUtil.DBConnection(ref sqlConn);

				SqlHelper.ExecuteNonQuery(sqlConn, CommandType.Text, sQry);

				// Passing false keeps the response running, so the finally block disposes the
				// connection before the browser reloads.
				this.Response.Redirect("MemoSend.aspx", false);
			}
			catch(Exception ex)
			{
				// 실패 했을 경우 
				// Alert 띄운다. 
				BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref sqlConn);	//	DB연결 종료					
			}
		}
		#endregion

		#region 메모 삭제/읽음확인/답장쓰기 관련 함수
		/// <summary>
		/// Same key layout as on the received page: "&lt;prefix&gt;_&lt;guest
		/// number&gt;_&lt;yyyyMMddHHmmss&gt;".
		/// </summary>
		private string sGetMemoKey(string sPreText, string sKeyMbNo, string sKeyDateTime)
		{
			string sR = "";
			DateTime dtKeyDate = DateTime.Parse(sKeyDateTime);
			sR = sPreText + "_" + sKeyMbNo + "_" + dtKeyDate.ToString("yyyyMMddHHmmss");

			return sR;
		}
		#endregion

		#region 메모 보내기 관련 함수
		/// <summary>
		/// The recipient, subject and body are checked in that order, and the first empty one stops
		/// the send with an alert. The recipient ID is then resolved to a guest number before
		/// anything is inserted.
		/// </summary>
		private void btnMemoSend_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if(txtSendTarID.Text.Trim() == string.Empty)
			{
				BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, "메모를 받을 사람 ID를 입력해 주세요.");
				return;
			}
				
			if(txtSendMsgTitle.Text.Trim() == string.Empty)
			{
				BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, "전달할 메모의 제목을 입력해 주세요.");
				return;
			}

			if(txtSendMsgCont.Text.Trim() == string.Empty)
			{
				BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, "전달할 메모의 내용을 입력해 주세요.");
				return;
			}

			//w_guest_no 빼오고
			string sQry = "SELECT isNull(guest_no, '') as guest_no FROM NB_MemberData WHERE mem_id = '" + txtSendTarID.Text.Trim().Replace("'", "''") + "'";
			object sRV = null;
			string sGuestNo = "";

			SqlConnection sqlConn = null;
			
			try
			{
				// DB 연결
				DBUtil.DBConnection(ref sqlConn);

				sRV = SqlHelper.ExecuteScalar(sqlConn, CommandType.Text, sQry);
				// A missing member or an empty guest number throws, and the catch shows the
				// message as an alert.
				if(sRV != null && !BoardLib.NBUtil.StrEmptyChk(sRV.ToString()))
				{
					sGuestNo = sRV.ToString();

					// getdate() stamps send_date, and that value together with the sender's cookie
					// number is what the delete and state keys later identify the memo by. rcv_chk
					// starts at '0', unread.
					sQry = "INSERT INTO NB_MemoData (send_guest_no, send_date, memo_subject, memo_cont, rcv_guest_no, rcv_chk) VALUES (";
					sQry += "'" + this.Server.UrlDecode(this.Request.Cookies["MBNO"].Value).Replace("'", "''") + "', " + "getdate()" + ", '" + txtSendMsgTitle.Text.Trim().Replace("'", "''") + "'," ;
					sQry += "'" + txtSendMsgCont.Text.Trim().Replace("'", "''") + "'," ;
					sQry += "'" + sGuestNo + "', " + "'0'" + ")";

					// When at least one row is inserted, a confirmation alert is queued and the
					// page redirects to itself, which clears the form and refreshes the list.
					if(SqlHelper.ExecuteNonQuery(sqlConn, CommandType.Text, sQry) > 0)
					{
						BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, "메모가 발송 되었습니다.");
						this.Response.Redirect("MemoSend.aspx", false);
					}
					else
					{
						BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, "메모 발송중 오류가 발생 했습니다.");
					}
				}
				else
				{
					throw new Exception("입력하신 ID는 없는 ID입니다.");
				}
			}
			catch(Exception ex)
			{
				// 실패 했을 경우 
				// Alert 띄운다. 
				BoardLib.NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
				return;
			}
			finally
			{
				DBUtil.DBConnDispose(ref sqlConn);	//	DB연결 종료					
			}
		}
		#endregion
		#endregion
	}
}
