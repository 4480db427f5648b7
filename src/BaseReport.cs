/*
 * Holds a report's column names, Excel agent and source data. Neither constructor sets these, so
 * callers assign exAgent and dsSource themselves.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace WPFExcelReport
{
    public class BaseReport
    {
        public ArrayList columns = new ArrayList();
        public ExcelAgent exAgent;
        public DataSet dsSource;

        public BaseReport()
        {
        }

        public BaseReport(Dictionary<string, object> dicParamater)
        {
        }
    }
}
