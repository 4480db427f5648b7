/*
 * Drives the stock quality screen: it takes the connection, report proxy and parameters from the
 * host, lets the user filter by article and batch, shows the result, and exports it to Excel.
 * SetUp must run before either button, since it creates the WB13QIData used for queries and the
 * WB13QIReport used for export. setUI is shared state: the query refills it and the export reads
 * whatever it holds at that moment.
 */
using System;
using System.Collections.Generic;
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
    /// <summary>
    /// WB13QI.xaml 的交互逻辑
    /// </summary>
    public partial class WB13QI : DocumentBase
    {
        public OracleConnection OracleDB;

        private INTEXDataSet iNTEXDataSet;

        public global::IntexReptServBLClient proxy;

        private Dictionary<string, object> dicParamater;

        //实例化变量

        public OracleCommand orlReadCommand = new OracleCommand();

        private WB13QIData m_Data;
        private WB13QIData m_DataX;
        private WB13QIReport m_rpt;
        public DataSet setUI = new DataSet();
        public DataSet dsParamaters;
        DataRow dwUI;
        DataTable tbUI;
        string m_GSART;
        string m_GSVAR;
        string m_GSCOLOR;

        String m_Supplier;

        public DataSet dsResult;

        string fromorderdate = "";
        string endorderdate = "";
        string fromincomedate = "";
        string endincomedate = "";
        

        public WB13QI()
        {
            this.InitializeComponent();
            this.Name = "成品库存质量分析";
        }

        public override void SetUp(Dictionary<string, object> dicParamater)
        {
            base.SetUp(dicParamater);
            this.InitializeComponent();
            this.dicParamater = dicParamater;
            // The casts throw if the host stored another type under these keys, and a missing key
            // throws from the dictionary indexer.
            this.OracleDB = (OracleConnection)dicParamater["OracleDB"];
            dsParamaters = (DataSet)dicParamater["dsParamaters"];
            this.proxy = (IntexReptServBLClient)dicParamater["proxy"];

            this.orlReadCommand = this.OracleDB.CreateCommand();
            this.orlReadCommand.Parameters.Add("OrdNum", OracleType.NVarChar).Value = "";

            //数据转换类实例化
            m_Data = new WB13QIData();
            // The query object gets the screen's connection, since BuildData creates its command
            // from it.
            m_Data.OracleDB = OracleDB;
            m_Data.proxy = proxy;
            m_rpt = new WB13QIReport(dicParamater);

            using (LongOperation wait = new LongOperation(this, "读取符合条件的记录"))
            {
                InitDataBinding();
            }
        }
        #region databind and control event catch
        private void ItemsControls_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

        }

        //启动页面初始化
        private void InitDataBinding()
        {
            try
            {
                //绑定
                this.iNTEXDataSet = (INTEXDataSet)this.FindResource("iNTEXDataSet");

                this.setUI = (DataSet)TryFindResource("setUI");
                if (this.setUI == null)
                {
                    this.setUI = new DataSet();
                }
                this.tbUI = new DataTable("TableUI");
                this.dwUI = this.tbUI.NewRow();
                // Tables are cleared so setUI holds nothing until the first query.
                this.setUI.Tables.Clear();

                txtArticle.Text = "";
                txtBATCH.Text = "";


            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }


        }


        #endregion

        #region Event Process
        //查询
        //查询单击
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String ARTICLE = txtArticle.Text.Trim();
                String BATCH = txtBATCH.Text.Trim();
                
                // An empty box becomes A, which BuildData treats as match all; typing A itself has
                // the same effect.
                if (ARTICLE == "")
                {
                    ARTICLE = "A";
                }

                if (BATCH == "")
                {
                    BATCH = "A";
                }
                //条件结构
                DataTable table = new DataTable("TableUI");
                table.Columns.Add("ARTICLE", typeof(string));
                table.Columns.Add("BATCH", typeof(string));

                // The row is never added to the table; it only carries the two filters that
                // BuildData reads by column name.
                DataRow row = table.NewRow();

                row["ARTICLE"] = ARTICLE;
                row["BATCH"] = BATCH;

                using (LongOperation wait = new LongOperation(this, "读取符合条件的记录"))
                {
                    DataSet dsTemp = new DataSet();
                    dsTemp = m_Data.BuildData(dsTemp, row);
                    // Clear empties the rows of existing tables before the merge, so a repeated
                    // query replaces the grid instead of adding to it.
                    setUI.Clear();
                    setUI.Merge(dsTemp);
                    MasterData.DataContext = setUI;
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
                MessageBox.Show(ex.Message);
            }

        }
        #endregion

        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            // A fresh data object built from the host parameters supplies the exAgent the report
            // writes through.
            m_DataX = new WB13QIData(dicParamater);
            m_DataX.OracleDB = OracleDB;
            m_DataX.proxy = proxy;
            m_rpt.exAgent = m_DataX.exAgent;
            // The report exports the rows of the last query; before any query setUI has no WB13QI
            // table, so filling fails and the error appears in the message box.
            m_rpt.dsSource = setUI;
            try
            {
                m_rpt.REPORT2EXCEL("EXCEL");
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
                MessageBox.Show(ex.Message);
            }
        }
    }
}
