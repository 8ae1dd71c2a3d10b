/*
 * Lists the memos the logged-in user has received and lets them delete, mark as read or reply to
 * each one. Every request rebuilds the list from NB_MemoData joined to NB_MemberData, creating
 * LinkButtons whose IDs encode a prefix, a state or counter, the sender's guest number and the
 * send time. The click handlers split that ID back apart and pass the pieces to DoChgState, which
 * rewrites rcv_chk and queues a redirect back to this page. The rcv_chk codes are shared with
 * MemoSend: that page's deletes set '5', and the delete here sets '6'.
 */
using System;
using System.Text;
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
	/// MemoRcv에 대한 요약 설명입니다.
	/// </summary>
	public class MemoRcv : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Image imgTitles;
		protected System.Web.UI.HtmlControls.HtmlTable tblRcvMemoList;
	
		/// <summary>
		/// This runs on every request, postbacks included. Binding here recreates the dynamic
		/// LinkButtons with the same IDs before ASP.NET raises postback events, so their Click
		/// handlers can fire. When the user is not logged in, nothing is bound; the page shows a
		/// message and closes.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 로그인 상태인지 체크 한다.
			if(BoardLib.NBUtil.isLogin())
			{
				RcvDataBind();
			}
			else
			{
				// Alert ( 창닫기, 부모창 재로딩)
				BoardLib.NBCmnUtil.ViewMsgAndClose(this.Page, "로그인해 주세요.");
				return;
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 메모 관련 함수
		#region 받은 메모 DataBinding
		/// <summary>
		/// Clears the table and fills it from one query. Each memo adds a 1-pixel grey separator
		/// row, a header row with the delete button, a body row and a button row. If the query
		/// returns no rows, a single "no messages" row is added instead.
		/// </summary>
		private void RcvDataBind()
		{
			// 객체 초기화
			tblRcvMemoList.Rows.Clear();
			HtmlTableRow hTR;
			HtmlTableCell hTD;

			SqlConnection sqlConn = null;
			
			try
			{
				// DB 연결
				DBUtil.DBConnection(ref sqlConn);

				// DATASET 생성
				StringWriter sWriter = new StringWriter();
				sWriter.WriteLine("SELECT ");
				sWriter.WriteLine("	b.send_guest_no, b.send_date, b.memo_subject, b.memo_cont, b.rcv_chk, a.mem_id ");
				sWriter.WriteLine("FROM ");
				sWriter.WriteLine("	NB_MemberData a, NB_MemoData b ");
				sWriter.WriteLine("WHERE ");
				// Joining on the sender's guest number makes mem_id the sender's ID. Memos with
				// rcv_chk '6' (deleted by this recipient) are left out, while '5' (deleted by the
				// sender) still shows here. The recipient is the URL-decoded MBNO cookie.
				sWriter.WriteLine("	a.guest_no = b.send_guest_no AND b.rcv_chk IN ('0', '1', '5') AND b.rcv_guest_no = " + DBUtil.QryConvStr(this.Server.UrlDecode(this.Request.Cookies["MBNO"].Value), false) + "");
				sWriter.WriteLine("ORDER BY send_date DESC");

				DataSet ds = SqlHelper.ExecuteDataset(sqlConn, CommandType.Text, sWriter.ToString());

				DataTable dtContent = ds.Tables[0];

				// The data is already in the DataSet, so the connection can close early; the
				// finally block still disposes it.
				sqlConn.Close();
				

				if(dtContent.Rows.Count > 0)
				{
					StringBuilder sHT;
					StringBuilder sHC;
					string sKey;
					LinkButton lBtn;
					LinkButton lBtnRead;
					LinkButton lBtnReply;
					int iCnt = 0;

					foreach(DataRow row in dtContent.Rows)
					{
						hTR = new HtmlTableRow();
						hTD = new HtmlTableCell();
						hTD.Height = "1";
						hTD.BgColor = "#eaeaea";
						hTR.Cells.Add(hTD);
						tblRcvMemoList.Rows.Add(hTR);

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
						sHT.Append(" <span class=\"send_msg_id\">" + row["send_date"].ToString() + "</span>에 <span class=\"send_msg_id\">" + row["mem_id"].ToString() + "</span>님이 보낸 쪽지");

						sHC = new StringBuilder();
						// Encoding happens before CRLF is replaced, so only the inserted <br> tags
						// reach the page as markup.
						sHC.Append("<span class=\"msg_title\">" + this.Server.HtmlEncode(row["memo_subject"].ToString()) + "</span><br>");
						sHC.Append(this.Server.HtmlEncode(row["memo_cont"].ToString()).Replace("\r\n", "<br>"));


						hTR = new HtmlTableRow();
						// The key carries the row counter to keep IDs unique, plus rcv_chk as the
						// second segment, for example "ChgState2_5_<sender>_<14-digit stamp>".
						sKey = sGetMemoKey("ChgState" + iCnt.ToString() + "_" + row["rcv_chk"].ToString(), row["send_guest_no"].ToString(), row["send_date"].ToString());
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
						tblRcvMemoList.Rows.Add(hTR);

						// Cont Info
						hTR = new HtmlTableRow();
						hTD = new HtmlTableCell();
						hTD.Attributes["class"] = "msg_body";
						hTD.InnerHtml = sHC.ToString();
						hTR.Cells.Add(hTD);
						tblRcvMemoList.Rows.Add(hTR);


						// Button				
						hTR = new HtmlTableRow();

						hTD = new HtmlTableCell();
						// The read-confirm button appears only while the memo is unread ('0').
						if(row["rcv_chk"].ToString() == "0")
						{
							sKey = sGetMemoKey("ReadChk_" + iCnt.ToString(), row["send_guest_no"].ToString(), row["send_date"].ToString());
							lBtnRead = new LinkButton();
							lBtnRead.Text = "[읽음확인]";
							lBtnRead.ID = sKey;
							lBtnRead.Click += new System.EventHandler(this.MemoRead_Click);
							hTD.Controls.Add(lBtnRead);
						}
						
						sKey = sGetMemoKey("Reply_" + iCnt.ToString(), row["send_guest_no"].ToString(), row["send_date"].ToString());
						lBtnReply = new LinkButton();
						lBtnReply.Text = "[답장쓰기]";
						// The sender's member ID is appended as a fifth segment, which
						// MemoReply_Click forwards to the send page.
						lBtnReply.ID = sKey + "_" + row["mem_id"].ToString();
						lBtnReply.Click += new System.EventHandler(this.MemoReply_Click);
						hTD.Controls.Add(lBtnReply);
						hTR.Cells.Add(hTD);
						tblRcvMemoList.Rows.Add(hTR);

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
					hTD.InnerHtml = "받은 메시지가 없습니다.";
					hTR.Cells.Add(hTD);
					tblRcvMemoList.Rows.Add(hTR);
				}
			}
			catch(Exception ex)
			{
				// Any failure writes only the exception message into the response, and the table
				// keeps whatever rows were added before it.
				this.Response.Write(ex.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref sqlConn);	//	DB연결 종료					
			}
		}
		#endregion

		#region 메모 삭제/읽음확인/답장쓰기 관련 함수
		/// <summary>
		/// Builds "&lt;prefix&gt;_&lt;guest number&gt;_&lt;yyyyMMddHHmmss&gt;", parsing the
		/// send_date text back into a DateTime. DoChgState later turns the 14-digit stamp into the
		/// text that CONVERT style 20 produces.
		/// </summary>
		private string sGetMemoKey(string sPreText, string sKeyMbNo, string sKeyDateTime)
		{
			string sR = "";
			DateTime dtKeyDate = DateTime.Parse(sKeyDateTime);
			sR = sPreText + "_" + sKeyMbNo + "_" + dtKeyDate.ToString("yyyyMMddHHmmss");

			return sR;
		}

		private void MemoDelete_Click(object sender, System.EventArgs e)
		{
			//rcv_chk = 6 //수신정보삭제(수신자)
			LinkButton lBtn = (LinkButton) sender;

			string sRi01time = lBtn.ID;
			string[] arrRi01time;
			// Split on '_': [0] holds "ChgState"+counter, [1] rcv_chk, [2] the sender's number and
			// [3] the stamp. These positions hold only while the number and stamp contain no
			// underscore.
			arrRi01time = sRi01time.Split('_');

			// Passing rcv_chk lets DoChgState remove the row outright when the sender has already
			// deleted it ('5'); otherwise the row is marked '6'.
			DoChgState(arrRi01time[2], arrRi01time[3], "6", arrRi01time[1]);

			// The list is rebuilt in this same response; the redirect queued in DoChgState then
			// reloads the page.
			RcvDataBind();
		}

		private void MemoRead_Click(object sender, System.EventArgs e)
		{
			//rcv_chk = 1 //수신확인
			LinkButton lBtn = (LinkButton) sender;

			string sRi01time = lBtn.ID;
			string[] arrRi01time;
			arrRi01time = sRi01time.Split('_');

			// For a "ReadChk_" key, segment [1] is the counter, so "" is passed and only the
			// UPDATE to '1' runs.
			DoChgState(arrRi01time[2], arrRi01time[3], "1", "");

			RcvDataBind();
		}

		private void MemoReply_Click(object sender, System.EventArgs e)
		{
			//rcv_chk = 1 //수신확인
			LinkButton lBtn = (LinkButton) sender;

			string sRi01time = lBtn.ID;
			string[] arrRi01time;
			arrRi01time = sRi01time.Split('_');

			DoChgState(arrRi01time[2], arrRi01time[3], "1", "");

			//답장쓰기해서 메모보낸페이지로 이동
			this.Response.Redirect("MemoSend.aspx?tid=" + arrRi01time[4], false);
		}

		/// <summary>
		/// Updates rcv_chk for the memo identified by sender number and send time to the second.
		/// When sRcvChk is "5", a DELETE runs first in the same batch, and the UPDATE that follows
		/// then matches no rows.
		/// </summary>
		private void DoChgState(string sMbNo, string sSendDate, string sChkFlag, string sRcvChk)
		{
			// Turns the 14-digit stamp back into "yyyy-MM-dd HH:mm:ss", the form CONVERT(varchar,
			// send_date, 20) yields, so the text comparison matches to the second.
			string sPrm = sSendDate.Substring(0, 4) + "-" + sSendDate.Substring(4, 2) + "-" + sSendDate.Substring(6, 2) + " ";
			sPrm += sSendDate.Substring(8, 2) + ":" + sSendDate.Substring(10, 2) + ":" + sSendDate.Substring(12, 2);
			
			string sQry = string.Empty;
			string sSafeMbNo = sMbNo.Replace("'", "''");

			if(sRcvChk == "5")
			{
				sQry = "DELETE NB_MemoData WHERE send_guest_no = '" + sSafeMbNo + "' and CONVERT(varchar, send_date, 20) = '" + sPrm + "' \r\n";
			}
			
			sQry += "UPDATE NB_MemoData SET rcv_chk = " + DBUtil.QryConvStr(sChkFlag, false) + " WHERE send_guest_no = '" + sSafeMbNo + "' and CONVERT(varchar, send_date, 20) = '" + sPrm + "'";

			SqlConnection sqlConn = null;
			
			try
			{
				// DB 연결
				DBUtil.DBConnection(ref sqlConn);

				SqlHelper.ExecuteNonQuery(sqlConn, CommandType.Text, sQry);

				// Passing false does not end the response, so the finally block and the caller's
				// rebinding still run before the browser follows the redirect.
				this.Response.Redirect("MemoRcv.aspx", false);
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
		#endregion
	}
}
