/*
 * GetGlobalValue loads the page's query-string values and lets the given board number and view
 * mode override them unless NBUtil.StrEmptyChk flags them. It then loads the board configuration,
 * and it returns true whenever it returns at all, because failures are rethrown.
 */
using System;
using System.Web;
using BoardLib;

namespace PelmeLor
{
	/// <summary>
	/// nb_utils : PelmeLor 유틸리티 클래스
	/// </summary>
	public class nb_utils
	{
		public nb_utils()
		{
		}

		#region Pelmelor 글로벌 변수값 초기화
		/// <summary>
		/// Pelmelor 글로벌 변수값 초기화
		/// </summary>
		/// <returns>검색성공 여부</returns>
		public static bool GetGlobalValue(ref NBLib.PageQryStr objPageQryInfo, ref NBLib.CurBoardCfg objBoardCfg, string sBoardNo, string sViewMode)
		{
			bool retVal = false;
			try
			{
				// 게시판설정 정보 추출
				NBUtil.RequestQryLoad(ref objPageQryInfo);
				if (!NBUtil.StrEmptyChk(sBoardNo))
				{
					objPageQryInfo.sBoardNo = sBoardNo;
				}
				if (!NBUtil.StrEmptyChk(sViewMode))
				{
					objPageQryInfo.sViewMode = sViewMode;
				}
				string sIsBoardPreview = "0";
				// The path test ignores case, so a request to /board/BoardPreview.aspx sets the
				// preview flag to 1.
				if (HttpContext.Current.Request.Url.LocalPath.Trim().ToUpper().EndsWith("BOARDPREVIEW.ASPX"))
				{
					sIsBoardPreview = "1";
				}
				NBUtil.GetData_BoardCfg(ref objBoardCfg, objPageQryInfo.sBoardNo, objPageQryInfo.sViewMode, sIsBoardPreview);
				retVal = true;
			}
			catch (Exception e)
			{
				throw e;
			}
			return retVal;
		}
		#endregion
	}
}
