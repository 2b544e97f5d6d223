using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Lanmeria.TP.OpenAPI.Demo;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Xunit;

namespace OpenAPIDemo.Tests
{
    /// <summary>What the report window does, driven through its controls against the T+ server stand-in.</summary>
    public class ReportInfoTests
    {
        /// <summary>
        /// A static initializer runs once, so all tests share one server; its endless Serve loop
        /// runs on a background thread and does not keep the test process alive.
        /// </summary>
        static readonly string port = StartServer();

        static string StartServer()
        {
            // Binding to port 0 lets the OS choose a free port, which is read back and released
            // for the HttpListener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string port = ((IPEndPoint)probe.LocalEndpoint).Port.ToString();
            probe.Stop();
            HttpListener listener = TPlusServer.Program.Start(port);
            new Thread(() => TPlusServer.Program.Serve(listener)) { IsBackground = true }.Start();
            return port;
        }

        // as Program builds it, with the settings of a v1 or v2 server
        static ReportInfo Open(string version, string privateKeyPath = "")
        {
            // The version segment selects the server's check: v1 needs the appkey header, v2 an
            // Authorization header.
            string serverUrl = "http://localhost:" + port + "/TPlus/api/" + version + "/";
            // Org id and token are empty and FromOrgId is false; only the v2 test passes a key
            // path.
            var form = new ReportInfo(new OpenAPI(serverUrl, "appkey", "appsecret"), serverUrl, "appkey", "appsecret", "", "", false, privateKeyPath);
            form.Show();
            return form;
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested containers too; Single throws if the name is missing or used twice,
            // so a renamed control fails the test.
            return (T)form.Controls.Find(name, true).Single();
        }

        static void Search(Form form, string title)
        {
            Find<TextBox>(form, "tb_Title").Text = title;
            Find<Button>(form, "btn_searchReportSolution").PerformClick();
        }

        static string[] Column(Form form, string listName, int subItem = 0)
        {
            // SubItems[0] is the item's own text, so subItem 0 gives the first column.
            return Find<ListView>(form, listName).Items.Cast<ListViewItem>().Select(item => item.SubItems[subItem].Text).ToArray();
        }

        static int FindNext(Form form, string textBox, string button, string listName, string text)
        {
            Find<TabControl>(form, "tc_reportData").SelectedTab = (TabPage)Find<Button>(form, button).Parent;
            Find<TextBox>(form, textBox).Text = text;
            Find<Button>(form, button).PerformClick();
            // Single requires exactly one selected row after the click.
            return Find<ListView>(form, listName).SelectedIndices.Cast<int>().Single();
        }

        [Fact]
        public void V1SearchListsTheMatchesAndTheFirstReport()
        {
            using (var form = Open("v1"))
            {
                Search(form, "销售");

                Assert.Equal(new[] { "SA_SaleDispatchDetailRpt", "SA_SaleOrderStatRpt" }, Column(form, "lv_reportInfo"));
                Assert.Equal(new[] { "销售出库单明细表", "销售订单统计表" }, Column(form, "lv_reportInfo", 1));
                Assert.Equal(new[] { "ST0302", "SA0405" }, Column(form, "lv_reportInfo", 2));
                Assert.Equal(new[] { "VoucherDate", "VoucherCode", "PartnerName", "InventoryName", "Quantity", "Quantity2", "Amount" }, Column(form, "lv_col"));
                Assert.Equal("往来单位", Column(form, "lv_col", 2)[2]);
                Assert.Equal(new[] { "单据日期", "客户", "存货", "存货分类" }, Column(form, "lv_searchItem", 1));
                Assert.Equal(new[] { "PartnerName", "InventoryName", "WarehouseName" }, Column(form, "lv_groupItem"));
            }
        }

        [Fact]
        public void V2SearchSignsWithThePrivateKey()
        {
            // A fresh 2048-bit RSA private key is written as PEM to a temp file and passed as the
            // key path; the file is deleted even if an assertion fails.
            string keyPath = Path.GetTempFileName();
            try
            {
                var generator = new RsaKeyPairGenerator();
                generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
                using (var writer = File.CreateText(keyPath))
                {
                    new PemWriter(writer).WriteObject(generator.GenerateKeyPair().Private);
                }
                using (var form = Open("v2", keyPath))
                {
                    Search(form, "现存量");

                    Assert.Equal(new[] { "ST_CurrentStockRpt" }, Column(form, "lv_reportInfo"));
                    Assert.Equal(new[] { "仓库", "存货编码", "现存量", "可用量" }, Column(form, "lv_col", 1));
                    Assert.Equal(new[] { "Warehouse", "Inventory" }, Column(form, "lv_searchItem"));
                    Assert.Equal(new[] { "WarehouseName" }, Column(form, "lv_groupItem"));
                }
            }
            finally
            {
                File.Delete(keyPath);
            }
        }

