/*
 * Looks up report solutions by title through an OpenAPI endpoint and helps assemble a report-data
 * request from the result. The search button sends the title in one of two ways: through the
 * OpenAPI client when the server URL contains "v1", or as a signed REST request otherwise. Both
 * routes hand the JSON text to handle_response, which keeps the parsed array in result for later
 * clicks on the report list. Three find buttons step through the column, search-item and
 * group-item lists, each remembering its own position and keyword. Opening the last tab builds the
 * request from the checked rows and shows it as indented JSON.
 */
using Lanmeria.TP.EAP.Cloud.DTO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Ufida.T.EAP.AopBase;
using Ufida.T.EAP.Net;
using Ufida.T.EAP.Net.security;


namespace Lanmeria.TP.OpenAPI.Demo
{
    class ReportInfo : Form
    {
        /// <summary>
        /// The text of this URL chooses the call route in the search handler. On the signed route
        /// it is also split into a server root and a resource prefix.
        /// </summary>
        string cmServerURL = "";
        OpenAPI TPlusAPI;
        /// <summary>
        /// Starts out null and is replaced only by handle_response. lv_reportInfo_Click indexes
        /// into it by list position.
        /// </summary>
        JArray result;

        private Label label1;
        private Button btn_searchReportSolution;
        private ListView lv_reportInfo;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private TextBox tb_Title;
        private TabControl tc_reportData;
        private TabPage tablePage0;
        private Button btn_colSearch;
        private Label label3;
        private TextBox tb_col;
        private Label label2;
        private ListView lv_col;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ListView lv_searchItem;
        private ColumnHeader columnHeader7;
        private ColumnHeader columnHeader8;
        private Button btn_searchItem;
        private Label label4;
        private TextBox tb_search;
        private ListView lv_groupItem;
        private ColumnHeader columnHeader10;
        private ColumnHeader columnHeader11;
        private Button btn_groupItem;
        private Label label5;
        private TextBox tb_group;
        private TabPage tabPage3;
        private TextBox tb_request;
        private readonly string _appkey;
        private readonly string _appsecret;
        private readonly string _orgid;
        private readonly string _token_v2;
        /// <summary>
        /// When true, the org id goes into both the signed header set and the Authorization JSON.
        /// When false, an empty string is sent instead.
        /// </summary>
        private readonly bool fromOrgId;

