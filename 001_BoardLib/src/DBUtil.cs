using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace NBDBLib {
	// AdminQryLib.cs names this namespace in its using; the DB helpers live in BoardLib.DBUtil.
	internal class NBDBLibNamespace {
	}
}

namespace BoardLib {
	/// <summary>
	/// 게시판 설정 파일의 DB에 접속하여 질의를 수행하는 공통 함수
	/// </summary>
	public class DBUtil {
		public DBUtil() {
		}

		/// <summary>
		/// 설정 파일의 접속 문자열로 연결을 만들어 연다.
		/// </summary>
		public static void DBConnection(ref SqlConnection oConn) {
			oConn = new SqlConnection(NBUtil.GetDBConnStr());
			oConn.Open();
		}

		/// <summary>
		/// 연결을 닫고 해제한다.
		/// </summary>
		public static void DBConnDispose(ref SqlConnection oConn) {
			if (oConn != null) {
				oConn.Close();
				oConn.Dispose();
				oConn = null;
			}
		}

		/// <summary>
		/// 설정 파일의 DB에 접속되는지 확인한다.
		/// </summary>
		public static bool bTestDbConnection() {
			SqlConnection oConn = null;
			try {
				DBConnection(ref oConn);
				return true;
			} catch {
				return false;
			} finally {
				DBConnDispose(ref oConn);
			}
		}

		/// <summary>
		/// 문자열을 SQL 문자열 상수로 바꾼다. bComma가 참이면 뒤에 쉼표를 붙인다.
		/// </summary>
		public static string QryConvStr(string sValue, bool bComma) {
			string sRtn = "N'" + (sValue == null ? string.Empty : sValue.Replace("'", "''")) + "'";
			return bComma ? sRtn + ", " : sRtn;
		}

		public static string QryConvStr(string sValue) {
			return QryConvStr(sValue, false);
		}

		/// <summary>
		/// 문자열을 SQL 정수 상수로 바꾼다. 숫자가 아니면 기본값을, 기본값도 없으면 NULL을 쓴다.
		/// </summary>
		public static string QryConvInt(string sValue, string sDefault, bool bComma) {
			long nValue;
			string sRtn;
			if (sValue != null && long.TryParse(sValue.Trim(), out nValue)) {
				sRtn = nValue.ToString();
			} else if (sDefault != null && long.TryParse(sDefault.Trim(), out nValue)) {
				sRtn = nValue.ToString();
			} else {
				sRtn = "NULL";
			}
			return bComma ? sRtn + ", " : sRtn;
		}

		public static string QryConvInt(string sValue) {
			return QryConvInt(sValue, "", false);
		}

		/// <summary>
		/// CreateInsertQry, CreateUpdateQry에 넘길 항목(컬럼, 형식, 값)을 만든다.
		/// </summary>
		public static object[] InsertParamItem(string sFieldName, NBLib.FieldQryType oType, string sValue) {
			return new object[] { sFieldName, oType, sValue };
		}

		private static string ConvParamValue(object[] oItem) {
			string sValue = (string)oItem[2];
			switch ((NBLib.FieldQryType)oItem[1]) {
				case NBLib.FieldQryType.Num:
					return QryConvInt(sValue);
				case NBLib.FieldQryType.Func:
					return sValue;
				default:
					return QryConvStr(sValue);
			}
		}

		/// <summary>
		/// 항목 목록으로 INSERT 문을 만든다. 항목이 없으면 빈 문자열
		/// </summary>
		public static string CreateInsertQry(string sTableName, ArrayList arrItems) {
			if (arrItems == null || arrItems.Count == 0) {
				return string.Empty;
			}
			StringBuilder sbFields = new StringBuilder();
			StringBuilder sbValues = new StringBuilder();
			foreach (object[] oItem in arrItems) {
				if (sbFields.Length > 0) {
					sbFields.Append(", ");
					sbValues.Append(", ");
				}
				sbFields.Append(oItem[0]);
				sbValues.Append(ConvParamValue(oItem));
			}
			return "INSERT INTO " + sTableName + " (" + sbFields + ") VALUES (" + sbValues + ")\r\n";
		}

		/// <summary>
		/// 항목 목록으로 UPDATE 문을 만든다. 항목이 없으면 빈 문자열
		/// </summary>
		public static string CreateUpdateQry(string sTableName, ArrayList arrItems, string sWhere) {
			if (arrItems == null || arrItems.Count == 0) {
				return string.Empty;
			}
			StringBuilder sbSet = new StringBuilder();
			foreach (object[] oItem in arrItems) {
				if (sbSet.Length > 0) {
					sbSet.Append(", ");
				}
				sbSet.Append(oItem[0] + " = " + ConvParamValue(oItem));
			}
			return "UPDATE " + sTableName + " SET " + sbSet + (NBUtil.StrEmptyChk(sWhere) ? "" : " WHERE " + sWhere) + "\r\n";
		}

		/// <summary>
		/// 조건에 맞는 행의 수를 구한다.
		/// </summary>
		public static int GetCountData(SqlConnection oConn, string sTableName, string sWhere) {
			string sQry = "SELECT COUNT(*) FROM " + sTableName + (NBUtil.StrEmptyChk(sWhere) ? "" : " WHERE " + sWhere);
			return Convert.ToInt32(SqlHelper.ExecuteScalar(oConn, CommandType.Text, sQry));
		}

		// 설정 파일의 DB에 접속하여 작업을 수행하고 연결을 해제한다.
		private static T RunDB<T>(Func<SqlConnection, T> oWork) {
			SqlConnection oConn = null;
			try {
				DBConnection(ref oConn);
				return oWork(oConn);
			} finally {
				DBConnDispose(ref oConn);
			}
		}

		public static int RunDBToNone(CommandType oType, string sQry, params SqlParameter[] oParams) {
			return RunDB(oConn => SqlHelper.ExecuteNonQuery(oConn, oType, sQry, oParams));
		}

		/// <summary>
		/// 첫 행 첫 열의 값을 문자열로 돌려준다. 값이 없으면 null
		/// </summary>
		public static string RunDBToScalar(CommandType oType, string sQry, params SqlParameter[] oParams) {
			object oRtn = RunDB(oConn => SqlHelper.ExecuteScalar(oConn, oType, sQry, oParams));
			return (oRtn == null || oRtn == DBNull.Value) ? null : oRtn.ToString();
		}

		public static DataSet RunDBToDataSet(CommandType oType, string sQry, params SqlParameter[] oParams) {
			return RunDB(oConn => SqlHelper.ExecuteDataset(oConn, oType, sQry, oParams));
		}

		public static DataTable RunDBToDataTable(CommandType oType, string sQry, params SqlParameter[] oParams) {
			DataSet oDS = RunDBToDataSet(oType, sQry, oParams);
			return oDS.Tables.Count > 0 ? oDS.Tables[0] : null;
		}

		/// <summary>
		/// 첫 결과의 모든 행의 값을 차례로 담아 돌려준다. 행이 없으면 null
		/// </summary>
		public static ArrayList RunDBToArray(CommandType oType, string sQry, params SqlParameter[] oParams) {
			DataTable oDT = RunDBToDataTable(oType, sQry, oParams);
			if (oDT == null || oDT.Rows.Count == 0) {
				return null;
			}
			ArrayList arrRtn = new ArrayList();
			foreach (DataRow oRow in oDT.Rows) {
				arrRtn.AddRange(oRow.ItemArray);
			}
			return arrRtn;
		}
	}
}