        [Fact]
        public void ClickingAnotherReportShowsItsLists()
        {
            using (var form = Open("v1"))
            {
                Search(form, "销售");
                var reports = Find<ListView>(form, "lv_reportInfo");
                reports.Items[1].Selected = true;
                // Setting Selected raises no Click, so the protected OnClick is invoked by
                // reflection, as a mouse click would do.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(reports, new object[] { EventArgs.Empty });

                Assert.Equal(new[] { "PartnerName", "OrderQuantity", "OrderAmount", "ExecutedQuantity" }, Column(form, "lv_col"));
                Assert.Equal(new[] { "VoucherDate", "Department", "Clerk" }, Column(form, "lv_searchItem"));
                Assert.Equal(new[] { "部门名称", "业务员" }, Column(form, "lv_groupItem", 1));
            }
        }

        [Fact]
        public void FindSelectsTheNextRowWhoseNameHoldsTheText()
        {
            using (var form = Open("v1"))
            {
                Search(form, "销售");

                // Repeating the same text continues past the last match: 数量 is found in row 4,
                // then in row 5.
                Assert.Equal(4, FindNext(form, "tb_col", "btn_colSearch", "lv_col", "数量"));
                Assert.Equal(5, FindNext(form, "tb_col", "btn_colSearch", "lv_col", "数量"));
                Assert.Equal(0, FindNext(form, "tb_col", "btn_colSearch", "lv_col", "单据")); // new text: from the top again
                // The same next-match rule holds for the search and group lists.
                Assert.Equal(2, FindNext(form, "tb_search", "btn_searchItem", "lv_searchItem", "存货"));
                Assert.Equal(3, FindNext(form, "tb_search", "btn_searchItem", "lv_searchItem", "存货"));
                Assert.Equal(0, FindNext(form, "tb_group", "btn_groupItem", "lv_groupItem", "名称"));
                Assert.Equal(1, FindNext(form, "tb_group", "btn_groupItem", "lv_groupItem", "名称"));
            }
        }

        [Fact]
        public void RequestJsonHoldsTheCheckedRows()
        {
            using (var form = Open("v1"))
            {
                Search(form, "销售");
                // Checks columns 0 and 4, search item 1 and group item 2; the JSON below expects
                // VoucherDate,Quantity, Partner and WarehouseName.
                Find<ListView>(form, "lv_col").Items[0].Checked = true;
                Find<ListView>(form, "lv_col").Items[4].Checked = true;
                Find<ListView>(form, "lv_searchItem").Items[1].Checked = true;
                Find<ListView>(form, "lv_groupItem").Items[2].Checked = true;
                // Switches to tab 3 before reading tb_request, the request JSON.
                Find<TabControl>(form, "tc_reportData").SelectedIndex = 3;

                string json = Find<TextBox>(form, "tb_request").Text;
                // Checks four-space indentation after removing carriage returns, so the check
                // holds with either line ending.
                Assert.Contains("\n    \"request\": {", json.Replace("\r", ""));
                // Paging is expected as page 1 of 100 rows, and the search item's default fields
                // as empty strings.
                var expected = JObject.Parse(@"{""request"":{""ReportName"":""SA_SaleDispatchDetailRpt"",""PageIndex"":1,""PageSize"":100,
                    ""SearchItems"":[{""ColumnName"":""Partner"",""BeginDefault"":"""",""BeginDefaultText"":"""",""EndDefault"":"""",""EndDeafultText"":""""}],
                    ""GroupItems"":[{""ColumnName"":""WarehouseName""}],""ReportTableColNames"":""VoucherDate,Quantity""}}");
                // DeepEquals ignores property order and whitespace; the JSON is shown as the
                // failure message.
                Assert.True(JToken.DeepEquals(expected, JObject.Parse(json)), json);
            }
        }
    }
}