        /// <summary>
        /// Stores every connection setting before the controls are built. privateKeyPath is
        /// declared near the end of the class but assigned here.
        /// </summary>
        public ReportInfo(OpenAPI TPlusAPI, string cmServerURL, string appkey, string appsecret, string orgid, string token_v2, bool fromOrgId, string privateKeyPath)
        {
            this.TPlusAPI = TPlusAPI;
            this.cmServerURL = cmServerURL;
            this._appkey = appkey;
            this._appsecret = appsecret;
            this._orgid = orgid;
            this._token_v2 = token_v2;
            this.fromOrgId = fromOrgId;
            this.privateKeyPath = privateKeyPath;
            InitializeComponent();
        }
        /// <summary>
        /// Builds the layout: a top panel holding the title box and search button, and a split
        /// container with the report list on the left and four tabs on the right. It also wires
        /// every event handler in this class. The check boxes on the three tab lists are what the
        /// request builder reads.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.btn_searchReportSolution = new System.Windows.Forms.Button();
            this.lv_reportInfo = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.tb_Title = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tc_reportData = new System.Windows.Forms.TabControl();
            this.tablePage0 = new System.Windows.Forms.TabPage();
            this.lv_col = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.btn_colSearch = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.tb_col = new System.Windows.Forms.TextBox();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.lv_searchItem = new System.Windows.Forms.ListView();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.btn_searchItem = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.tb_search = new System.Windows.Forms.TextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.lv_groupItem = new System.Windows.Forms.ListView();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.btn_groupItem = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.tb_group = new System.Windows.Forms.TextBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tb_request = new System.Windows.Forms.TextBox();
            this.tc_reportData.SuspendLayout();
            this.tablePage0.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(29, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 22);
            this.label1.TabIndex = 0;
            this.label1.Text = "报表中文名称";
            this.label1.UseCompatibleTextRendering = true;
            // 
            // btn_searchReportSolution
            // 
            this.btn_searchReportSolution.BackColor = System.Drawing.Color.White;
            this.btn_searchReportSolution.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_searchReportSolution.Location = new System.Drawing.Point(395, 20);
            this.btn_searchReportSolution.Name = "btn_searchReportSolution";
            this.btn_searchReportSolution.Size = new System.Drawing.Size(113, 26);
            this.btn_searchReportSolution.TabIndex = 1;
            this.btn_searchReportSolution.Text = "查询";
            this.btn_searchReportSolution.UseVisualStyleBackColor = false;
            this.btn_searchReportSolution.Click += new System.EventHandler(this.btnSearchEnglishName_Click);
            // 
            // lv_reportInfo
            // 
            this.lv_reportInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lv_reportInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.lv_reportInfo.HideSelection = false;
            this.lv_reportInfo.Location = new System.Drawing.Point(3, 21);
            this.lv_reportInfo.Name = "lv_reportInfo";
            this.lv_reportInfo.Size = new System.Drawing.Size(348, 580);
            this.lv_reportInfo.TabIndex = 10;
            this.lv_reportInfo.UseCompatibleStateImageBehavior = false;
            this.lv_reportInfo.View = System.Windows.Forms.View.Details;
            this.lv_reportInfo.Click += new System.EventHandler(this.lv_reportInfo_Click);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "名称";
            this.columnHeader1.Width = 174;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "标题";
            this.columnHeader2.Width = 145;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "菜单编码";
            this.columnHeader3.Width = 151;
            // 
            // tb_Title
            // 
            this.tb_Title.Location = new System.Drawing.Point(133, 21);
            this.tb_Title.Name = "tb_Title";
            this.tb_Title.Size = new System.Drawing.Size(256, 25);
            this.tb_Title.TabIndex = 11;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(127, 15);
            this.label2.TabIndex = 12;
            this.label2.Text = "双击切换报表数据";
            // 
            // tc_reportData
            // 
            this.tc_reportData.Controls.Add(this.tablePage0);
            this.tc_reportData.Controls.Add(this.tabPage1);
            this.tc_reportData.Controls.Add(this.tabPage2);
            this.tc_reportData.Controls.Add(this.tabPage3);
            this.tc_reportData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tc_reportData.Location = new System.Drawing.Point(0, 0);
            this.tc_reportData.Name = "tc_reportData";
            this.tc_reportData.SelectedIndex = 0;
            this.tc_reportData.Size = new System.Drawing.Size(1051, 604);
            this.tc_reportData.TabIndex = 13;
            this.tc_reportData.SelectedIndexChanged += new System.EventHandler(this.tc_reportData_SelectedIndexChanged);
            // 
            // tablePage0
            // 
            this.tablePage0.Controls.Add(this.lv_col);
            this.tablePage0.Controls.Add(this.btn_colSearch);
            this.tablePage0.Controls.Add(this.label3);
            this.tablePage0.Controls.Add(this.tb_col);
            this.tablePage0.Location = new System.Drawing.Point(4, 25);
            this.tablePage0.Name = "tablePage0";
            this.tablePage0.Padding = new System.Windows.Forms.Padding(3);
            this.tablePage0.Size = new System.Drawing.Size(1043, 575);
            this.tablePage0.TabIndex = 0;
            this.tablePage0.Text = "报表栏目查询";
            this.tablePage0.UseVisualStyleBackColor = true;
            // 
            // lv_col
            // 
            this.lv_col.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lv_col.CheckBoxes = true;
            this.lv_col.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.lv_col.FullRowSelect = true;
            this.lv_col.GridLines = true;
            this.lv_col.HideSelection = false;
            this.lv_col.LabelEdit = true;
            this.lv_col.Location = new System.Drawing.Point(9, 68);
            this.lv_col.Name = "lv_col";
            this.lv_col.Size = new System.Drawing.Size(1026, 499);
            this.lv_col.TabIndex = 8;
            this.lv_col.UseCompatibleStateImageBehavior = false;
            this.lv_col.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "字段";
            this.columnHeader4.Width = 350;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "名称";
            this.columnHeader5.Width = 308;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "原始名称";
            this.columnHeader6.Width = 301;
            // 
            // btn_colSearch
            // 
            this.btn_colSearch.Location = new System.Drawing.Point(476, 23);
            this.btn_colSearch.Name = "btn_colSearch";
            this.btn_colSearch.Size = new System.Drawing.Size(88, 25);
            this.btn_colSearch.TabIndex = 7;
            this.btn_colSearch.Text = "查询";
            this.btn_colSearch.UseVisualStyleBackColor = true;
            this.btn_colSearch.Click += new System.EventHandler(this.btnSearchEnglishCol_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(18, 27);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(67, 15);
            this.label3.TabIndex = 5;
            this.label3.Text = "栏目名称";
            // 
            // tb_col
            // 
            this.tb_col.Location = new System.Drawing.Point(91, 23);
            this.tb_col.Name = "tb_col";
            this.tb_col.Size = new System.Drawing.Size(379, 25);
            this.tb_col.TabIndex = 6;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.lv_searchItem);
            this.tabPage1.Controls.Add(this.btn_searchItem);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.tb_search);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(1043, 575);
            this.tabPage1.TabIndex = 1;
            this.tabPage1.Text = "查询项";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // lv_searchItem
            // 
            this.lv_searchItem.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lv_searchItem.CheckBoxes = true;
            this.lv_searchItem.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader7,
            this.columnHeader8});
            this.lv_searchItem.FullRowSelect = true;
            this.lv_searchItem.GridLines = true;
            this.lv_searchItem.HideSelection = false;
            this.lv_searchItem.Location = new System.Drawing.Point(9, 68);
            this.lv_searchItem.Name = "lv_searchItem";
            this.lv_searchItem.Size = new System.Drawing.Size(1026, 499);
            this.lv_searchItem.TabIndex = 14;
            this.lv_searchItem.UseCompatibleStateImageBehavior = false;
            this.lv_searchItem.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "字段";
            this.columnHeader7.Width = 350;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "名称";
            this.columnHeader8.Width = 308;
            // 
            // btn_searchItem
            // 
            this.btn_searchItem.Location = new System.Drawing.Point(488, 23);
            this.btn_searchItem.Name = "btn_searchItem";
            this.btn_searchItem.Size = new System.Drawing.Size(88, 25);
            this.btn_searchItem.TabIndex = 10;
            this.btn_searchItem.Text = "查询";
            this.btn_searchItem.UseVisualStyleBackColor = true;
            this.btn_searchItem.Click += new System.EventHandler(this.btn_searchItem_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 26);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(82, 15);
            this.label4.TabIndex = 8;
            this.label4.Text = "查询项名称";
            // 
            // tb_search
            // 
            this.tb_search.Location = new System.Drawing.Point(103, 23);
            this.tb_search.Name = "tb_search";
            this.tb_search.Size = new System.Drawing.Size(379, 25);
            this.tb_search.TabIndex = 9;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.lv_groupItem);
            this.tabPage2.Controls.Add(this.btn_groupItem);
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Controls.Add(this.tb_group);
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(1043, 575);
            this.tabPage2.TabIndex = 2;
            this.tabPage2.Text = "分组项";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // lv_groupItem
            // 
            this.lv_groupItem.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lv_groupItem.CheckBoxes = true;
            this.lv_groupItem.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader10,
            this.columnHeader11});
            this.lv_groupItem.FullRowSelect = true;
            this.lv_groupItem.GridLines = true;
            this.lv_groupItem.HideSelection = false;
            this.lv_groupItem.Location = new System.Drawing.Point(6, 60);
            this.lv_groupItem.Name = "lv_groupItem";
            this.lv_groupItem.Size = new System.Drawing.Size(1029, 507);
            this.lv_groupItem.TabIndex = 14;
            this.lv_groupItem.UseCompatibleStateImageBehavior = false;
            this.lv_groupItem.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "字段";
            this.columnHeader10.Width = 350;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "名称";
            this.columnHeader11.Width = 308;
            // 
            // btn_groupItem
            // 
            this.btn_groupItem.Location = new System.Drawing.Point(510, 17);
            this.btn_groupItem.Name = "btn_groupItem";
            this.btn_groupItem.Size = new System.Drawing.Size(88, 25);
            this.btn_groupItem.TabIndex = 13;
            this.btn_groupItem.Text = "查询";
            this.btn_groupItem.UseVisualStyleBackColor = true;
            this.btn_groupItem.Click += new System.EventHandler(this.btn_groupItem_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(15, 21);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(82, 15);
            this.label5.TabIndex = 11;
            this.label5.Text = "分组项名称";
            // 
            // tb_group
            // 
            this.tb_group.Location = new System.Drawing.Point(112, 17);
            this.tb_group.Name = "tb_group";
            this.tb_group.Size = new System.Drawing.Size(379, 25);
            this.tb_group.TabIndex = 12;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.tb_request);
            this.tabPage3.Location = new System.Drawing.Point(4, 25);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(1043, 575);
            this.tabPage3.TabIndex = 3;
            this.tabPage3.Text = "reportData请求json";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // tb_request
            // 
            this.tb_request.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_request.Location = new System.Drawing.Point(0, 0);
            this.tb_request.Multiline = true;
            this.tb_request.Name = "tb_request";
            this.tb_request.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tb_request.Size = new System.Drawing.Size(1043, 575);
            this.tb_request.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Gray;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.tb_Title);
            this.panel1.Controls.Add(this.btn_searchReportSolution);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1409, 62);
            this.panel1.TabIndex = 14;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 62);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel1.Controls.Add(this.lv_reportInfo);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tc_reportData);
            this.splitContainer1.Size = new System.Drawing.Size(1409, 604);
            this.splitContainer1.SplitterDistance = 354;
            this.splitContainer1.TabIndex = 15;
            // 
            // ReportInfo
            // 
            this.ClientSize = new System.Drawing.Size(1409, 666);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Name = "ReportInfo";
            this.Text = "T+报表信息";
            this.tc_reportData.ResumeLayout(false);
            this.tablePage0.ResumeLayout(false);
            this.tablePage0.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void btnSearchEnglishName_Click(object sender, EventArgs e)
        {
            // The match is a case-insensitive substring test, so "v1" anywhere in the URL selects
            // the OpenAPI client route.
            if (cmServerURL.ToLower().Contains("v1"))
            {
                // Only this route rejects an empty title. The signed route sends whatever the box
                // holds.
                if (string.IsNullOrEmpty(tb_Title.Text))
                {
                    MessageBox.Show("请输入title");
                    return;
                }
                try
                {
                    string path = "reportQuery/GetReportSolutionsByTitle";
                    // Serializes the title inside an ArgWrapper to form the call's JSON argument.
                    var json_parameter = new JavaScriptSerializer().Serialize(new ArgWrapper<string>(tb_Title.Text));
                    var result = TPlusAPI.Call<string>(path, json_parameter);
                    handle_response(result);
                }
                catch (Exception ex)
                {
                    // This also catches parse and indexing exceptions thrown inside
                    // handle_response. Any of them shows the same "not found" message.
                    MessageBox.Show("\t未查询到此报表!\n" + ex.Message);
                }
            }
            else
            {
                try
                {
                    // extInfo carries the access token into the signed token, next to the
                    // serialized header set.
                    Dictionary<String, Object> extInfo = new Dictionary<string, object>()
                    {
                        {"access_token",_token_v2}
                    };
                    Dictionary<String, Object> headers = new Dictionary<string, object>()
                    {
                        {"appkey",_appkey},
                        {"orgid",fromOrgId?_orgid:string.Empty},
                        {"appsecret",_appsecret}
                    };
                    // This is checked before any signing or network work. A missing or nonexistent
                    // key file ends the search with a prompt.
                    if (string.IsNullOrEmpty(privateKeyPath) || !File.Exists(privateKeyPath))
                    {
                        MessageBox.Show("请指定私钥路径！");
                        return;
                    }

                    string headers_s = new RestSharp.Serializers.JsonSerializer().Serialize(headers);
                    // The header dictionary is serialized to JSON and signed with the private key
                    // file. The resulting token becomes authInfo below.
                    string authInfo = new TokenManage().CreateSignedToken(headers_s, privateKeyPath, extInfo);

                    ITRestRequest request = new TRestRequest();
                    request.Method = TMethod.POST;
                    string serviceUrl = cmServerURL.Substring(0, cmServerURL.IndexOf('/', cmServerURL.IndexOf("//") + 2) + 1);
                    request.Resource = cmServerURL.Replace(serviceUrl, "") + "reportQuery/GetReportSolutionsByTitle";

                    // The JSON is built by concatenation and the values are inserted verbatim.
                    // When fromOrgId is true, the org id is placed without quotes; otherwise orgId
                    // is the empty quoted string.
                    string authString = @"{""appKey"":""" + _appkey + @""",""authInfo"":""" + authInfo + @""",""orgId"":" + (fromOrgId ? _orgid : ("\"" + string.Empty + "\"")) + "}";
                    // The UTF-8 bytes of that JSON are Base64-encoded and sent as the
                    // Authorization header.
                    var authbase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(authString));
                    request.AddParameter("Authorization", authbase64, TParameterType.HTTP_HEADER);

                    var bizData = new JavaScriptSerializer().Serialize(new ArgWrapper<string>(tb_Title.Text));
                    // The title travels as the "_args" parameter, in the same wrapper shape the v1
                    // route uses.
                    request.AddParameter("_args", bizData);

                    // The client is rooted at serviceUrl, and the request's Resource supplies the
                    // rest of the path.
                    string result = new TRestClient(serviceUrl).Execute(request);
                    handle_response(result);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("\t未查询到此报表!\n" + ex.Message);
                }
            }
        }
        /// <summary>
        /// Parses the response as a JSON array and keeps it in result. It then clears all four
        /// lists, lists every report, and fills the three detail lists from the first report only.
        /// Text that is not an array makes JArray.Parse throw. An empty array makes jsonObj[0]
        /// throw after the report list was cleared; either exception reaches the caller's catch.
        /// </summary>
        private void handle_response(string result)
        {
            JArray jsonObj = JArray.Parse(result);
            this.result = jsonObj;
            lv_reportInfo.Items.Clear();
            lv_groupItem.Items.Clear();
            lv_searchItem.Items.Clear();
            lv_col.Items.Clear();

            // Rows are added in array order, so a row's index in lv_reportInfo equals its index in
            // result.
            for (int index = 0; index < jsonObj.Count; index++)
            {
                string item_text_1 = (string)jsonObj[index]["Name"];
                string item_text_2 = (string)jsonObj[index]["Title"];
                string item_text_3 = (string)jsonObj[index]["Code"];
                ListViewItem item = new ListViewItem();
                item.Text = item_text_1;
                item.SubItems.Add(item_text_2);
                item.SubItems.Add(item_text_3);

                lv_reportInfo.Items.Add(item);
            }
            // Column order matches the headers: Name, then Title, then OriginalTitle.
            for (int index = 0; index < ((JArray)jsonObj[0]["TableCols"]).Count; index++)
            {
                string item_text_2 = (string)jsonObj[0]["TableCols"][index]["Title"];
                string item_text_3 = (string)jsonObj[0]["TableCols"][index]["OriginalTitle"];
                string item_text_1 = (string)jsonObj[0]["TableCols"][index]["Name"];
                ListViewItem item = new ListViewItem();
                item.Text = item_text_1;
                item.SubItems.Add(item_text_2);
                item.SubItems.Add(item_text_3);

                lv_col.Items.Add(item);
            }

            for (int index = 0; index < ((JArray)jsonObj[0]["SearchItems"]).Count; index++)
            {
                string item_text_1 = (string)jsonObj[0]["SearchItems"][index]["ColumnName"];
                string item_text_2 = (string)jsonObj[0]["SearchItems"][index]["FieldTitle"];
                ListViewItem item = new ListViewItem();
                item.Text = item_text_1;
                item.SubItems.Add(item_text_2);
                lv_searchItem.Items.Add(item);
            }

            for (int index = 0; index < ((JArray)jsonObj[0]["GroupItems"]).Count; index++)
            {
                string item_text_1 = (string)jsonObj[0]["GroupItems"][index]["ColumnName"];
                string item_text_2 = (string)jsonObj[0]["GroupItems"][index]["GroupTitle"];
                ListViewItem item = new ListViewItem();
                item.Text = item_text_1;
                item.SubItems.Add(item_text_2);
                lv_groupItem.Items.Add(item);
            }
        }

        /// <summary>
        /// Refills the detail lists from the report whose row was clicked.
        /// </summary>
        private void lv_reportInfo_Click(object sender, EventArgs e)
        {
            // With a single report, handle_response has already shown its details, so the click
            // changes nothing.
            if (result.Count == 1)
            {
                return;
            }
            // The lists are cleared before the selection check, so a click that leaves nothing
            // selected empties them.
            lv_col.Items.Clear();
            lv_searchItem.Items.Clear();
            lv_groupItem.Items.Clear();

            if (lv_reportInfo.SelectedItems.Count == 0)
            {
                return;
            }
            int index = lv_reportInfo.SelectedItems[0].Index;
            for (int index_cur = 0; index_cur < ((JArray)result[index]["TableCols"]).Count; index_cur++)
            {
                string item_text_2 = (string)result[index]["TableCols"][index_cur]["Title"];
                string item_text_3 = (string)result[index]["TableCols"][index_cur]["OriginalTitle"];
                string item_text_1 = (string)result[index]["TableCols"][index_cur]["Name"];
                ListViewItem item = new ListViewItem();
                item.Text = item_text_1;
                item.SubItems.Add(item_text_2);
                item.SubItems.Add(item_text_3);

                lv_col.Items.Add(item);
            }

            for (int index_cur = 0; index_cur < ((JArray)result[index]["SearchItems"]).Count; index_cur++)
            {
                string item_text_1 = (string)result[index]["SearchItems"][index_cur]["ColumnName"];
                string item_text_2 = (string)result[index]["SearchItems"][index_cur]["FieldTitle"];
                ListViewItem item = new ListViewItem();
                item.Text = item_text_1;
                item.SubItems.Add(item_text_2);
                lv_searchItem.Items.Add(item);
            }

            for (int index_cur = 0; index_cur < ((JArray)result[index]["GroupItems"]).Count; index_cur++)
            {
                string item_text_1 = (string)result[index]["GroupItems"][index_cur]["ColumnName"];
                string item_text_2 = (string)result[index]["GroupItems"][index_cur]["GroupTitle"];
                ListViewItem item = new ListViewItem();
                item.Text = item_text_1;
                item.SubItems.Add(item_text_2);
                lv_groupItem.Items.Add(item);
            }
        }

        /// <summary>
        /// Each list keeps its own last match row and keyword. A row of -1 means the next find
        /// starts at row 0.
        /// </summary>
        int cur_find_col_row_index = -1;//当前找到的栏目行
        int cur_find_group_row_index = -1;//当前找到的分组行
        int cur_find_search_row_index = -1;//当前找到的查询项行

        string cur_find_col_text = string.Empty;//当前查询栏目关键字
        string cur_find_group_text = string.Empty;//当前查询分组关键字
        string cur_find_search_text = string.Empty;//当前查询项关键字



        /// <summary>
        /// Scans rows after nBeginRow for a case-sensitive substring match in the second column
        /// (the name column) and returns the first hit, or -1. It does not wrap. With matches at
        /// rows 2 and 5, successive calls from -1, 2 and 5 return 2, 5 and -1. Because -1 is then
        /// stored, the next click starts again from the top.
        /// </summary>
        private int find_list_text(ListView listView, int nBeginRow, string strText)
        {
            int nFindRow = -1;

            int rowCount = listView.Items.Count;//项目总数
            // This guards a remembered row that is past the end, for example after the list was
            // reloaded with fewer rows.
            if (nBeginRow >= rowCount)
            {
                return -1;
            }
            for (int i = nBeginRow + 1; i < listView.Items.Count; i++)//开始位置为之前查询结果的下一行
            {
                if (listView.Items[i].SubItems[1].Text.Contains(strText))
                {
                    nFindRow = i;
                    break;
                }
            }
            return nFindRow;
        }

        /// <summary>
        /// Find-next over lv_col. A new keyword restarts at the top, and repeating the same keyword
        /// continues from the last match.
        /// </summary>
        private void btnSearchEnglishCol_Click(object sender, EventArgs e)
        {
            if (tb_col.Text != cur_find_col_text)//如果查询关键字发生变化，从第一行开始查询
            {
                cur_find_col_row_index = -1;
            }
            // The keyword is stored even when empty, so typing text again after clearing the box
            // counts as a change.
            cur_find_col_text = tb_col.Text;
            if (string.IsNullOrEmpty(tb_col.Text))
            {
                return;
            }
            cur_find_col_row_index = find_list_text(lv_col, cur_find_col_row_index, tb_col.Text);

            if (cur_find_col_row_index < 0)
            {
                MessageBox.Show("未找到查询项");
                return;
            }
            lv_col.SelectedItems.Clear();//清除选择项
            lv_col.Items[cur_find_col_row_index].Selected = true;//选中项
            lv_col.Items[cur_find_col_row_index].Focused = true;//定位到项
            lv_col.EnsureVisible(cur_find_col_row_index);//显示在最前面
        }

        /// <summary>
        /// Find-next over lv_groupItem, with the same restart and continue rules as the column
        /// search.
        /// </summary>
        private void btn_groupItem_Click(object sender, EventArgs e)
        {
            if (tb_group.Text != cur_find_group_text)//如果查询关键字发生变化，从第一行开始查询
            {
                cur_find_group_row_index = -1;
            }
            cur_find_group_text = tb_group.Text;
            if (string.IsNullOrEmpty(tb_group.Text))
            {
                return;
            }
            cur_find_group_row_index = find_list_text(lv_groupItem, cur_find_group_row_index, tb_group.Text);

            if (cur_find_group_row_index < 0)
            {
                MessageBox.Show("未找到查询项");
                return;
            }
            lv_groupItem.SelectedItems.Clear();//清除选择项
            lv_groupItem.Items[cur_find_group_row_index].Selected = true;//选中项
            lv_groupItem.Items[cur_find_group_row_index].Focused = true;//定位到项
            lv_groupItem.EnsureVisible(cur_find_group_row_index);//显示在最前面
        }

        /// <summary>
        /// Find-next over lv_searchItem, with the same restart and continue rules as the column
        /// search.
        /// </summary>
        private void btn_searchItem_Click(object sender, EventArgs e)
        {
            if (tb_search.Text != cur_find_search_text)//如果查询关键字发生变化，从第一行开始查询
            {
                cur_find_search_row_index = -1;
            }
            cur_find_search_text = tb_search.Text;
            if (string.IsNullOrEmpty(tb_search.Text))
            {
                return;
            }
            cur_find_search_row_index = find_list_text(lv_searchItem, cur_find_search_row_index, tb_search.Text);

            if (cur_find_search_row_index < 0)
            {
                MessageBox.Show("未找到查询项");
                return;
            }
            lv_searchItem.SelectedItems.Clear();//清除选中项
            lv_searchItem.Items[cur_find_search_row_index].Selected = true;//选中项
            lv_searchItem.Items[cur_find_search_row_index].Focused = true;//定位到项
            lv_searchItem.EnsureVisible(cur_find_search_row_index);//显示在最前面
        }

        /// <summary>
        /// Any tab change empties the request box. Only the last tab rebuilds it, and only when
        /// reports are listed.
        /// </summary>
        private void tc_reportData_SelectedIndexChanged(object sender, EventArgs e)
        {
            tb_request.Text = string.Empty;
            if (lv_reportInfo.Items.Count == 0)
            {
                return;
            }
            if (tc_reportData.SelectedTab == tabPage3)
            {
                ReportRequestDto reportRequestDto = new ReportRequestDto();
                reportRequestDto.PageIndex = 1;
                reportRequestDto.PageSize = 100;
                // With no report selected, the first listed report is used as the request's report
                // name.
                if (lv_reportInfo.SelectedItems.Count == 0)
                {
                    reportRequestDto.ReportName = lv_reportInfo.Items[0].Text;
                }
                else
                {
                    reportRequestDto.ReportName = lv_reportInfo.SelectedItems[0].Text;
                }

                if (lv_searchItem.CheckedItems.Count != 0)
                {
                    for (int index = 0; index < lv_searchItem.CheckedItems.Count; index++)
                    {
                        // Each checked search item contributes its field name, with every begin
                        // and end default left empty.
                        SearchItemDto searchItemDto = new SearchItemDto();
                        searchItemDto.BeginDefault = string.Empty;
                        searchItemDto.BeginDefaultText = string.Empty;
                        searchItemDto.EndDeafultText = string.Empty;
                        searchItemDto.EndDefault = string.Empty;
                        searchItemDto.ColumnName = lv_searchItem.CheckedItems[index].Text;
                        reportRequestDto.SearchItems.Add(searchItemDto);
                    }
                }
                if (lv_groupItem.CheckedItems.Count != 0)
                {
                    for (int index = 0; index < lv_groupItem.CheckedItems.Count; index++)
                    {
                        // Each checked group item contributes only its field name.
                        GroupItemDto groupItemDto = new GroupItemDto();

                        groupItemDto.ColumnName = lv_groupItem.CheckedItems[index].Text;



                        reportRequestDto.GroupItems.Add(groupItemDto);
                    }
                }
                // Checked column names are joined with commas, so checking "A" then "B" gives
                // "A,B". With nothing checked the value stays empty.
                string ReportColumnName = string.Empty;
                if (lv_col.CheckedItems.Count != 0)
                {
                    for (int index = 0; index < lv_col.CheckedItems.Count; index++)
                    {
                        if (string.IsNullOrEmpty(ReportColumnName))
                        {
                            ReportColumnName += lv_col.CheckedItems[index].Text;
                        }
                        else
                        {
                            ReportColumnName += "," + lv_col.CheckedItems[index].Text;
                        }
                    }
                }
                reportRequestDto.ReportTableColNames = ReportColumnName;

                // The DTO is wrapped, serialized with Newtonsoft.Json, and then reformatted for
                // display.
                string bizModel = JsonConvert.SerializeObject(new RequestWrapper<ReportRequestDto>(reportRequestDto));
                string jsonview = GetJsonView(bizModel);
                tb_request.Text = jsonview;
            }
        }

        /// <summary>
        /// Round-trips the JSON through JsonSerializer to re-emit it with four-space indentation.
        /// If deserialization yields null, the input is returned unchanged.
        /// </summary>
        private string GetJsonView(string jsonString)
        {
            JsonSerializer serializer = new JsonSerializer();
            JsonTextReader reader = new JsonTextReader(new StringReader(jsonString));
            object parsedObject = serializer.Deserialize(reader);
            // convert deserilizable objects to Json string.
            if (parsedObject != null)
            {
                StringWriter stringWriter = new StringWriter();
                JsonTextWriter jsonTextWriter = new JsonTextWriter(stringWriter) { Formatting = Formatting.Indented, Indentation = 4, IndentChar = ' ' };
                serializer.Serialize(jsonTextWriter, parsedObject);
                return stringWriter.ToString();
            }
            else
            {
                return jsonString;
            }
        }
        /// <summary>
        /// Assigned in the constructor and checked on every signed search before the token is
        /// created.
        /// </summary>
        private string privateKeyPath;
        private Panel panel1;
        private SplitContainer splitContainer1;
    }
}
