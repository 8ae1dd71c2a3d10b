/*
 * Shows a memo for the current member in the given popup window, but only when the login check
 * passes and the board's memo setting is enabled.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using EeekSoft.Web;

namespace BoardLib
{
	/// <summary>
	/// NBPreProc에 대한 요약 설명입니다.
	/// </summary>
	public class NBPreProc
	{
		public NBPreProc()
		{
		}

		public static void ShowMemoPopup(NBLib.CurBoardCfg mBoardCfg, string sBoardNo, PopupWin popupWin)
		{
			if(NBUtil.isLogin() && NBUtil.isUseChk(mBoardCfg.bnc_memo_use))
			{
				SqlConnection conn = null;

				try
				{
					DBUtil.DBConnection(ref conn);

					BoardQryLib obQryLib = new BoardQryLib(sBoardNo);

					// The member number comes from the URL-decoded MBNO cookie.
					SqlDataReader drMemo = SqlHelper.ExecuteReader(conn, CommandType.Text, obQryLib.GetMemoDataSimple(HttpContext.Current.Server.UrlDecode(NBCmnUtil.GetCookieValue("MBNO"))));

					// Only the first row is read; with no row the popup is left unchanged.
					if(drMemo.Read())
					{
						popupWin.Title = "<b>" + drMemo["mem_id"].ToString() + "</b>님이 보낸 쪽지";
						string tempString = null;
						tempString = "제목 : " + HttpContext.Current.Server.HtmlEncode(drMemo["memo_subject"].ToString()) + "<br><br>";
						// Text is HTML-encoded before CRLF becomes <br>, so only these inserted
						// breaks render as markup.
						tempString += HttpContext.Current.Server.HtmlEncode(drMemo["memo_cont"].ToString()).Replace("\r\n", "<br>") + "<br>";
						popupWin.Message = tempString;
						popupWin.Visible = true;
					}
				}
				catch (Exception e)
				{
					throw e;
				}
				finally
				{
					// Releases the connection on both success and exception.
					DBUtil.DBConnDispose(ref conn);
				}
			}
		}
	}
}
