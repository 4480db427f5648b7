/*
 * Starts the WPF app. It builds the WB13QI screen, hands it the dictionary from Parameters, and
 * shows it in a window titled with the screen's name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Windows;

namespace WPFExcelReport
{
    public class Program
    {
        [STAThread]
        public static void Main()
        {
            WB13QI screen = new WB13QI();
            screen.SetUp(Parameters());
            new Application().Run(new Window { Title = screen.Name, Content = screen });
        }

        /// <summary>
        /// Each call builds a fresh report-server client, which reads INTEX_DB when it is created,
        /// so the variable's value at call time decides the database that client uses.
        /// </summary>
        public static Dictionary<string, object> Parameters()
        {
            Dictionary<string, object> dicParamater = new Dictionary<string, object>();
            dicParamater["OracleDB"] = new OracleConnection();
            dicParamater["dsParamaters"] = new DataSet();
            dicParamater["proxy"] = new IntexReptServBLClient();
            dicParamater["Company"] = "ZENVAREL";
            dicParamater["ExcelFile"] = "";
            return dicParamater;
        }
    }
}
