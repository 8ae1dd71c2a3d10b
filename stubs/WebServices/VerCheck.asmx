<%@ WebService Language="C#" Class="StandIn.VerCheck" %>
// Stand-in for the maker's update service, which can't be had here: the same SOAP namespace and
// methods, answering from this project's own install script (002_SydeNix/src/CfgXml/InstallQry.sql).
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.Services;

namespace StandIn {
	[WebService(Namespace = "http://updates.example/")]
	public class VerCheck : WebService {
		// "OK:OK" when the DB is at the app's version, "OK:DBUPGRADE" when it is older.
		[WebMethod]
		public string VersionCheck(string sCurAppVersion, string sCurDbVersion) {
			return string.CompareOrdinal(sCurDbVersion ?? "", sCurAppVersion ?? "") < 0 ? "OK:DBUPGRADE" : "OK:OK";
		}

		// The statements that bring the DB to the app's version.
		[WebMethod]
		public string GetUpgradeQry(string sCurAppVersion, string sCurDbVersion) {
			if (sCurAppVersion == null || !Regex.IsMatch(sCurAppVersion, @"^[0-9.]+$")) {
				return "Err: unknown version";
			}
			return "UPDATE NB_ApplicationCfg SET db_ver = '" + sCurAppVersion + "' WHERE app_id = 1\r\n-- end --\r\n";
		}

		[WebMethod]
		public string GetCreateQry(string sCurAppVersion) {
			return File.ReadAllText(Server.MapPath("/sydenix/CfgXml/InstallQry.sql"));
		}
	}
}
