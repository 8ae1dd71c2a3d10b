/*
 * Renders HTML summaries of board posts or search results by reading an RSS document from this
 * same server and filling a skin template file. DoSumBoardBind and DoGlobalSearchBind follow the
 * same steps. They build an RSS URL from their parameter array, load its channel with
 * GetBoardSrcItem and read the skin with GetSkinText. Next they fill the board title and more-link
 * markers, then take the text between the list start and end markers as a per-item template.
 * GetRepeatContent fills one copy of that template per RSS item, and the rows are inserted back
 * after the start marker once GetRepeatListClear has emptied that region.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Web;
using System.Web.Services;
using System.Web.UI.WebControls;
using System.Xml;

namespace PelmeLor
{
	/// <summary>
	/// RP Characters 구조체
	/// </summary>
	public struct RpChar
	{
		/// <summary>
		/// The markers are HTML comments, so any left unreplaced stay invisible on the page; Start
		/// and End bound the repeated item block, BoardTitle and BoardMoreLink are filled once per
		/// page, and the rest once per item.
		/// </summary>
		public static readonly string Start = "<!--#ListStart#-->";
		public static readonly string End = "<!--#ListEnd#-->";
		public static readonly string Title = "<!--#ItemTitle#-->";
		public static readonly string Link = "<!--#ItemLink#-->";
		public static readonly string Author = "<!--#ItemAuthor#-->";
		public static readonly string Category = "<!--#ItemCategory#-->";
		public static readonly string PubDate = "<!--#ItemPubDate#-->";
		public static readonly string Desc = "<!--#ItemDescription#-->";
		public static readonly string BoardTitle = "<!--#BoardTitle#-->";
		public static readonly string BoardMoreLink = "<!--#MoreLink#-->";
	}

	/// <summary>
	/// sumBoardLib:게시물 요약 기능제공 클래스
	/// </summary>
	public class SumBoardLib
	{
		public SumBoardLib()
		{
		}

		/// <summary>
		/// DoBoardProc : 상세보기와 게시물요약 지처리 기능 제공
		/// </summary>
		public static void DoBoardProc(ref string BoardQryStr, string sDfltBno)
		{
			// Board Query QueryString변수에 값이 있다면 처리에 필요한 QueryString값들을 ref변수에
			// 넣는다.
			if (HttpContext.Current.Request.QueryString != null && HttpContext.Current.Request.QueryString.ToString().Length > 0)
			{
				// The request's whole query string is handed back as it stands; a default is built
				// only when the request has none.
				BoardQryStr = HttpContext.Current.Request.QueryString.ToString();
			}
			else
			{
				// For example sDfltBno "12" gives "bno=12&mode=LIST&goto=1".
				BoardQryStr = "bno=" + sDfltBno + "&mode=LIST&goto=1";
			}
		}

		/// <summary>
		/// DoSumBoardBind : 게시물 요약 출력지원
		/// </summary>
		public string DoSumBoardBind(string[] arrParm)
		{
			// arrParm[0]: 게시물번호
			// arrParm[1]: 게시물스킨 물리적경로
			// arrParm[2]: 더보기 링크
			// arrParm[3]: 제목
			// arrParm[4]: New 심볼 -> #NEW#

			string retVal = string.Empty;
			// Any exception in the steps below is caught, and its message is returned in place of
			// the HTML, so callers never see a throw from here.
			try
			{
				// 입력파라메터체크
				ParamValidChk(arrParm);

				// 요청의 Host 헤더가 아닌, 요청을 받은 이 서버의 주소에서 읽는다.
				string rssSrc = "http://" + HttpContext.Current.Request.ServerVariables["LOCAL_ADDR"];
				rssSrc = rssSrc + "/PelmeLor/Common/BoardRss.aspx?bno=" + arrParm[0];

				XmlNode chan = GetBoardSrcItem(rssSrc);
				// A missing skin file yields null, so the next Replace throws and the caught
				// message becomes the result.
				string sReadHtmlText = GetSkinText(HttpContext.Current.Server.MapPath(arrParm[1]));

				XmlNode title;
				// A non-blank caller title wins over the channel title; if both are blank the
				// BoardTitle marker is left in place.
				if (DoEmptyChk(arrParm[3]))
				{
					sReadHtmlText = sReadHtmlText.Replace(RpChar.BoardTitle, arrParm[3]);
				}
				else
				{
					title = chan.SelectSingleNode("title");
					if (title != null && DoEmptyChk(title.InnerText))
					{
						sReadHtmlText = sReadHtmlText.Replace(RpChar.BoardTitle, title.InnerText.Trim());
					}
				}

				XmlNode link;
				// Same precedence for the more link; arrParm[2] is also passed per item below,
				// where it rewrites every item link.
				if (DoEmptyChk(arrParm[2]))
				{
					sReadHtmlText = sReadHtmlText.Replace(RpChar.BoardMoreLink, arrParm[2]);
				}
				else
				{
					link = chan.SelectSingleNode("link");
					if (link != null && (link.InnerText.Trim()).Length > 0)
					{
						sReadHtmlText = sReadHtmlText.Replace(RpChar.BoardMoreLink, link.InnerText.Trim());
					}
				}
		
				// Taken after the title and link replacements, so those markers inside the
				// repeated block are already filled in every row.
				string sbuf = GetRepeatList(sReadHtmlText);

				XmlNodeList nItem = chan.SelectNodes("item");
				StringWriter sw = new StringWriter();

				if (nItem.Count > 0)
				{
					foreach (XmlNode l_item in nItem)
					{
						string[] aItem = new string[6];

						// Each item needs all six child elements; a missing one makes
						// SelectSingleNode return null and the resulting exception ends the whole
						// render.
						aItem[0] = l_item.SelectSingleNode("title").InnerText;
						aItem[1] = l_item.SelectSingleNode("link").InnerText;
						aItem[2] = l_item.SelectSingleNode("author").InnerText;
						aItem[3] = l_item.SelectSingleNode("category").InnerText;
						aItem[4] = l_item.SelectSingleNode("pubDate").InnerText;
						aItem[5] = l_item.SelectSingleNode("description").InnerText;

						// When arrParm[4] is blank, any "#NEW#" token stays in the title as plain
						// text.
						if (DoEmptyChk(arrParm[4]))
						{
							aItem[0] = aItem[0].Replace("#NEW#", arrParm[4]);
						}

						sw.WriteLine(GetRepeatContent(sbuf, aItem, arrParm[2]));
					}
				}
				else
				{
					// With no items, one placeholder row is rendered with the no-posts message and
					// an inert link; the other fields stay null, so their markers become empty.
					string[] aItem = new string[6];

					aItem[0] = "등록된 게시물이 없습니다.";
					aItem[1] = "javascript:void(0);";

					sw.WriteLine(GetRepeatContent(sbuf, aItem, ""));
				}

				// The template region is emptied first and the rows are inserted just after the
				// start marker; the offset read from sReadHtmlText matches the cleared text
				// because Remove deletes only after that point.
				retVal = GetRepeatListClear(sReadHtmlText);
				retVal = retVal.Insert(sReadHtmlText.IndexOf(RpChar.Start) + RpChar.Start.Length, sw.ToString());
			}
			catch (Exception e)
			{
				retVal = e.Message;
			}

			return retVal;
		}

		/// <summary>
		/// DoGlobalSearchBind : 게시물 통합검색 출력지원
		/// </summary>
		public string DoGlobalSearchBind(string[] arrParm)
		{
			// arrParm[0]: 출력 개수
			// arrParm[1]: 검색구분
			// arrParm[2]: 게시물구분
			// arrParm[3]: 검색어
			// arrParm[4]: 스킨 물리적경로
			// arrParm[5]: 제목
			// arrParm[6]: New 심볼 -> #NEW#

			string retVal = string.Empty;
			try
			{
				// 입력파라메터체크
				ParamValidChk(arrParm);

				// RSS 정보 조회
				string rssSrc = "http://" + HttpContext.Current.Request.ServerVariables["LOCAL_ADDR"];
				// Only the search text is URL-encoded; the count and the two type values are
				// appended as given.
				rssSrc = rssSrc +
					"/PelmeLor/Common/GlobalSearch.aspx?tcnt=" + arrParm[0] +
					"&type=" + arrParm[1] +
					"&stype=" + arrParm[2] +
					"&stxt=" + HttpContext.Current.Server.UrlEncode(arrParm[3]);

				XmlNode chan = GetBoardSrcItem(rssSrc);
				string sReadHtmlText = GetSkinText(HttpContext.Current.Server.MapPath(arrParm[4]));

				XmlNode title;
				if (DoEmptyChk(arrParm[5]))
				{
					sReadHtmlText = sReadHtmlText.Replace(RpChar.BoardTitle, arrParm[5]);
				}
				else
				{
					title = chan.SelectSingleNode("title");
					if (title != null && DoEmptyChk(title.InnerText))
					{
						sReadHtmlText = sReadHtmlText.Replace(RpChar.BoardTitle, title.InnerText.Trim());
					}
				}

				string sbuf = GetRepeatList(sReadHtmlText);
				XmlNodeList nItem = chan.SelectNodes("item");
				StringWriter sw = new StringWriter();

				if (nItem.Count > 0)
				{
					foreach (XmlNode l_item in nItem)
					{
						string[] aItem = new string[6];

						aItem[0] = l_item.SelectSingleNode("title").InnerText;
						aItem[1] = l_item.SelectSingleNode("link").InnerText;
						aItem[2] = l_item.SelectSingleNode("author").InnerText;
						aItem[3] = l_item.SelectSingleNode("category").InnerText;
						aItem[4] = l_item.SelectSingleNode("pubDate").InnerText;
						aItem[5] = l_item.SelectSingleNode("description").InnerText;

						if (DoEmptyChk(arrParm[6]))
						{
							aItem[0] = aItem[0].Replace("#NEW#", arrParm[6]);
						}

						// An empty more link is passed, so search rows always keep each item's own
						// link.
						sw.WriteLine(GetRepeatContent(sbuf, aItem, ""));
					}
				}
				else
				{
					string[] aItem = new string[6];

					aItem[0] = "등록된 게시물이 없습니다.";
					aItem[1] = "javascript:void(0);";

					sw.WriteLine(GetRepeatContent(sbuf, aItem, ""));
				}

				retVal = GetRepeatListClear(sReadHtmlText);
				retVal = retVal.Insert(sReadHtmlText.IndexOf(RpChar.Start) + RpChar.Start.Length, sw.ToString());
			}
			catch (Exception e)
			{
				retVal = e.Message;
			}

			return retVal;
		}

		/// <summary>
		/// GetRepeatContent : 반복 Contents 부분 가져온다.
		/// </summary>
		private string GetRepeatContent(string sSrc, string[] arrContParm, string sMoreLink)
		{
			// Each marker is replaced in the copy, and a blank value empties the marker, except
			// Link, which falls back to an inert javascript link.
			string retVal = sSrc;

			if (DoEmptyChk(arrContParm[0]))
			{
				// Quotes are stripped and "<br/>" becomes CRLF before HTML encoding.
				retVal = retVal.Replace(RpChar.Title, HttpContext.Current.Server.HtmlEncode(arrContParm[0].Replace("'", "").Replace("\"", "").Replace("<br/>", "\r\n")));
			}
			else
			{
				retVal = retVal.Replace(RpChar.Title, "");
			}

			if (DoEmptyChk(arrContParm[1]))
			{
				if (DoEmptyChk(sMoreLink))
				{
					Uri uri = new Uri(arrContParm[1]);
					retVal = retVal.Replace(RpChar.Link, HttpUtility.HtmlAttributeEncode(sMoreLink + uri.Query));
				}
				else
				{
					retVal = retVal.Replace(RpChar.Link, HttpUtility.HtmlAttributeEncode(arrContParm[1]));
				}
			}
			else
			{
				retVal = retVal.Replace(RpChar.Link, "javascript:void(0);");
			}

			if (DoEmptyChk(arrContParm[2]))
			{
				retVal = retVal.Replace(RpChar.Author, HttpContext.Current.Server.HtmlEncode(arrContParm[2]));
			}
			else
			{
				retVal = retVal.Replace(RpChar.Author, "");
			}

			if (DoEmptyChk(arrContParm[3]))
			{
				retVal = retVal.Replace(RpChar.Category, HttpContext.Current.Server.HtmlEncode(arrContParm[3]));
			}
			else
			{
				retVal = retVal.Replace(RpChar.Category, "");
			}

			if (DoEmptyChk(arrContParm[4]))
			{
				// An unparseable date throws and aborts the render; a parsed one is written as
				// year.month.day with dot separators.
				retVal = retVal.Replace(RpChar.PubDate, DateTime.Parse(arrContParm[4]).ToString("yyyy.MM.dd"));
			}
			else
			{
				retVal = retVal.Replace(RpChar.PubDate, "");
			}

			if (DoEmptyChk(arrContParm[5]))
			{
				// The description is inserted without encoding, so any HTML it holds is rendered
				// as markup.
				retVal = retVal.Replace(RpChar.Desc, arrContParm[5]);
			}
			else
			{
				retVal = retVal.Replace(RpChar.Desc, "");
			}

			return retVal;
		}

		/// <summary>
		/// ParamValidChk : 입력 파라메터 검증
		/// </summary>
		private void ParamValidChk(string[] arrParm)
		{
			// arrParm[0]: 게시물번호
			// arrParm[1]: 게시물스킨 물리적경로
			// arrParm[2]: 더보기 링크

			if (!DoEmptyChk(arrParm[0]))
			{
				// Only the first element is checked, and since callers catch this exception, its
				// message becomes their returned text.
				throw new Exception("게시물 개수가 없습니다.");
			}
		}


		/// <summary>
		/// DoEmptyChk : Empty check
		/// </summary>
		private bool DoEmptyChk(string sVal)
		{
			bool retVal = false;

			// A whitespace-only string counts as empty.
			if (sVal != null && sVal.Trim().Length > 0)
			{
				retVal = true;
			}

			return retVal;
		}

		/// <summary>
		/// GetBoardSrcItem : XML 로 읽어 들이기
		/// </summary>
		private XmlNode GetBoardSrcItem(string sXmlSrc)
		{
			XmlNode oNode = null;

			if (DoEmptyChk(sXmlSrc))
			{
				// Given a URL, XmlTextReader fetches it over HTTP; DTDs in the response are
				// ignored.
				XmlTextReader reader = new XmlTextReader(sXmlSrc);
				reader.DtdProcessing = DtdProcessing.Ignore;
				XmlDocument doc = new XmlDocument();
				try
				{
					doc.Load(reader);
				}
				finally
				{
					reader.Close(); // we are through with the reader.
				}
				// Null when the document has no rss/channel element, and callers then throw on
				// their first use of the channel.
				oNode = doc.SelectSingleNode("/rss/channel");
			}

			return oNode;
		}

		/// <summary>
		/// GetSkinText : 현재 페이지에 html text 구조를 그대로 읽어 초기에
		/// html text 구조를 그대로 부른다.
		/// </summary>
		private string GetSkinText(string sSkinSrc)
		{
			string retVal = null;

			if (DoEmptyChk(sSkinSrc))
			{
				StreamReader stread = null;
				try
				{
					if (File.Exists(sSkinSrc))
					{
						// Encoding.Default is the system ANSI code page, so skins must be saved in
						// it unless they start with a byte-order mark.
						stread = new StreamReader(sSkinSrc, System.Text.Encoding.Default);
						retVal = stread.ReadToEnd();
					}
				}
				finally
				{
					if (stread != null)
					{
						stread.Close();
					}
				}
			}

			return retVal;
		}

		/// <summary>
		/// GetRepeatList : 반복 부분 가져온다.
		/// </summary>
		private string GetRepeatList(string sSkinSrc)
		{
			string retVal = null;

			if (DoEmptyChk(sSkinSrc))
			{
				// For "a<!--#ListStart#-->X<!--#ListEnd#-->", startPoint is 1+18=19 and End sits
				// at 20, so len is 1 and "X" is returned; End at or before startPoint gives null.
				int startPoint = sSkinSrc.IndexOf(RpChar.Start) + RpChar.Start.Length;
				int len = sSkinSrc.IndexOf(RpChar.End) - startPoint;

				if (startPoint > 0 && len > 0)
				{
					retVal = sSkinSrc.Substring(startPoint, len);
				}
			}

			return retVal;
		}

		/// <summary>
		/// GetRepeatListClear : Clear 반복 부분 텍스트
		/// </summary>
		private string GetRepeatListClear(string sSkinSrc)
		{
			string retVal = null;

			if (DoEmptyChk(sSkinSrc))
			{
				int startPoint = sSkinSrc.IndexOf(RpChar.Start) + RpChar.Start.Length;
				int len = sSkinSrc.IndexOf(RpChar.End) - startPoint;

				if (startPoint > 0 && len > 0)
				{
					// Both markers are kept and left adjacent, which is where the callers insert
					// the rendered rows.
					retVal = sSkinSrc.Remove(startPoint, len);
				}
			}

			return retVal;
		}
	}
}
