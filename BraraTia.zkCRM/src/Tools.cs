/*
 * Static helpers for a WinForms CRM client: they send mail, load tables from CSV, Excel and Access
 * files, fill DevExpress combo boxes and charts, and build data-driven custom-field editors, plus
 * small utilities for lunar dates, sequence numbers, MD5, rounding and window messaging. The only
 * shared state is currentCursor, which BeforeWork saves and AfterWork restores, so those two are
 * called as a pair. BuildControls names each generated editor after its field, and
 * SaveCustomFieldValues later reads the editors back by exact type and writes each value into a
 * record under the control's Name. GetDataTable passes .xls files to GetExcelTable, both
 * FillImageComboBoxList overloads end in a selection step, and GetSubGroups recurses through
 * GetSubGroupInternal. Several methods query the shared AppObjects.AccessDB connection.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Collections;
using System.Web;
using System.Security.Cryptography;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraCharts;
using DevExpress.Utils;
using BraraTia.zkCRM.XmlObject;
using BraraTia.Utils;
using Dimac.JMail;
using OpenSmtp.Mail;

namespace BraraTia.zkCRM {
    /// <summary>
    /// Has only static members, and the private constructor keeps it from being instantiated.
    /// </summary>
    public sealed class Tools {
        /// <summary>
        /// Single slot written by BeforeWork and read by AfterWork. If BeforeWork runs twice before
        /// AfterWork, the second call saves the wait cursor itself, and AfterWork then restores the
        /// wait cursor.
        /// </summary>
        private static Cursor currentCursor;
        private Tools() {
        }
        // 邮件发送
        public static MailResult SendMail(Mail mail, string smtpServer, string smtpUser, string smtpPassword, int smtpPort, bool ssl) {
            // Starts in its default state and is filled in only by the success lines or the catch
            // block.
            MailResult result = new MailResult();
            try {
                if (!ssl) {
                    Dimac.JMail.Message message = new Dimac.JMail.Message();
                    message.From.Email = mail.From;
                    message.From.FullName = mail.FromName;
                    message.To.Add(mail.To);
                    message.Subject = mail.Subject;
                    message.BodyHtml = mail.Body;
                    message.BodyText = mail.Body;
                    message.Priority = Priority.Normal;
                    // AttachmentFile joins several paths with '*', so "a.pdf*b.doc" attaches two
                    // files. An empty string means no attachments.
                    if (mail.AttachmentFile != "") {
                        string[] fs = mail.AttachmentFile.Split('*');
                        for (int i = 0; i < fs.Length; i++) {
                            message.Attachments.Add(fs[i]);
                        }
                    }
                    // This branch always uses UTF-8. The SSL branch takes the charset from the
                    // Mail object instead.
                    message.Charset = Encoding.UTF8;
                    // The Disposition-Notification-To header asks the recipient's mail client to
                    // send a read receipt back to the sender address.
                    if (mail.Notification) {
                        message.Headers.Add("Disposition-Notification-To", mail.From);
                    }
                    // Custom header carrying the primary recipient. Only the non-SSL branch adds
                    // it.
                    message.Headers.Add("zkMail-Original-To", mail.To);
                    // CC is a semicolon-separated list, and empty pieces are skipped. For example,
                    // "a@x;;b@y;" adds two CCs, and each address also serves as its own display
                    // name.
                    string[] se = mail.CC.Split(';');
                    for (int i = 0; i < se.Length; i++) {
                        if (se[i] != "") {
                            message.Cc.Add(se[i], se[i]);
                        }
                    }
                    // The port is cast to short, so only port numbers up to 32767 keep their
                    // value.
                    Dimac.JMail.Smtp.Send(message, smtpServer, (short)smtpPort, smtpServer, SmtpAuthentication.Login, smtpUser, smtpPassword);
                    result.Result = true;
                    result.Message = "";
                } else {
                    // The setting is made on the type, so it stays off for every later OpenSmtp
                    // send in the process, not just this one.
                    SmtpConfig.VerifyAddresses = false;

                    EmailAddress fromAddress = new EmailAddress(mail.From, mail.FromName);
                    EmailAddress toAddress = new EmailAddress(mail.To);
                    MailMessage message = new MailMessage(fromAddress, toAddress);
                    if (mail.AttachmentFile != "") {
                        string[] fs = mail.AttachmentFile.Split('*');
                        for (int i = 0; i < fs.Length; i++) {
                            message.AddAttachment(fs[i]);
                        }
                    }

                    // Unlike the JMail branch, the charset comes from the Mail object here.
                    message.Charset = mail.Charset;
                    message.Subject = mail.Subject;
                    message.Body = mail.Body;
                    // The same Body string is used both as plain text and as HTML, as in the other
                    // branch.
                    message.HtmlBody = mail.Body;

                    if (mail.Notification) {
                        message.AddCustomHeader("Disposition-Notification-To", mail.From);
                    }

                    string[] se = mail.CC.Split(';');
                    for (int i = 0; i < se.Length; i++) {
                        if (se[i] != "") {
                            EmailAddress cc = new EmailAddress(se[i]);
                            message.CC.Add(cc);
                        }
                    }

                    // The port is passed as an int here, with no short cast.
                    SmtpSSL smtp = new SmtpSSL(smtpServer, smtpPort);
                    smtp.Username = smtpUser;
                    smtp.Password = smtpPassword;
                    smtp.SendMail(message);

                    result.Result = true;
                    result.Message = "";
                }
            } catch (Exception e) {
                result.Result = false;
                result.Message = e.Message;
            }
            return result;
        }
        // 按名称查找子控件，考虑多层嵌套的情况
        public static Control FindControl(Control control, string Name) {
            Stack controlStack = new Stack();
            controlStack.Push(control);
            Control c;
            while (controlStack.Count > 0) {
                // The stack only ever holds Controls, so this cast always succeeds.
                c = controlStack.Pop() as Control;
                foreach (Control ctl in c.Controls) {
                    if (ctl.Name == Name) {
                        return ctl;
                    } else if (ctl.Controls.Count > 0) {
                        controlStack.Push(ctl);
                    }
                }
            }
            return null;
        }
        // 错误窗口
        public static void ShowError(string msg) {
            XtraMessageBox.Show(msg, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        // 提示窗口
        public static void ShowInfo(string msg) {
            XtraMessageBox.Show(msg, "信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        // 确认窗口
        public static bool ShowConfirm(string msg) {
            // Returns true only for Yes. Closing the box any other way counts as No.
            if (XtraMessageBox.Show(msg, "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                return true;
            }
            return false;
        }
        // 重试取消窗口
        public static DialogResult ShowRetryCancel(string msg) {
            return XtraMessageBox.Show(msg, "提示", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
        }
        // 用text read接口获取字段
        public static DataTable GetDataTableSchema(string fileName, string tableName) {
            DataTable dataTable = null;
            if (fileName.ToLower().EndsWith(".csv")) {
                StreamReader sr = null;
                try {
                    // Encoding.Default is the system ANSI code page, so UTF-8 CSV files with
                    // non-ASCII headers will read incorrectly.
                    sr = new StreamReader(fileName, Encoding.Default);
                    dataTable = new DataTable();
                    // All double quotes are removed before splitting on commas, so the header
                    // "\"Name\",\"Phone\"" gives the columns Name and Phone, but a quoted header
                    // containing a comma becomes two columns. An empty file makes ReadLine return
                    // null, and the resulting exception propagates after the finally block closes
                    // the reader.
                    string header = sr.ReadLine().Replace("\"", "");
                    string[] fields = header.Split(',');
                    for (int i = 0; i < fields.Length; i++) {
                        dataTable.Columns.Add(fields[i]);
                    }
                    return dataTable;
                } finally {
                    if (sr != null) {
                        sr.Close();
                    }
                }
            } else if (fileName.ToLower().EndsWith(".xls")) {
                Aspose.Cells.Workbook book = new Aspose.Cells.Workbook();
                book.Open(fileName, Aspose.Cells.FileFormatType.Excel2003);
                Aspose.Cells.Worksheet sheet = book.Worksheets[tableName];
                // Exports only row 0. MaxDataColumn is the zero-based index of the last used
                // column, so +1 turns it into a count, and the true flag makes the first row's
                // cells the column names.
                dataTable = sheet.Cells.ExportDataTable(0, 0, 1, sheet.Cells.MaxDataColumn + 1, true);
                return dataTable;
            } else if (fileName.ToLower().EndsWith(".mdb")) {
                OleDbConnection conn = new OleDbConnection();
                conn.ConnectionString = "Provider=Microsoft.Jet.Oledb.4.0;Data Source=" + fileName;
                try {
                    conn.Open();
                    OleDbDataAdapter adapter = null;
                    // WHERE 1<>1 never matches, so Fill creates the columns without loading any
                    // rows.
                    adapter = new OleDbDataAdapter("Select * From " + tableName + " Where 1<>1", conn);
                    dataTable = new DataTable(tableName);
                    adapter.Fill(dataTable);
                    return dataTable;
                } finally {
                    conn.Close();
                }
            }
            return dataTable;
        } // end GetDataTableSchema
        /// <summary>
        /// Loads every row, choosing the reader by file extension. The filter is handled
        /// differently per format: CSV ignores it, XLS applies it as a DataView RowFilter
        /// expression, and MDB appends it as a raw SQL WHERE clause, so its syntax must suit the
        /// file type. sourceTable is the sheet name for XLS and the table name for MDB. Other
        /// extensions return null.
        /// </summary>
        public static DataTable GetDataTable(string dataFile, string sourceTable, string filter) {
            DataTable dataTable = null;
            if (dataFile.ToLower().EndsWith(".csv")) {
                StreamReader sr = null;
                try {
                    sr = new StreamReader(dataFile, Encoding.Default);
                    dataTable = new DataTable();
                    string header = sr.ReadLine().Replace("\"", "");
                    string[] fields = header.Split(',');
                    for (int i = 0; i < fields.Length; i++) {
                        dataTable.Columns.Add(fields[i]);
                    }
                    // Each physical line is one row, so a quoted field that spans lines is split
                    // across rows.
                    while (sr.Peek() != -1) {
                        string aRow = sr.ReadLine();
                        // 引号内的逗号不拆分；字段外的引号去掉，"" 为一个引号
                        string[] aRowArray = Regex.Split(aRow, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
                        DataRow dr = dataTable.NewRow();
                        for (int i = 0; i < aRowArray.Length; i++) {
                            // Strips one pair of enclosing quotes and then turns each doubled
                            // quote into one, so "say ""hi""" becomes say "hi". A line with more
                            // fields than the header throws, and a line with fewer leaves the
                            // remaining columns DBNull.
                            dr[i] = Regex.Replace(aRowArray[i], "^\"(.*)\"$", "$1").Replace("\"\"", "\"");
                        }
                        dataTable.Rows.Add(dr);
                    }
                    return dataTable;
                } finally {
                    if (sr != null) {
                        sr.Close();
                    }
                }
            } else if (dataFile.ToLower().EndsWith(".xls")) {
                Aspose.Cells.Workbook workbook = new Aspose.Cells.Workbook();
                // The workbook is opened only to turn the sheet name into an index. GetExcelTable
                // then opens the file again itself.
                workbook.Open(dataFile, Aspose.Cells.FileFormatType.Excel2003);
                Aspose.Cells.Worksheet sheet = workbook.Worksheets[sourceTable];
                // GetExcelTable returns null for an empty sheet. With an empty filter that null is
                // returned to the caller.
                dataTable = GetExcelTable(dataFile, sheet.Index);
                
                if (filter != "") {
                    // RowFilter uses DataColumn expression syntax, not SQL. ToTable copies the
                    // matching rows into a new table, and the unfiltered one is disposed.
                    dataTable.DefaultView.RowFilter = filter;
                    DataTable filteredTable = dataTable.DefaultView.ToTable();
                    dataTable.Dispose();
                    return filteredTable;
                } else {
                    return dataTable;
                }
            } else if (dataFile.ToLower().EndsWith(".mdb")) {
                OleDbConnection conn = new OleDbConnection();
                conn.ConnectionString = "Provider=Microsoft.Jet.Oledb.4.0;Data Source=" + dataFile;
                try {
                    conn.Open();
                    string query = "Select * From " + sourceTable;
                    if (filter != "") {
                        // The filter text is inserted verbatim after WHERE, so it must be valid
                        // Jet SQL.
                        query += " Where " + filter;
                    }
                    OleDbDataAdapter adapter = null;
                    adapter = new OleDbDataAdapter(query, conn);
                    dataTable = new DataTable();
                    adapter.Fill(dataTable);
                } finally {
                    conn.Close();
                }
                return dataTable;
            }
            return null;
        }
        // 发送消息
        public static void SendMessageByProcess(string destProcessName, int msgID, string strMsg) {
            if (string.IsNullOrEmpty(destProcessName) || string.IsNullOrEmpty(strMsg)) {
                return;
            }
            // 遍历相同名称的进程
            Process[] procs = Process.GetProcessesByName(destProcessName);
            foreach (Process p in procs) {
                int destMainWindowId = p.MainWindowHandle.ToInt32();
                if (destMainWindowId != 0)  // 找到进程中的窗口
                {
                    Api.CopyDataStruct cds;
                    // dwData carries msgID so the receiver can tell kinds of message apart without
                    // parsing the text.
                    cds.dwData = (IntPtr)msgID;         // 标识符
                    cds.lpData = strMsg;                // 数据类型和数据
                    // Counts the bytes in the system ANSI encoding plus one for a terminating
                    // zero, so "abc" gives 4.
                    cds.cbData = (Encoding.Default.GetBytes(strMsg).Length + 1);    // 数据大小
                    // 发送消息
                    int wParam = 0;
                    // WM_COPYDATA is sent rather than posted, so the copied data only has to stay
                    // valid until the receiver has handled it.
                    Api.SendMessage(destMainWindowId, Api.WM_COPYDATA, wParam, ref cds);
                }
            }
        }
        // 发送消息
        public static void SendMessageByWindow(string wndTitle, int msgID, string strMsg) {
            if (string.IsNullOrEmpty(wndTitle) || string.IsNullOrEmpty(strMsg)) {
                return;
            }
            // FindWindow returns 0 when no window has this title, in which case nothing is sent.
            int winHandle = Api.FindWindow(null, wndTitle);
            if (winHandle != 0) {
                // 封装数据
                Api.CopyDataStruct cds;
                cds.dwData = (IntPtr)msgID;   // 标识符
                cds.lpData = strMsg;          // 数据类型和数据
                cds.cbData = (Encoding.Default.GetBytes(strMsg).Length + 1);    // 数据大小
                // 发送消息
                int wParam = 0;
                Api.SendMessage(winHandle, Api.WM_COPYDATA, wParam, ref cds);
            }
        }
        // 应用数据定义类型到下拉列表控件
        public static void FillImageComboBoxList(ImageComboBoxEdit ddl, string tableName, string selectedValue) {
            int imageCount = 0;
            if (ddl.Properties.SmallImages != null) {
                // Assumes SmallImages is an ImageCollection, and the cast throws otherwise.
                imageCount = ((ImageCollection)ddl.Properties.SmallImages).Images.Count;
            }
            XmlDataTypeTable t = AppObjects.DataTypeSet.Tables[tableName];
            ddl.Properties.Items.Clear();
            ddl.Properties.Items.Add(new ImageComboBoxItem("", 0, -1));
            if (t != null) {
                for (int i = 0; i < t.DataTypes.Count; i++) {
                    ImageComboBoxItem item = new ImageComboBoxItem();
                    item.Description = t.DataTypes[i].Name;
                    item.Value = t.DataTypes[i].Id;
                    if (imageCount > 0) {
                        // Images repeat in a cycle. With 3 images, items 0, 1, 2, 3 get images 0,
                        // 1, 2, 0.
                        item.ImageIndex = i % imageCount;
                    }
                    ddl.Properties.Items.Add(item);
                }
            }
            SelectValue(ddl, selectedValue);
        } // end FillImageComboBoxList()
        // 应用查询语句返回值到下拉列表控件
        public static void FillImageComboBoxList(ImageComboBoxEdit ddl, string sqlQuery) {
            ddl.Properties.Items.Clear();
            ddl.Properties.Items.Add(new ImageComboBoxItem("", 0, -1));
            System.Data.OleDb.OleDbDataReader reader = AppObjects.AccessDB.GetDataReader(sqlQuery);
            while (reader.Read()) {
                ImageComboBoxItem item = new ImageComboBoxItem();
                item.Value = reader[0].ToString();
                item.Description = reader[1].ToString();
                ddl.Properties.Items.Add(item);
            }
            reader.Close();
            ddl.SelectedIndex = 0;
        } // end FillImageComboBoxList()
        // 根据值选择下拉框
        public static void SelectValue(ImageComboBoxEdit ddl, string value) {
            for (int i = 0; i < ddl.Properties.Items.Count; i++) {
                ImageComboBoxItem item = ddl.Properties.Items[i];
                if (item.Value.ToString() == value) {
                    ddl.SelectedIndex = i;
                    break;
                }
            }
            if (ddl.SelectedIndex == -1 && ddl.Properties.Items.Count > 0) {
                ddl.SelectedIndex = 0;
            }
        }
        // 绑定数据到图形控件
        public static void DrawChart(ChartControl chart, DataTable chartData, ViewType viewType,
            string paletteName, string chartTitleText, bool showLabel, bool showLegend, bool valueAsPercent) {
            DrawChart(chart, chartData, viewType, paletteName, chartTitleText, showLabel, showLegend, valueAsPercent, false, 0);
        }
        // 绑定数据到图形控件
        public static void DrawChart(ChartControl chart, DataTable chartData, ViewType viewType,
            string paletteName, string chartTitleText, bool showLabel, bool showLegend, bool valueAsPercent, 
            bool enableScrolling, int scrollingInterval) {
            if (chartData == null || chartData.Columns.Count < 2 || chartData.Rows.Count == 0) {
                return;
            }
            // Add a title to the chart
            if (!string.IsNullOrEmpty(chartTitleText)) {
                // Old titles are cleared only when a new title is given, so an empty title keeps
                // whatever is already shown.
                chart.Titles.Clear();
                ChartTitle chartTitle = new ChartTitle();
                chartTitle.Text = chartTitleText;
                chartTitle.Font = new Font("Arial", 14, FontStyle.Bold, GraphicsUnit.Pixel);
                chart.Titles.Add(chartTitle);
            }
            // set chart palette
            if (!string.IsNullOrEmpty(paletteName)) {
                chart.PaletteName = paletteName;
            }
            // Create one or more series
            for (int r = 0; r < chartData.Rows.Count; r++) {
                Series series = null;
                // Reuses the series at the same position if one exists, so settings made elsewhere
                // on that series are kept.
                if (chart.Series.Count > r) {
                    series = chart.Series[r];
                } else {
                    series = new Series();
                }
                // A reused series still holds the points from the previous call, so they are
                // cleared first.
                series.Points.Clear();
                series.Name = chartData.Rows[r][0].ToString();
                series.Label.Visible = showLabel;
                series.ShowInLegend = showLegend;
                series.LegendText = chartData.Rows[r][0].ToString();
                // For pie and doughnut types a pie view is set first, because the cast to
                // PiePointOptions below depends on the series having a pie view at that point.
                // ChangeView afterwards switches to the requested variant.
                if (viewType == ViewType.Pie || viewType == ViewType.Doughnut || viewType == ViewType.Pie3D || viewType == ViewType.Doughnut3D) {
                    PieSeriesView pieView = new PieSeriesView();
                    pieView.Rotation = 90; //开始角度90度
                    pieView.RuntimeExploding = true; //是否支持动态分离
                    series.View = pieView;
                    series.PointOptions.PointView = PointView.ArgumentAndValues;
                    PiePointOptions piePointOption = (PiePointOptions)series.PointOptions;
                    piePointOption.PercentOptions.ValueAsPercent = valueAsPercent;
                }
                // The casts in the branches below rely on the view matching viewType after this
                // call.
                series.ChangeView(viewType);
                if (valueAsPercent) {
                    // Values are shown with zero decimals in either format.
                    SetNumericOptions(series, NumericFormat.Percent, 0);
                } else {
                    SetNumericOptions(series, NumericFormat.General, 0);
                }
                if (viewType == ViewType.Area) {
                    AreaSeriesView areaView = (AreaSeriesView)series.View;
                    areaView.MarkerOptions.Visible = true;
                    areaView.FillStyle.FillMode = FillMode.Hatch;
                    areaView.Transparency = 135;
                    areaView.ColorEach = true;
                } else if (viewType == ViewType.RadarArea) {
                    RadarAreaSeriesView areaView = (RadarAreaSeriesView)series.View;
                    areaView.MarkerOptions.Visible = true;
                    areaView.FillStyle.FillMode = FillMode.Hatch;
                    areaView.MarkerOptions.Kind = MarkerKind.Circle;
                    areaView.Transparency = 135;
                    areaView.ColorEach = true;
                } else if (viewType == ViewType.RadarPoint) {
                    RadarPointSeriesView pointView = (RadarPointSeriesView)series.View;
                    pointView.PointMarkerOptions.Kind = MarkerKind.Circle;
                    pointView.PointMarkerOptions.Size = 12;
                    pointView.ColorEach = true;
                } else if (viewType == ViewType.Line) {
                    LineSeriesView lineView = (LineSeriesView)series.View;
                    lineView.PointMarkerOptions.Kind = MarkerKind.Circle;
                    lineView.PointMarkerOptions.Size = 6;
                    lineView.LineStyle.Thickness = 1;
                    lineView.ColorEach = true;
                } else if (viewType == ViewType.Spline) {
                    SplineSeriesView splineView = (SplineSeriesView)series.View;
                    splineView.PointMarkerOptions.Kind = MarkerKind.Pentagon;
                    splineView.PointMarkerOptions.Size = 6;
                    splineView.LineStyle.Thickness = 1;
                    splineView.ColorEach = true;
                } else if (viewType == ViewType.StepLine) {
                    StepLineSeriesView stepView = (StepLineSeriesView)series.View;
                    stepView.PointMarkerOptions.Kind = MarkerKind.Circle;
                    stepView.PointMarkerOptions.Size = 12;
                    stepView.LineStyle.Thickness = 1;
                    stepView.ColorEach = true;
                } else if (viewType == ViewType.Point) {
                    PointSeriesView pointView = (PointSeriesView)series.View;
                    pointView.PointMarkerOptions.Kind = MarkerKind.Star;
                    pointView.ColorEach = true;
                    pointView.PointMarkerOptions.Size = 12;
                } else if (viewType == ViewType.Bar3D) {
                    Bar3DSeriesView bar3DView = (Bar3DSeriesView)series.View;
                    bar3DView.BarDepthAuto = true;
                    bar3DView.FillStyle.FillMode = FillMode3D.Gradient;
                    bar3DView.ColorEach = true;
                } else if (viewType == ViewType.StackedBar3D) {
                    StackedBar3DSeriesView stackedBar3DView = (StackedBar3DSeriesView)series.View;
                    stackedBar3DView.ColorEach = true;
                } else if (viewType == ViewType.Bar) {
                    BarSeriesView barView = (BarSeriesView)series.View;
                    barView.ColorEach = true;
                }
                // set Data
                for (int c = 1; c < chartData.Columns.Count; c++) {
                    // A column can be hidden from the chart by putting a bool false under the
                    // "Visible" key of its ExtendedProperties. A value there that is not a bool
                    // makes the cast throw.
                    if (chartData.Columns[c].ExtendedProperties.Contains("Visible") &&
                        !(bool)chartData.Columns[c].ExtendedProperties["Visible"]) {
                        continue;
                    }
                    double dbValue = 0;
                    // DBNull or non-numeric cells make Convert throw, so that argument gets no
                    // point at all rather than a zero.
                    try {
                        dbValue = Convert.ToDouble(chartData.Rows[r][c]);
                    } catch {
                        continue;
                    }
                    double[] values = new double[] { dbValue };
                    SeriesPoint serPoint = new SeriesPoint(chartData.Columns[c].ColumnName, values);
                    series.Points.Add(serPoint);
                }
                // New series are added only after their points are filled. Reused ones are already
                // in the chart.
                if (chart.Series.Count <= r) {
                    chart.Series.Add(series);
                }
            } // end for per data row
            // Removes series beyond the row count. For example, with 5 series and 3 rows, index 3
            // is removed twice.
            while (chart.Series.Count > chartData.Rows.Count) {
                chart.Series.RemoveAt(chartData.Rows.Count);
            }
            if (viewType == ViewType.Pie3D || viewType == ViewType.Doughnut3D || 
                viewType == ViewType.StackedBar3D || viewType == ViewType.StepLine3D || viewType == ViewType.Area3D) {
                // For these view types the diagram is expected to be a Diagram3D, and the cast
                // would throw otherwise.
                Diagram3D diagram = (Diagram3D)chart.Diagram;
                diagram.RuntimeRotation = true;
                diagram.RuntimeScrolling = true;
                diagram.RuntimeZooming = true;
                diagram.RotationOrder = RotationOrder.ZXY;
            }
            // Only XY diagrams get an axis range. For other diagrams the as-cast yields null and
            // this block is skipped.
            XYDiagram xyDiagram = chart.Diagram as XYDiagram;
            if (xyDiagram != null) {
                if (enableScrolling) {
                    // Starting at -0.5 gives the first argument half a slot of room at the left
                    // edge. With scrolling on, the visible range ends at scrollingInterval and the
                    // rest is reached by scrolling.
                    xyDiagram.AxisX.Range.MinValueInternal = -0.5;
                    xyDiagram.AxisX.Range.MaxValueInternal = scrollingInterval;
                } else {
                    xyDiagram.AxisX.Range.MinValueInternal = -0.5;
                    // Without scrolling the range covers every point of the first series. For
                    // example, 12 points give the range -0.5 to 12.
                    xyDiagram.AxisX.Range.MaxValueInternal = chart.Series[0].Points.Count;
                }
                xyDiagram.EnableScrolling = enableScrolling;
            }
        } // end DrawChart
        /// <summary>
        /// Sets the number format and the decimal count for all point values of one series.
        /// </summary>
        private static void SetNumericOptions(Series series, NumericFormat format, int precision) {
            series.PointOptions.ValueNumericOptions.Format = format;
            series.PointOptions.ValueNumericOptions.Precision = precision;
        }
        // 获取农历
        public static string GetChineseDay(DateTime dt) {
            if (dt.Year < 1901 || dt.Year > 2100) {
                return "";
            }
            ChineseDate cDate = new ChineseDate(dt);
            string separator = " ";
            string result = "";
            // The M and d patterns do not zero-pad the month and day.
            result = dt.ToString("yyyy年M月d日");
            result += separator;
            result += cDate.FormatYear() + separator + cDate.GetLunarDate();
            // Joins the solar and lunar holiday names. Trim removes the joining space when one of
            // them is empty, and when both are empty no separator is added to the result.
            string holiday = cDate.GetHoliday() + " " + cDate.GetLunarHoliday();
            holiday = holiday.Trim();
            if (holiday != "") {
                holiday = holiday.Replace(" ", separator);
                if (result != "") {
                    result += separator;
                }
            }
            result += holiday;
            return result;
        }
        // 创建系统快捷方式
        // 快捷方式总是指向当前操作系统语系下的特定目录
        public static void CreateShortCut() {
            IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShellClass();
            string shortcutFile = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + @"\知客CRM创业版.lnk";
            IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutFile);
            // CurrentProcessDirectory is joined directly to the file name, so it must end with a
            // path separator.
            shortcut.TargetPath = FileHelper.CurrentProcessDirectory + "zkCRM.exe";
            shortcut.WorkingDirectory = FileHelper.CurrentProcessDirectory;
            shortcut.WindowStyle = 1;
            shortcut.Description = "知客善谋 灵动销售";
            // The icon is taken from the target executable itself.
            shortcut.IconLocation = shortcut.TargetPath;
            shortcut.Save();
            string startMenu = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);
            // Mono has no start menu folder (""): the copy would go to the file system root and fail unless root.
            if (startMenu != "") {
                File.Copy(shortcutFile, startMenu + @"\知客CRM创业版.lnk", true);
            }
        } // end CreateShortCut
        /// <summary>
        /// 读取Excel数据工作表到DataTable中
        /// </summary>
        /// <param name="ExcelFile">Excel完整文件名</param>
        /// <param name="workSheetIndex">工作表的Index</param>
        public static DataTable GetExcelTable(string ExcelFile, int workSheetIndex) {
            return GetExcelTable(ExcelFile, workSheetIndex, 0);
        }
        /// <summary>
        /// 读取Excel数据工作表的前?行到DataTable中
        /// </summary>
        /// <param name="ExcelFile">Excel完整文件名</param>
        /// <param name="workSheetIndex">工作表的Index</param>
        public static DataTable GetExcelTable(string ExcelFile, int workSheetIndex, int Top) {
            string fileExt = Path.GetExtension(ExcelFile).ToLower();
            if (fileExt != ".xls") {
                return null;
            }
            if (!File.Exists(ExcelFile)) {
                return null;
            }
            Aspose.Cells.Workbook workbook = new Aspose.Cells.Workbook();
            workbook.Open(ExcelFile);
            if (workbook.Worksheets.Count == 0) {
                return null;
            }
            if (workSheetIndex >= workbook.Worksheets.Count) {
                return null;
            }
            DataTable dataTable = new DataTable();
            Aspose.Cells.Worksheet workSheet = workbook.Worksheets[workSheetIndex];
            // MaxDataRow is the zero-based index of the last used row. Because row 0 is the
            // header, it also equals the number of data rows.
            int rows = workSheet.Cells.MaxDataRow;
            if (Top > 0 && rows > Top) {
                rows = Top;
            }
            // rows==0 means only the header row exists, so a sheet with headers but no data
            // returns null.
            if (rows == 0 || workSheet.Cells.MaxDataColumn < 0) { //空表
                return null;
            }
            // Adds the header row. With Top=10 and 50 data rows, rows goes 50 to 10 to 11, which
            // exports the header plus 10 data rows.
            rows++;
            // Starts from the zero-based last column index and adds one only when the sheet has
            // more used cells than rows*cols. For example, 11 full rows of 3 columns give
            // MaxDataColumn 2 and 33 cells, and since 33 > 22, cols becomes 3. A single column
            // gives cols 0, and any cell makes it 1.
            int cols = workSheet.Cells.MaxDataColumn;
            if (workSheet.Cells.Count > rows * cols) {
                cols++;
            }
            // The false flag leaves the default column names in place, and they are replaced from
            // row 0 below.
            dataTable = workSheet.Cells.ExportDataTable(0, 0, rows, cols, false);
            if (dataTable.Rows.Count > 0) {
                for (int c = 0; c < dataTable.Columns.Count; c++) {
                    // Each header value gets "_" appended for every column name it matches while
                    // scanning left to right. Headers Name, Name become Name and Name_, because
                    // the second one meets the already-renamed first column.
                    string cValue = dataTable.Rows[0].ItemArray[c].ToString();
                    // 修复重名字段
                    for (int cc = 0; cc < dataTable.Columns.Count; cc++) {
                        if (cValue == dataTable.Columns[cc].ColumnName) {
                            cValue += "_";
                        }
                    }
                    dataTable.Columns[c].ColumnName = cValue;
                }
                // The header row is removed only after its values have become the column names.
                dataTable.Rows.RemoveAt(0);
            }
            return dataTable;
        } // end GetExcelTable
        // 绑定日期下拉列表
        public static void FillDateDropDownList(ImageComboBoxEdit ddlDate, string dateField, bool future, string caption) {
            ImageComboBoxItem item = new ImageComboBoxItem();
            item.Description = caption;
            item.Value = "";
            ddlDate.Properties.Items.Add(item);
            item = new ImageComboBoxItem();
            item.Description = "今天";
            item.Value = SqlHelper.GetDateFilter(dateField, DateMode.Today);
            ddlDate.Properties.Items.Add(item);
            item = new ImageComboBoxItem();
            item.Description = "昨天";
            item.Value = SqlHelper.GetDateFilter(dateField, DateMode.Yesterday);
            ddlDate.Properties.Items.Add(item);
            item = new ImageComboBoxItem();
            item.Description = "本周";
            item.Value = SqlHelper.GetDateFilter(dateField, DateMode.ThisWeek);
            ddlDate.Properties.Items.Add(item);
            item = new ImageComboBoxItem();
            item.Description = "上周";
            item.Value = SqlHelper.GetDateFilter(dateField, DateMode.PrevWeek);
            ddlDate.Properties.Items.Add(item);
            item = new ImageComboBoxItem();
            item.Description = "本月";
            item.Value = SqlHelper.GetDateFilter(dateField, DateMode.ThisMonth);
            ddlDate.Properties.Items.Add(item);
            item = new ImageComboBoxItem();
            item.Description = "上月";
            item.Value = SqlHelper.GetDateFilter(dateField, DateMode.PrevMonth);
            ddlDate.Properties.Items.Add(item);
            item = new ImageComboBoxItem();
            item.Description = "本季度";
            item.Value = SqlHelper.GetDateFilter(dateField, DateMode.ThisQuarter);
            ddlDate.Properties.Items.Add(item);
            item = new ImageComboBoxItem();
            item.Description = "今年";
            item.Value = SqlHelper.GetDateFilter(dateField, DateMode.ThisYear);
            ddlDate.Properties.Items.Add(item);
            if (future) {
                item = new ImageComboBoxItem();
                item.Description = "明年";
                item.Value = SqlHelper.GetDateFilter(dateField, DateMode.NextYear);
                ddlDate.Properties.Items.Add(item);
            }
            item = new ImageComboBoxItem();
            item.Description = "去年";
            item.Value = SqlHelper.GetDateFilter(dateField, DateMode.PrevYear);
            ddlDate.Properties.Items.Add(item);
            item = new ImageComboBoxItem();
            item.Description = "前年";
            item.Value = SqlHelper.GetDateFilter(dateField, DateMode.PrevYearX);
            ddlDate.Properties.Items.Add(item);
        }
        // 设置图片控件的图片
        public static void SetImage(PictureEdit pictureEdit, string imageFile) {
            if (File.Exists(imageFile)) {
                byte[] imageBytes = FileHelper.GetFileBytes(imageFile);
                SetImage(pictureEdit, imageBytes);
            }
        }
        public static void SetImage(PictureEdit pictureEdit, byte[] imageBytes) {
            // Null or empty data leaves the current image unchanged.
            if (imageBytes == null || imageBytes.Length == 0) {
                return;
            }
            // The stream wraps the same array it is then written with, and the position is reset
            // so Bitmap reads from the start.
            MemoryStream streamPic = new System.IO.MemoryStream(imageBytes, true);
            streamPic.Write(imageBytes, 0, imageBytes.Length);
            streamPic.Position = 0;
            // The stream is not closed here, because a Bitmap created from a stream needs that
            // stream to stay open for as long as the Bitmap is used.
            pictureEdit.Image = new Bitmap(streamPic);
        }
        public static string GetPublicKey() {
            return "0x1a2b3c";
        }
        /// <summary>
        /// Uses the default title with the Information icon, placed at the right bottom.
        /// </summary>
        public static ToolTipControllerShowEventArgs CreateShowArgs(ToolTipController controller, string tipText) {
            return CreateShowArgs(controller, "提示", tipText, ToolTipIconType.Information, ToolTipLocation.RightBottom);
        }
        public static ToolTipControllerShowEventArgs CreateShowArgs(ToolTipController controller, string title, string tipText, ToolTipIconType iconType, ToolTipLocation location) {
            // Starts from the controller's own arguments so its other settings are kept, and only
            // the text, title, icon and location are overridden.
            ToolTipControllerShowEventArgs args = controller.CreateShowArgs();
            args.ToolTip = tipText;
            args.Title = title;
            args.IconType = iconType; //温馨提示用这个图标：ToolTipIconType.WindowsLiveInformation
            args.ToolTipLocation = location;
            return args;
        }
        // 根据类型Id获取类型名
        public static string GetTypeName(string tableName, int typeId) {
            if (typeId == 0) {
                return "";
            }
            string typeName = "";
            int parentId;
            SqlRecord record = new SqlRecord(tableName, typeId);
            typeName = record["Name"].ToString();
            parentId = (int)record["ParentId"];
            while (parentId != 0) {
                // Reuses one record object and moves it to the parent instead of creating a new
                // record for each level.
                record.ChangeId(parentId);
                typeName = record["Name"].ToString() + "/" + typeName;
                parentId = (int)record["ParentId"];
            }
            return typeName;
        } // end
        // 获取订单编号
        public static string GetFlowNumber(string flowType) {
            string aDate = DateTime.Now.ToString("yyyyMMdd");
            int currentOrder = 1;
            string aOrder;
            string tableName = "";
            string fieldName = "";
            string defaultLetter = ""; //默认客户编号为C，订单编号为S
            if (flowType == "Customer") {
                tableName = "Customer_List";
                fieldName = "Title";
                defaultLetter = "C";
            } else if (flowType == "Order") {
                tableName = "Sales_Order_List";
                fieldName = "Title";
                defaultLetter = "S";
            }

            string query = "Select Top 1 {0} From {1} Where {0} Like '{2}-%' Order By Id Desc";
            query = string.Format(query, fieldName, tableName, defaultLetter + aDate);
            // GetValue is given "" as a fallback, so no match gives an empty string, not null.
            aOrder = AppObjects.AccessDB.GetValue(query, "").ToString();
            if (aOrder != "") {
                // The prefix length is one letter plus 8 date digits plus the dash, which is 10,
                // so the substring is just the counter.
                int startIndex = (defaultLetter + aDate + "-").Length;
                if (aOrder.Length > startIndex) {
                    string aValue = aOrder.Substring(startIndex);
                    try {
                        currentOrder = int.Parse(aValue) + 1;
                    } catch { }
                }
            }
            string orderNo = defaultLetter + aDate + "-" + currentOrder;
            return orderNo;
        } // end GetFlowNumber
        /// <summary>
        /// 创建动态自定义项目控件
        /// </summary>
        public static void BuildControls(DevExpress.XtraEditors.XtraScrollableControl c, ImageCollection SmallImages, string tableName, int Id) {
            c.Controls.Clear(); //先清空
            SqlRecord record = null;
            if (Id > 0) {
                record = new SqlRecord(tableName, Id);
                record.FetchValue();
            }
            int leftMargin = 9;
            int currentTop = 15;
            int defaultTop = currentTop; //当前top
            int rowHeight = 20; //默认行高20
            // Leaves 120 px for the label and margins, so a 400 px container gives 280 px editors.
            // The calculator and slider use fixed widths instead.
            int ctlWidth = c.Width - 120;
            DataTable dt = AppObjects.AccessDB.GetDataTable("System_CustomFields", string.Format("Select * From System_CustomFields Where TableName='{0}' And Enabled=True", tableName));
            for (int i = 0; i < dt.Rows.Count; i++) {
                string fieldName = dt.Rows[i]["Name"].ToString();
                string labelCaption = dt.Rows[i]["Caption"].ToString();
                // The column is read as a boxed Int16, so it has to be unboxed as short before
                // widening to int.
                int fieldType = (short)dt.Rows[i]["Type"]; //1(文本), 2(单项选择), 3(多项选择), 4(多行文本), 5(计算器), 6(滑动条), 7(文件地址)
                string vInner = dt.Rows[i]["Arg"].ToString();
                LabelControl lbl = new LabelControl();
                lbl.Text = labelCaption;
                lbl.Left = leftMargin;
                // The label sits 2 px lower than the editor on the same row.
                lbl.Top = currentTop + 2;
                lbl.Width = 72;
                lbl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical; //修复高度自动调整导致设计器控件位置错乱问题
                c.Controls.Add(lbl);
                if (fieldType == 1) { //文本控件
                    TextEdit txt = new TextEdit();
                    txt.Name = fieldName;
                    // A null record means a new item, so Arg serves as the default text.
                    if (record == null) {
                        txt.Text = vInner;
                    } else {
                        txt.Text = record[fieldName].ToString();
                    }
                    // The editor starts 6 px right of the 72 px label, at 9+72+6 = 87.
                    txt.Left = leftMargin + lbl.Width + 6;
                    txt.Top = currentTop;
                    txt.Width = ctlWidth;
                    c.Controls.Add(txt);
                    rowHeight = 20;
                } else if (fieldType == 2) { //单项选择框
                    ImageComboBoxEdit ddl = new ImageComboBoxEdit();
                    ddl.Name = fieldName;
                    ddl.Left = leftMargin + lbl.Width + 6;
                    ddl.Top = currentTop;
                    ddl.Width = ctlWidth;
                    ddl.Properties.SmallImages = SmallImages;
                    // SmallImages must be non-null and hold at least one image, since j %
                    // imageCount divides by this count.
                    int imageCount = SmallImages.Images.Count;
                    ddl.Properties.Items.Add(new ImageComboBoxItem("", 0, -1));
                    // Arg "A,B,C" gives a blank entry followed by A, B and C with images 0, 1 and
                    // 2.
                    string[] vInnerSplit = vInner.Split(',');
                    for (int j = 0; j < vInnerSplit.Length; j++) {
                        ImageComboBoxItem item = new DevExpress.XtraEditors.Controls.ImageComboBoxItem();
                        item.Description = vInnerSplit[j];
                        item.Value = vInnerSplit[j];
                        item.ImageIndex = j % imageCount;
                        ddl.Properties.Items.Add(item);
                    }
                    if (record != null) {
                        SelectValue(ddl, record[fieldName].ToString());
                    }
                    c.Controls.Add(ddl);
                    rowHeight = 20;
                } else if (fieldType == 3) { //多项选择框
                    CheckedComboBoxEdit ddl = new CheckedComboBoxEdit();
                    ddl.Name = fieldName;
                    ddl.Left = leftMargin + lbl.Width + 6;
                    ddl.Top = currentTop;
                    ddl.Width = ctlWidth;
                    ddl.Properties.SelectAllItemCaption = "全部选择";
                    // Unlike the single-choice box, no blank entry is added here.
                    string[] vInnerSplit = vInner.Split(',');
                    for (int j = 0; j < vInnerSplit.Length; j++) {
                        CheckedListBoxItem item = new DevExpress.XtraEditors.Controls.CheckedListBoxItem();
                        item.Description = vInnerSplit[j];
                        item.Value = vInnerSplit[j];
                        ddl.Properties.Items.Add(item);
                    }
                    c.Controls.Add(ddl);
                    if (record != null) {
                        string fieldValue = record[fieldName].ToString();
                        // The stored value is comma-joined, so "A,C" checks A and C.
                        // SaveCustomFieldValues writes the same format.
                        string[] fieldValueSplit = fieldValue.Split(',');
                        for (int j = 0; j < fieldValueSplit.Length; j++) {
                            for (int k = 0; k < ddl.Properties.Items.Count; k++) {
                                if (fieldValueSplit[j] == ddl.Properties.Items[k].Value.ToString()) {
                                    ddl.Properties.Items[k].CheckState = System.Windows.Forms.CheckState.Checked;
                                }
                            }
                        }
                    }
                    rowHeight = 20;
                } else if (fieldType == 4) { //多行文本
                    MemoEdit txt = new MemoEdit();
                    txt.Name = fieldName;
                    if (record == null) {
                        txt.Text = vInner;
                    } else {
                        txt.Text = record[fieldName].ToString();
                    }
                    txt.Left = leftMargin + lbl.Width + 6;
                    txt.Top = currentTop;
                    txt.Width = ctlWidth;
                    txt.Height = 70;
                    c.Controls.Add(txt);
                    // The memo's height of 70 becomes the row height, so the next row starts 74 px
                    // lower.
                    rowHeight = txt.Height;
                } else if (fieldType == 5) { //计算器
                    CalcEdit ud = new CalcEdit();
                    ud.Name = fieldName;
                    ud.Left = leftMargin + lbl.Width + 6;
                    ud.Top = currentTop;
                    ud.Width = 100;
                    if (record == null) {
                        // New records start the calculator at 0.
                        ud.EditValue = 0;
                    } else {
                        ud.EditValue = record[fieldName];
                    }
                    c.Controls.Add(ud);
                    rowHeight = 20;
                } else if (fieldType == 6) { //滑动条
                    TrackBarControl tb = new TrackBarControl();
                    tb.Name = fieldName;
                    tb.Left = leftMargin + lbl.Width + 6;
                    tb.Top = currentTop;
                    tb.Width = 200;
                    // Compact slider: no focus, no border, no ticks, a tooltip showing the value,
                    // and a fixed height of 20 so it fits the row grid.
                    tb.Properties.AllowFocused = false;
                    tb.Properties.ShowValueToolTip = true;
                    tb.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                    tb.Properties.TickStyle = TickStyle.None;
                    tb.Properties.AutoSize = false;
                    tb.Height = 20;
                    if (record != null) {
                        tb.EditValue = record[fieldName];
                    }
                    c.Controls.Add(tb);
                    rowHeight = 20;
                } else if (fieldType == 7) { //文件地址
                    ButtonEdit txt = new ButtonEdit();
                    txt.Name = fieldName;
                    txt.Left = leftMargin + lbl.Width + 6;
                    txt.Top = currentTop;
                    txt.Width = ctlWidth;
                    if (record != null) {
                        txt.EditValue = record[fieldName];
                    }
                    // The tooltip says the field accepts either a local file or a typed URL,
                    // matching what btnFile_ButtonClick opens.
                    SuperToolTipSetupArgs args = new DevExpress.Utils.SuperToolTipSetupArgs();
                    args.Title.Text = "提醒";
                    args.Contents.Text = "可以选择本地文件或输入URL地址";
                    txt.SuperTip = new SuperToolTip();
                    txt.SuperTip.Setup(args);
                    EditorButton btn = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
                    txt.Properties.Buttons.Add(btn);
                    // The shared static handler tells buttons apart by index, and the ellipsis
                    // added here is index 0.
                    txt.ButtonClick += new ButtonPressedEventHandler(btnFile_ButtonClick);
                    c.Controls.Add(txt);
                    rowHeight = 20;
                }
                // Rows advance by their height plus a 4 px gap. A text field at 15 puts the next
                // row at 39, and a memo at 39 puts the one after it at 113.
                currentTop += rowHeight + 4;
            } // end for
        } // end BuildControls
        // 自定义控件点击事件
        static void btnFile_ButtonClick(object sender, ButtonPressedEventArgs e) {
            ButtonEdit be = (ButtonEdit)sender;
            if (e.Button.Index == 0) { //浏览按钮
                OpenFileDialog o = new OpenFileDialog();
                if (o.ShowDialog() == DialogResult.OK) {
                    be.Text = o.FileName;
                }
                // The dialog is disposed explicitly because it is not wrapped in using.
                o.Dispose();
            } else if (e.Button.Index == 1) { //打开按钮
                if (be.EditValue != null) {
                    string fName = be.EditValue.ToString();
                    if (fName != "") {
                        Api.ShellExecute(IntPtr.Zero, "Open", fName, null, null, 1);
                    }
                }
            }
        } // end btnFile_ButtonClick
        /// <summary>
        /// 保存动态自定义项目控件的值
        /// </summary>
        public static void SaveCustomFieldValues(DevExpress.XtraEditors.XtraScrollableControl c, SqlRecord record) {
            for (int j = 0; j < c.Controls.Count; j++) {
                Control ctl = c.Controls[j];
                object aValue = null;
                Type T = ctl.GetType();
                if (T == typeof(TextEdit)) {
                    aValue = ((TextEdit)ctl).Text;
                } else if (T == typeof(CheckedComboBoxEdit)) {
                    CheckedComboBoxEdit ddl = (CheckedComboBoxEdit)ctl;
                    string val = "";
                    for (int i = 0; i < ddl.Properties.Items.Count; i++) {
                        CheckedListBoxItem item = ddl.Properties.Items[i];
                        if (item.CheckState == System.Windows.Forms.CheckState.Checked) {
                            if (val != "") {
                                val += ",";
                            }
                            val += item.Value.ToString();
                        }
                    }
                    // Checked values are joined with commas, so A and C give "A,C" and no checks
                    // give "". This matches the format BuildControls parses.
                    aValue = val;
                } else if (T == typeof(ImageComboBoxEdit)) {
                    aValue = ((ImageComboBoxEdit)ctl).EditValue;
                } else if (T == typeof(MemoEdit)) {
                    aValue = ((MemoEdit)ctl).Text;
                } else if (T == typeof(CalcEdit)) {
                    aValue = ((CalcEdit)ctl).EditValue;
                } else if (T == typeof(TrackBarControl)) {
                    aValue = ((TrackBarControl)ctl).EditValue;
                } else if (T == typeof(ButtonEdit)) {
                    aValue = ((ButtonEdit)ctl).EditValue;
                }
                // A null value, such as an empty EditValue, leaves that field of the record
                // untouched.
                if (aValue != null) {
                    record[ctl.Name] = aValue;
                }
            }
        } // end SaveCustomFieldValues
        /// <summary>
        /// 获取Grid当前选中行的Id
        /// </summary>
        public static int GetSelectedId(DevExpress.XtraGrid.Views.Grid.GridView gridView) {
            object o = GetSelectedCellValue(gridView, "Id");
            if (o == null) {
                return 0;
            }
            return (int)o;
        }
        /// <summary>
        /// Reads only the first selected row. It returns a boxed int 0, not null, when nothing
        /// usable is selected, and callers cannot tell this apart from a real 0 in the cell.
        /// </summary>
        public static object GetSelectedCellValue(DevExpress.XtraGrid.Views.Grid.GridView gridView, string name) {
            int[] indexArray = gridView.GetSelectedRows();
            if (indexArray.Length == 0) { //未选中任何记录
                return 0;
            }
            if (gridView.IsGroupRow(indexArray[0])) {
                return 0;
            }
            object o = gridView.GetRowCellValue(indexArray[0], name);
            return o;
        }
        // 四舍五入到整数
        public static int Round(double x) {
            string xString = x.ToString("0.###############", System.Globalization.CultureInfo.InvariantCulture);
            string[] values = xString.Split('.');
            if (values.Length > 1) {
                int firstDecimal = int.Parse(values[1].Substring(0, 1));
                if (firstDecimal >= 5) {
                    return int.Parse(values[0]) + (x < 0 ? -1 : 1);
                } else {
                    return int.Parse(values[0]);
                }
            } else {
                return (int)x;
            }
        }
        public static void BeforeWork() {
            // Saves whatever cursor is current so AfterWork can restore it.
            currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        } // end BeforeWork
        public static void AfterWork() {
            Cursor.Current = currentCursor;
        } // end AfterWork
        public static void ResetMemory() {
            Process currentProcess = Process.GetCurrentProcess();
            // Sets the working-set maximum of the current process to 10,240,000 bytes.
            currentProcess.MaxWorkingSet = (IntPtr)(10240000); //限制Ram大小数
        }
        /// <summary>
        /// Returns groupId followed by the ids of all its descendants, comma-separated. It loads
        /// every Id/ParentId pair once and walks them in memory. For example, if 1 has children 2
        /// and 3 and 2 has child 4, the result is "1,2,3,4". A group without children gives just
        /// its own id.
        /// </summary>
        public static string GetSubGroups(string tableName, int groupId) {
            DataTable dt = AppObjects.AccessDB.GetDataTable(tableName, "Select Id,ParentId From " + tableName);
            string result = "";
            GetSubGroupInternal(dt, groupId, ref result);
            dt.Dispose();
            if (result == "") {
                result = groupId.ToString();
            } else {
                result = groupId + "," + result;
            }
            return result;
        }
        public static int Platform {
            get {
                // Reflects the bitness of the running process, not of the operating system.
                if (IntPtr.Size == 8) {
                    return 64;
                } else {
                    return 32;
                }
            }
        }
        /// <summary>
        /// Appends all direct children first and only then recurses into each one. The ParentId
        /// links must not form a cycle, or the recursion never ends.
        /// </summary>
        private static void GetSubGroupInternal(DataTable dt, int groupId, ref string s) {
            DataRow[] drs = dt.Select("ParentId=" + groupId);
            for (int i = 0; i < drs.Length; i++) {
                if (s != "") {
                    s += ",";
                }
                s += drs[i]["Id"].ToString();
            }
            for (int i = 0; i < drs.Length; i++) {
                GetSubGroupInternal(dt, (int)drs[i]["Id"], ref s);
            }
        }
        /// <summary>
        /// Returns the MD5 of the UTF-8 bytes as 32 uppercase hex digits. BitConverter produces
        /// "AB-CD-..." and the dashes are removed. Any exception, such as from a null source, gives
        /// an empty string.
        /// </summary>
        public static string GetMD5(string source) {
            string result = "";
            try {
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] md5bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(source));
                result = System.BitConverter.ToString(md5bytes).Replace("-", "");
                return result;
            } catch (Exception) {
                return "";
            }
        }
        /// <summary>
        /// Returns the first open form whose exact type is MainForm, so a subclass would not match.
        /// Returns null when no such form is open.
        /// </summary>
        public static MainForm GetMainForm() {
            Type T = typeof(MainForm);
            for (int i = 0; i < Application.OpenForms.Count; i++) {
                if (Application.OpenForms[i].GetType() == T) {
                    return (MainForm)Application.OpenForms[i];
                }
            }
            return null;
        }
    } // end class Tools
} // end namespace
