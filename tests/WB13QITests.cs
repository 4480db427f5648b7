/*
 * Checks the WB13QI query and report against the database the report-server client reaches. Query
 * builds the one-row TableUI input and calls BuildData directly. Each test takes fresh parameters
 * from Program.Parameters, so its client picks up INTEX_DB at that moment.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using WPFExcelReport;
using Xunit;

public class WB13QITests
{
    // as SetUp joins m_Data and btnQuery_Click builds its row
    private static DataSet Query(Dictionary<string, object> dicParamater, string article, string batch)
    {
        WB13QIData data = new WB13QIData();
        data.OracleDB = (OracleConnection)dicParamater["OracleDB"];
        data.proxy = (IntexReptServBLClient)dicParamater["proxy"];
        DataTable table = new DataTable("TableUI");
        table.Columns.Add("ARTICLE", typeof(string));
        table.Columns.Add("BATCH", typeof(string));
        DataRow row = table.NewRow();
        row["ARTICLE"] = article;
        row["BATCH"] = batch;
        return data.BuildData(new DataSet(), row);
    }

    [Fact]
    public void QueryByArticleGivesItsLotsInChinese()
    {
        // Article T100 with batch A should match exactly one lot, with two pieces, an MTR of 150,
        // a color description and a remark.
        DataRow lot = Assert.Single(Query(Program.Parameters(), "T100", "A").Tables["WB13QI"].Select());
        Assert.Equal("T100-RED-01", lot["ARTICLE"]);
        Assert.Equal(2L, Convert.ToInt64(lot["PCNUM"]));
        Assert.Equal(150m, Convert.ToDecimal(lot["MTR"]));
        Assert.Equal("红色", lot["COLORDES"]);
        Assert.Equal("色差", lot["REMARK"]);
    }

    [Fact]
    public void QueryForAllGivesEveryPieceInStock()
    {
        // A for both fields should return every lot. Sorting by ARTICLE fixes the order, and a lot
        // without a color must hold an empty string, not DBNull.
        DataRow[] lots = Query(Program.Parameters(), "A", "A").Tables["WB13QI"].Select("", "ARTICLE");
        Assert.Equal(new[] { "T100-RED-01", "T200-BLUE-02" }, lots.Select(lot => lot["ARTICLE"]));
        Assert.Equal(new[] { 2L, 1L }, lots.Select(lot => Convert.ToInt64(lot["PCNUM"])));
        Assert.Equal("", lots[1]["COLORDES"]);
    }

    [Fact]
    public void FailedServerCallIsPassedOnToTheScreen()
    {
        // Port 1 makes the connection fail. The variable is cleared right after Parameters, so
        // only this dictionary's client uses the bad address.
        Environment.SetEnvironmentVariable("INTEX_DB", "Host=localhost;Port=1;Username=postgres;Password=postgres");
        Dictionary<string, object> dicParamater = Program.Parameters();
        Environment.SetEnvironmentVariable("INTEX_DB", null);
        Assert.ThrowsAny<Exception>(() => Query(dicParamater, "A", "A"));
    }

    [Fact]
    public void ReportWritesTheRowsBelowTheTemplateHeading()
    {
        Directory.CreateDirectory("Warehouse");
        Directory.CreateDirectory("C:/intex.w/Report/ZENVAREL");
        // The template is copied to the fixed path the report is expected to open it from.
        File.Copy("Report/ZENVAREL/ZENVARELSummaryReport.xls", "C:/intex.w/Report/ZENVAREL/ZENVARELSummaryReport.xls", true);
        Dictionary<string, object> dicParamater = Program.Parameters();
        WB13QIReport report = new WB13QIReport(dicParamater);
        report.exAgent = new WB13QIData(dicParamater).exAgent;
        report.dsSource = Query(dicParamater, "A", "A");
        report.REPORT2EXCEL("EXCEL");

        // The file name is the report caption followed by today's date in yyyyMMdd form.
        string saved = "Warehouse/成品库存质量情况" + DateTime.Now.ToString("yyyyMMdd") + ".xls";
        HSSFWorkbook workbook;
        using (FileStream stream = File.OpenRead(saved))
        {
            workbook = new HSSFWorkbook(stream);
        }
        Assert.Equal(1, workbook.NumberOfSheets);
        ISheet sheet = workbook.GetSheetAt(0);
        Assert.Equal("成品库存质量情况", sheet.GetRow(0).GetCell(0).StringCellValue);
        Assert.Equal("ARTICLE", sheet.GetRow(1).GetCell(0).StringCellValue);
        DataTable source = report.dsSource.Tables["WB13QI"];
        // Row 0 holds the title and row 1 the headings, so the data starts at row 2. With two
        // lots, LastRowNum is 3.
        Assert.Equal(source.Rows.Count + 2, sheet.LastRowNum + 1);
        for (int i = 0; i < source.Rows.Count; i++)
        {
            IRow row = sheet.GetRow(i + 2);
            // Each cell must hold the source value as text, in the order of report.columns.
            Assert.Equal(report.columns.Cast<string>().Select(column => source.Rows[i][column].ToString()),
                row.Cells.Select(cell => cell.StringCellValue));
        }
    }
}
