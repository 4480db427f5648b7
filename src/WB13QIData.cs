/*
 * Queries warehouse roll stock for the quality screen, summing it per article, colour, date and
 * batch. BuildData reads its two filters from a row, builds one Oracle SELECT from them, runs it
 * through Connect2Proxy, and re-decodes four text columns. The decoded rows are merged into the
 * caller's DataSet under the table name WB13QI, which the report and screen look up. OracleDB,
 * from the base class, must be set before BuildData runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Data.OracleClient;
using ReflectionStudio.Components.UserControls;
using ReflectionStudio.Core.Events;
using ReflectionStudio.Core.Database;
using ReflectionStudio.Core.Helpers;
using Labs.Filtering;

namespace WPFExcelReport
{
    public class WB13QIData : BaseFunction
    {
        public WB13QIData()
            : base()
        {
        }
        public WB13QIData(Dictionary<string, object> DicGlobalPara)
            : base(DicGlobalPara)
        {
        }
        public DataSet BuildData(DataSet setResult, DataRow dwThis)
        {
            DataSet setResultTemp = new DataSet();

            // Single quotes are doubled so the value stays inside the SQL string literals below;
            // the value A is the match-all marker tested in the WHERE clause.
            String ARTICLE = dwThis["ARTICLE"].ToString().Trim().Replace("'", "''");
            String BATCH = dwThis["BATCH"].ToString().Trim().Replace("'", "''");
            try
            {
                orlReadCommand = OracleDB.CreateCommand();
                // PCNUM counts the rolls in each group and MTR sums their lengths divided by 1000
                // and by 0.9144, rounded to two places, so a length of 9144 adds 10.00. Both
                // sub-selects are outer-joined with (+), so rolls with no colour description or no
                // remark keep nulls there. STRAGG joins all text lines per 12-character key,
                // matched against the three roll key columns concatenated. Each filter reads:
                // starts with the value, or the value is A.
                orlReadCommand.CommandText = @"SELECT TRIM(A.WBBART)||'-'||TRIM(A.WBBFARBE)||'-'||A.WBBVAR AS ARTICLE,  A.WBBBESCHICH,E.COLORDES,A.WBBFLZZUGDAT AS WBBEINDAT,A.WBBDPART,  COUNT(1) AS PCNUM,SUM(ROUND(WBBISTKLG/1000/0.9144,2)) AS MTR,F.REMARK " +
		                                        "FROM WBBST A,(SELECT DISTINCT SUBSTR(SDKEY,3,10) as COLOR, " +
		                                        " SUBSTR(SDDATEN,2,30) AS COLORDES FROM SDDAT " +
		                                        "WHERE SUBSTR(SDKEY,1,2)='00' AND SDSA = '9998') E, " +
		                                        " (SELECT DISTINCT SUBSTR(T.TXTISIND,1,12) as STKNR, " +
		                                        " STRAGG(TRIM(K.TXTKTEXT))OVER(PARTITION BY SUBSTR(T.TXTISIND,1,12)) AS REMARK " +
		                                        " FROM TXTIND T,TXTKON K " +
		                                        " WHERE T.TXTIMANDANT = K.TXTKMANDANT AND T.TXTIPIND = K.TXTKPIND " +
		                                        " AND T.TXTITXTART = 'WBF') F " +
		                                        "WHERE A.WBBBESCHICH = E.COLOR(+) AND A.WBBVERSANDKZ ='N' " +
		                                        "   AND A.WBBWAKZ = 'F' AND A.WBBISTKLG >0 " +
                                                "    AND A.WBBRWKRS||A.WBBRWLFD||A.WBBPOS = F.STKNR(+)" +
		                                        " AND (TRIM(WBBART) LIKE '" + ARTICLE + "%' OR " +
		                                        " '" + ARTICLE + "' ='A') " +
		                                        "  AND (TRIM(WBBDPART) LIKE '" + BATCH + "%' OR '" + BATCH + "' ='A') " +
		                                        " GROUP BY A.WBBART,A.WBBFARBE,A.WBBVAR,A.WBBBESCHICH,A.WBBFLZZUGDAT, " +
		                                        " A.WBBDPART,E.COLORDES,REMARK ";

                setResultTemp = Connect2Proxy(orlReadCommand);

                // When no table comes back, nothing is renamed and setResult is returned
                // unchanged.
                if (setResultTemp.Tables.Count > 0)
                {
                    setResultTemp.Tables[0].TableName = "WB13QI";

                    foreach (DataRow row in setResultTemp.Tables["WB13QI"].Rows)
                    {
                        String strValue;
                        String strColumn;
                        Byte[] btTemp;

                        strColumn = "WBBBESCHICH";
                        // Each character becomes one byte under ISO-8859-1 and the bytes are
                        // decoded as GB2312, so Chinese text that arrived as Latin-1 characters
                        // reads correctly; a null column becomes an empty string through ToString.
                        btTemp = Encoding.GetEncoding("ISO-8859-1").GetBytes(row[strColumn].ToString().Trim());
                        strValue = Encoding.GetEncoding("gb2312").GetString(btTemp);
                        row[strColumn] = strValue;

                        strColumn = "ARTICLE";
                        btTemp = Encoding.GetEncoding("ISO-8859-1").GetBytes(row[strColumn].ToString().Trim());
                        strValue = Encoding.GetEncoding("gb2312").GetString(btTemp);
                        row[strColumn] = strValue;

                        strColumn = "COLORDES";
                        btTemp = Encoding.GetEncoding("ISO-8859-1").GetBytes(row[strColumn].ToString().Trim());
                        strValue = Encoding.GetEncoding("gb2312").GetString(btTemp);
                        row[strColumn] = strValue;

                        strColumn = "REMARK";
                        btTemp = Encoding.GetEncoding("ISO-8859-1").GetBytes(row[strColumn].ToString().Trim());
                        strValue = Encoding.GetEncoding("gb2312").GetString(btTemp);
                        row[strColumn] = strValue;
                    }
                }
                // Merge adds the WB13QI table to the caller's set, and that same set is returned.
                setResult.Merge(setResultTemp);
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown, so callers see the original exception.
                Tracer.Error(ex.StackTrace, ex);
                throw;
            }


            return setResult;
        }
    }
}
