/*
 * Fills an .xls template through NPOI. Open loads the workbook, CreateNewSheet copies a template
 * sheet under a caption and keeps only that copy, SetCellValue writes text at a 1-based row and
 * column, and Save writes the file. Calls must come in that order, because workbook and sheet
 * start null and Close clears them.
 */
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace WPFExcelReport
{
    public class ExcelAgent
    {
        public string Company = "";
        public string strExcelFile = "";
        private HSSFWorkbook workbook;
        private ISheet sheet;
        private string reportFile = "";

        public void Open(string file)
        {
            using (FileStream stream = File.OpenRead(file))
            {
                workbook = new HSSFWorkbook(stream);
            }
        }

        //复制模板页为新页，只留新页；报表存到file
        public void CreateNewSheet(string file, string templateSheet, string caption)
        {
            sheet = workbook.GetSheet(templateSheet).CopySheet(caption);
            // Goes backward so that each removal leaves the indexes still to visit unchanged.
            for (int i = workbook.NumberOfSheets - 1; i >= 0; i--)
            {
                if (workbook.GetSheetName(i) != caption)
                    workbook.RemoveSheetAt(i);
            }
            reportFile = file;
        }

        public void SetCellValue(int row, int column, string text, bool flag)
        {
            IRow line = sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1);
            line.CreateCell(column - 1).SetCellValue(text);
        }

        public void Save(string file)
        {
            // An empty name saves to the path that was given to CreateNewSheet.
            using (FileStream stream = File.Create(file == "" ? reportFile : file))
            {
                workbook.Write(stream);
            }
        }

        public void Close()
        {
            workbook = null;
            sheet = null;
        }
    }
}
