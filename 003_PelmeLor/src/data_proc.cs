/*
 * Board data access object. The constructor opens a SQL connection through DBUtil that both query
 * methods reuse, and Dispose releases it, so each instance should be disposed after use.
 * GetLoginMemPwd reads a member's stored password, and SetOtherBoardList fills a drop-down with
 * the other boards in the same group.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using BoardLib;

namespace PelmeLor
{
	/// <summary>
	/// data_proc:게시판 데이터 처리
	/// </summary>
	public class data_proc : IDisposable
	{
		#region Member Variable
		private SqlConnection dbSqlConn = null;
		private BoardQryLib oQryLib = null;
		#endregion
		
		#region constructor & destructor
		public data_proc(string sBoardNo)
		{
			DBUtil.DBConnection(ref dbSqlConn);
			oQryLib = new BoardQryLib(sBoardNo);
		}

		public void Dispose()
		{
			DBUtil.DBConnDispose(ref dbSqlConn);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region GetLoginMemPwd 로그인된 회원의 패스워드 가져오기
		public string GetLoginMemPwd(string sGuestNo)
		{
			string retVal = string.Empty;
			try
			{
				string sQry = "SELECT ISNULL(mem_pwd, '') FROM NB_MemberData WHERE guest_no = @guest_no";
				SqlParameter[] parm = new SqlParameter[1];
				// A null guest number is sent as an empty string rather than DBNull.
				parm[0] = new SqlParameter("@guest_no", (object)sGuestNo ?? string.Empty);
				string sTmpVal = SqlHelper.ExecuteScalar(dbSqlConn, CommandType.Text, sQry, parm).ToString();
				// Single quotes are doubled, so a stored value a'b comes back as a''b.
				retVal = sTmpVal.Replace("'", "''");
			}
			catch (Exception e)
			{
				throw e;
			}
			return retVal;
		}
		#endregion

		#region SetOtherBoardList 서브(그룹) 게시판이 있다면 셀렉트 박스로 바인딩 하기
		public void SetOtherBoardList(string sBoardNo, ref DropDownList objDropDown)
		{
			if (objDropDown != null)
			{
				try
				{
					SqlParameter[] parm = new SqlParameter[1];
					// The group code is the first three characters of the board number, so ABC01
					// gives ABC; a shorter board number throws.
					parm[0] = new SqlParameter("@group_code", sBoardNo.Substring(0, 3));
					DataSet ds = SqlHelper.ExecuteDataset(dbSqlConn, CommandType.StoredProcedure, "nbsp_get_boardlist", parm);
					// Only a group with more than one board shows the list; a board that is alone
					// in its group hides the control.
					if (ds.Tables[0].Rows.Count > 1)
					{
						objDropDown.Items.Clear();
						foreach (DataRow dr in ds.Tables[0].Rows)
						{
							objDropDown.Items.Add(new ListItem(dr["board_name"].ToString(), NBUtil.GetBoardTransLink(dr["board_no"].ToString(), "LIST")));
						}
						NBCmnUtil.DdlLst_Chk(objDropDown, NBUtil.GetBoardTransLink(sBoardNo, "LIST"));
						objDropDown.Attributes["onchange"] = "NB_SelectBoxPageTrans('" + objDropDown.ClientID + "');";
					}
					else
					{
						objDropDown.Enabled = false;
						objDropDown.Visible = false;
					}
				}

				catch (Exception e)
				{
					throw e;
				}
			}
		}
		#endregion
	}
}
