/*
 * Writes the WB13QI result table into a new sheet of a fixed Excel workbook through exAgent. The
 * column list set at construction gives the order of fields across each row, and REPORT2EXCEL
 * opens the workbook, creates the sheet, fills it and saves. The caller must assign dsSource and
 * exAgent first.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using ReflectionStudio.Core.Events;

namespace WPFExcelReport
{
    public class WB13QIReport : BaseReport
    {
        string strCompany = "ZENVAREL";
        string strExcelFile = "";

        public WB13QIReport()
        {
            AssignColumns();
        }

        public WB13QIReport(Dictionary<string, object> dicParamater): base(dicParamater)
        {
            // Both keys must be present, or the dictionary indexer throws before the columns are
            // assigned.
            this.strCompany = dicParamater["Company"].ToString().Trim();
            this.strExcelFile = dicParamater["ExcelFile"].ToString().Trim();
            AssignColumns();
        }

        private void AssignColumns()
        {
            // The names must match the query's column aliases; their order is the order of cells
            // in each sheet row.
            columns.Clear();
            columns.Add("ARTICLE");
            columns.Add("WBBBESCHICH");
            columns.Add("COLORDES");
            columns.Add("WBBEINDAT");
            columns.Add("WBBDPART");
            columns.Add("PCNUM");
            columns.Add("MTR");
            columns.Add("REMARK");
        }

        /// <summary>
        /// Each data row moves x by one and each column moves y by one: from (3,1), two rows of
        /// eight columns fill x 3 to 4 and y 1 to 8.
        /// </summary>
        public void FillInExcelData(ArrayList columns, DataSet setSoruce, int xStart = 2, int yStart = 1)
        {
            try
            {
                int xStartTemp = xStart;
                int yStartTemp = yStart;
                DataTable tbSource = setSoruce.Tables["WB13QI"];
                foreach (DataRow row in tbSource.Rows)
                {
                    yStartTemp = yStart;
                    foreach (String strColumn in columns)
                    {
                        exAgent.SetCellValue(xStartTemp, yStartTemp, row[strColumn].ToString(), false);
                        yStartTemp++;
                    }
                    xStartTemp++;
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
                throw;
            }
        }

        public void REPORT2EXCEL(string fileType)
        {
            string phy_sheet_tag = "";
            string cpt_sheet_tag = "";

            string excelTemplate = "HLTWB13QI";

            //Summary Report INDEX的模板
            strExcelFile = "ZENVAREL\\ZENVARELSummaryReport.xls";
            // The workbook path from the parameters is replaced by this fixed template in a fixed
            // local folder.
            string localTempPath = @"C:\intex.w\Report\" + strExcelFile;
            exAgent.Open(localTempPath);
            exAgent.Company = "";
            exAgent.strExcelFile = strExcelFile;
            string nowDate = DateTime.Now.ToString("yyyyMMdd");
            phy_sheet_tag = "Warehouse\\成品库存质量情况" + nowDate + ".xls";
            // Removing colons from the short time gives a tag such as 1405 for 14:05, depending on
            // the culture's time format.
            cpt_sheet_tag = DateTime.Now.ToShortTimeString().Replace(":", "");

            exAgent.CreateNewSheet(phy_sheet_tag, excelTemplate, cpt_sheet_tag);
            FillInExcelData(columns, dsSource, 3, 1);
            if (exAgent != null)
            {
                exAgent.Save("");
                
                exAgent.Close();
            }
        }
    }
}
