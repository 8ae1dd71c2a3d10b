<%@ WebService Language="C#" Class="StandIn.DpPost" %>
// Stand-in for the postal-code service, which can't be had here: the same SOAP namespace and the
// method the sign-up page calls. GetPostByDong searches postcode.txt ("zip|address|detail" rows)
// and answers null when nothing matches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Services;

namespace StandIn {
	[WebService(Namespace = "http://postsvc.example/DpPost/")]
	public class DpPost : WebService {
		[WebMethod]
		public string[] GetPostByDong(string Dong) {
			List<string> rows = new List<string>();
			if (!string.IsNullOrEmpty(Dong) && Dong.Trim().Length > 0) {
				foreach (string row in File.ReadAllLines(Server.MapPath("postcode.txt"))) {
					string[] cols = row.Split('|');
					if (cols.Length == 3 && cols[1].Contains(Dong.Trim())) {
						rows.Add(row);
					}
				}
			}
			return rows.Count > 0 ? rows.ToArray() : null;
		}
	}
}
