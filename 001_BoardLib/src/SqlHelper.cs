using System;
using System.Data;
using System.Data.SqlClient;

namespace BoardLib {
	/// <summary>
	/// SqlConnection 위에서 SQL 문이나 저장 프로시저를 실행한다. 닫힌 연결은 열어서 쓴다.
	/// </summary>
	public class SqlHelper {
		private SqlHelper() {
		}

		private static SqlCommand PrepareCommand(SqlConnection oConn, CommandType oType, string sText, SqlParameter[] oParams) {
			if (oConn.State != ConnectionState.Open) {
				oConn.Open();
			}
			SqlCommand oCmd = new SqlCommand(sText, oConn);
			oCmd.CommandType = oType;
			if (oParams != null) {
				foreach (SqlParameter oParam in oParams) {
					if (oParam.Value == null && oParam.Direction != ParameterDirection.Output) {
						oParam.Value = DBNull.Value;
					}
					oCmd.Parameters.Add(oParam);
				}
			}
			return oCmd;
		}

		public static int ExecuteNonQuery(SqlConnection oConn, CommandType oType, string sText, params SqlParameter[] oParams) {
			using (SqlCommand oCmd = PrepareCommand(oConn, oType, sText, oParams)) {
				int nRtn = oCmd.ExecuteNonQuery();
				oCmd.Parameters.Clear();
				return nRtn;
			}
		}

		public static object ExecuteScalar(SqlConnection oConn, CommandType oType, string sText, params SqlParameter[] oParams) {
			using (SqlCommand oCmd = PrepareCommand(oConn, oType, sText, oParams)) {
				object oRtn = oCmd.ExecuteScalar();
				oCmd.Parameters.Clear();
				return oRtn;
			}
		}

		public static SqlDataReader ExecuteReader(SqlConnection oConn, CommandType oType, string sText, params SqlParameter[] oParams) {
			SqlCommand oCmd = PrepareCommand(oConn, oType, sText, oParams);
			SqlDataReader oReader = oCmd.ExecuteReader();
			oCmd.Parameters.Clear();
			return oReader;
		}

		public static DataSet ExecuteDataset(SqlConnection oConn, CommandType oType, string sText, params SqlParameter[] oParams) {
			using (SqlCommand oCmd = PrepareCommand(oConn, oType, sText, oParams)) {
				DataSet oDS = new DataSet();
				new SqlDataAdapter(oCmd).Fill(oDS);
				oCmd.Parameters.Clear();
				return oDS;
			}
		}
	}
}
