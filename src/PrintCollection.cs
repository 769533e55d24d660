/*
 * Prints a ruled delivery form holding one or two order copies, using System.Drawing.Printing.
 * PrintCase stores the titles and the per-copy field values, and draws them into a grid of boxed
 * rows when its PrintDocument raises PrintPage. Callers set the properties and then call Print or
 * ShowPreview. Both first run SetPaperSize, which applies the chosen printer and asks CheckPaper
 * for a matching or custom paper size. The page handler rebuilds the LinePointInfo row rectangles
 * from the margins and font height on every page. It fills copy index 0 into rows 1 to 16 and,
 * when CountPerPage is 2, copy index 1 into rows 22 to 37, ending the job after that single page.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace CalriRix 
{
    /// <summary>
    /// Holds no state of its own; it only nests the row-geometry struct and the PrintCase printer,
    /// so callers reach them as PrintCollection.PrintCase.
    /// </summary>
    public sealed class PrintCollection
    {
        /// <summary>
        /// Nothing to initialise, because all working state lives in the nested PrintCase
        /// instances.
        /// </summary>
        public PrintCollection()
        {
        }
        /// <summary>
        /// Four corners of one horizontal row band of the form. The page handler fills one per row
        /// and reads them back for every line and every text position in that row. Top corners
        /// share one Y and bottom corners share another, so the band's height is always one
        /// LineHeight.
        /// </summary>
        internal struct LinePointInfo
        {
            /// <summary>
            /// Upper-left corner. Its X (margin left minus 20) is the origin from which every
            /// column offset in the handler is measured.
            /// </summary>
            public PointF LeftTop;
            /// <summary>
            /// Lower-left corner, one LineHeight below LeftTop; vertical column dividers run from
            /// LeftTop down to this Y.
            /// </summary>
            public PointF LeftBottom;
            /// <summary>
            /// Upper-right corner, 20 units past the right margin, so boxes are 40 units wider than
            /// the margin bounds.
            /// </summary>
            public PointF RightTop;
            /// <summary>
            /// Lower-right corner, closing the band's rectangle together with the other three
            /// points.
            /// </summary>
            public PointF RightBottom;
            /// <summary>
            /// Sets all four corners back to the origin, the same state a default-constructed
            /// struct already has.
            /// </summary>
            public void Init()
            {
                LeftTop = new PointF(0, 0);
                LeftBottom = new PointF(0, 0);
                RightTop = new PointF(0, 0);
                RightBottom = new PointF(0, 0);
            }
        }

        /// <summary>
        /// Owns one PrintDocument and every value it prints. Single-copy fields are plain strings;
        /// per-copy fields are two-element arrays indexed by copy (0 first, 1 second); product
        /// columns are [copy, item] grids with five items per copy. Nothing is drawn until Print or
        /// ShowPreview runs the PrintPage handler, which reads these fields at that moment.
        /// </summary>
        public class PrintCase
        {
            /// <summary>
            /// Size of the LinesPoints table. Index 0 is never filled, rows 1 to 16 carry the first
            /// copy, 17 to 21 are the unboxed gap, and 22 to 37 carry the second copy. So 38 is
            /// exactly the last used row plus one, and adding rows to either copy means raising it.
            /// </summary>
            private const int Lines = 38;
            /// <summary>
            /// 打印设置
            /// </summary>
            private PrintDocument prDoc;

            /// <summary>
            /// 打印字体
            /// </summary>
            private Font prFont;
            /// <summary>
            /// Thin pen for every box and divider. It is the shared system Pens.Black, so it must
            /// not be disposed.
            /// </summary>
            private Pen SingleBlackPen;
            private Pen DoubleBalckPen;
            /// <summary>
            /// 9-point regular font for the value cells and some column headings; captions use the
            /// 10.5-point prFont instead. It lives as long as the object and is never disposed
            /// here.
            /// </summary>
            private Font sFont;

            /// <summary>
            /// 打印机名称
            /// </summary>
            private string szPrinterName;

            /// <summary>
            /// 纸型名称
            /// </summary>
            private string szPaperName;

            /// <summary>
            /// 纸张宽度
            /// </summary>
            private int nPaperWidth;

            /// <summary>
            /// 纸张高度
            /// </summary>
            private int nPaperHeight;

            /// <summary>
            /// 图片物理路径
            /// </summary>
            private string szImageFilePath;

            /// <summary>
            /// 每张纸打印的内容个数
            /// </summary>
            private int nCountPerPage;
			
            /// <summary>
            /// Title text, drawn in 18-point bold above each copy on the page.
            /// </summary>
            private string szCaption;
            private string szCaseIdCaption;
            /// <summary>
            /// Order number per copy, printed in row 1 (copy 0) and row 22 (copy 1). Like every
            /// per-copy array, it must hold at least two elements when two copies print, or the
            /// handler throws IndexOutOfRangeException.
            /// </summary>
            private string[] szCaseId;
            private string szVipTypeCaption;
            private string[] szVipType;
            private string szPreMoneyCaption;
            private string[] szPreMoney;
            private string szLinkManCaption;
            private string[] szLinkMan;
            private string szTelCaption;
            private string[] szTel;
            private string szMobileCaption;
            private string[] szMobile;
            private string szCaseDateCaption;
            private string[] szCaseDate;
            private string szCaseGhidCaption;
            private string[] szCaseGhid;
            private string szCaseGhidDeliverCaption;
            private string[] szCaseGhidDeliver;
            private string szAddressCaption;
            private string[] szAddress;
            private string szZipCaption;
            private string[] szZip;
            private string szMemoCaption;
            private string[] szMemo;
            private string szProductSnCaption;
            /// <summary>
            /// Product serial column as [copy, item]. The handler reads items 0 to 4 for each copy,
            /// so a replacement grid needs at least 2 by 5 entries when two copies print. Smaller
            /// grids throw while printing.
            /// </summary>
            private string[,] szProductSn;
            private string szProductNameCaption;
            private string[,] szProductName;
            private string szProductPriceCaption;
            private string[,] szProductPrice;
            private string szProductCountsCaption;
            private string[,] szProductCounts;
            private string szProductPriceTotalCaption;
            private string[,] szProductPriceTotal;
            private string szPaymentTypeCaption;
            private string[] szPaymentType;
            private string szDeliverMoneyCaption;
            private string[] szDeliverMoney;
            private string szReceiveMoneyCaption;
            private string[] szReceiveMoney;
            private string szDhManCaption;
            private string[] szDhMan;
            private string szFinanceCaption;
            private string[] szFinance;
            private string szSenderCaption;
            private string[] szSender;
            private string szMainManCaption;
            private string[] szMainMan;
            private string szReciveCaption;
            private string[] szRecive;

            /// <summary>
            /// Row rectangles rebuilt on every PrintPage call from the current margins and font
            /// height. Entries stay default zero until the loop fills them; entry 0 is never
            /// filled.
            /// </summary>
            private LinePointInfo[] LinesPoints;

            /// <summary>
            /// Height of one form row, 1.5 times the 10.5-point font height, recomputed on each
            /// page so it follows the output device's resolution.
            /// </summary>
            private float LineHeight;//行高度

            /// <summary>
            /// Fills every caption with its fixed text and every value slot with empty strings
            /// sized for two copies and five products each. That lets Print run on a fresh object
            /// without null or index errors. It also hooks the page handler, so the object is ready
            /// to print straight after construction.
            /// </summary>
            public PrintCase()
            {
                // Shares the system black pen rather than creating one, so there is nothing to
                // release later.
                SingleBlackPen = Pens.Black;
                DoubleBalckPen = new Pen(Color.Black, 2);
                // Font family is given by name; if it is not installed, GDI+ falls back to a
                // substitute family.
                sFont = new Font("宋体", 9F, FontStyle.Regular);
                szPrinterName = "";
                szPaperName = "";
                // Custom paper size in hundredths of an inch, used only when CheckPaper finds no
                // paper of the configured name on the printer.
                nPaperWidth = 826;
                nPaperHeight = 366;
                szImageFilePath = ".\\login.ico";
                // Two copies per page by default, which makes the handler fill rows 22 to 37 as
                // well.
                nCountPerPage = 2;
                szCaption = "发货单";
                szCaseIdCaption = "订单号：";
                // Two entries, one per copy, each starting empty so an unset field prints as a
                // blank cell.
                szCaseId = new string[2]{"",""};
                szVipTypeCaption = "会员级别：";
                szVipType = new string[2] { "", "" };
                szPreMoneyCaption = "预付款：";
                szPreMoney = new string[2] { "", "" };
                szLinkManCaption = "收货人姓名：";
                szLinkMan = new string[2] { "", "" };
                szTelCaption = "固定电话：";
                szTel = new string[2] { "", "" };
                szMobileCaption = "手机号：";
                szMobile = new string[2] { "", "" };
                szCaseDateCaption = "下单日期：";
                szCaseDate = new string[2] { "", "" };
                szCaseGhidCaption = "下单人：";
                szCaseGhid = new string[2] { "", "" };
                szCaseGhidDeliverCaption = "分拣人：";
                szCaseGhidDeliver = new string[2] { "", "" };
                szAddressCaption = "地址：";
                szAddress = new string[2] { "", "" };
                szZipCaption = "邮编：";
                szZip = new string[2] { "", "" };
                szMemoCaption = "备注：";
                szMemo = new string[2] { "", "" };
                szProductSnCaption = "序号";
                // Two copies by five product rows, all empty, matching the fixed product rows the
                // handler draws per copy.
                szProductSn = new string[2, 5] { { "", "", "", "", "" }, { "", "", "", "", "" } };
                szProductNameCaption = "商品名称";
                szProductName = new string[2, 5] { { "", "", "", "", "" }, { "", "", "", "", "" } };
                szProductPriceCaption = "单价";
                szProductPrice = new string[2, 5] { { "", "", "", "", "" }, { "", "", "", "", "" } };
                szProductCountsCaption = "数量";
                szProductCounts = new string[2, 5] { { "", "", "", "", "" }, { "", "", "", "", "" } };
                szProductPriceTotalCaption = "总价";
                szProductPriceTotal = new string[2, 5] { { "", "", "", "", "" }, { "", "", "", "", "" } };
                szPaymentTypeCaption = "支付方式：";
                szPaymentType = new string[2] { "", "" };
                szDeliverMoneyCaption = "配送费：";
                szDeliverMoney = new string[2] { "", "" };
                szReceiveMoneyCaption = "应收现金：";
                szReceiveMoney = new string[2] { "", "" };
                szDhManCaption = "库管";
                szDhMan = new string[2] { "", "" };
                szFinanceCaption = "财务";
                szFinance = new string[2] { "", "" };
                szSenderCaption = "送货人";
                szSender = new string[2] { "", "" };
                szMainManCaption = "主管";
                szMainMan = new string[2] { "", "" };
                szReciveCaption = "收货人";
                szRecive = new string[2] { "", "" };
                // Allocated once with Lines entries; the handler overwrites the entries on every
                // page.
                LinesPoints = new LinePointInfo[Lines];
                prDoc = new PrintDocument();
                // The handler runs once per page when Print or the preview dialog renders the
                // document; without this hookup the output would be blank.
                prDoc.PrintPage += new PrintPageEventHandler(prDoc_PrintPage);
            }

            #region 自定义属性
            /// <summary>
            /// 打印机名称
            /// </summary>
            public string PrinterName
            {
                get { return szPrinterName; }
                // Only a printer that is currently installed is accepted; on failure the stored
                // name stays as it was.
                set
                {
                    //设置打印机名称
                    string printerName = value;
                    // The match is an exact, case-sensitive string comparison against the
                    // installed-printer list, so a name that differs only in letter case is
                    // rejected.
                    if (CheckPrinter(printerName))
                    {
                        szPrinterName = printerName;
                    }
                    else
                    {
                        // The parameter name "PrinterName" is reported in the exception, with the
                        // rejected value in the message.
                        throw new ArgumentOutOfRangeException("PrinterName", string.Format("Printer {0} is not installed !", printerName));
                    }

                }
            }

            /// <summary>
            /// 纸型名称
            /// </summary>
            public string PaperName
            {
                get { return szPaperName; }
                // Not checked here. The name is only matched against the printer's paper list when
                // SetPaperSize runs CheckPaper.
                set { szPaperName = value; }
            }

            /// <summary>
            /// 纸张宽度
            /// </summary>
            public int PaperWidth
            {
                get { return nPaperWidth; }
                // Stored without checks; CheckPaper passes it to the PaperSize constructor only
                // when no named paper matches.
                set { nPaperWidth = value; }
            }

            /// <summary>
            /// 纸张高度
            /// </summary>
            public int PaperHeight
            {
                get { return nPaperHeight; }
                set { nPaperHeight = value; }
            }

            /// <summary>
            /// 图片物理路径
            /// </summary>
            public string ImageFilePath
            {
                get { return szImageFilePath; }
                set { szImageFilePath = value; }
            }

            /// <summary>
            /// 每张纸打印的内容个数
            /// </summary>
            public int CountPerPage
            {
                get { return nCountPerPage; }
                // Only 1 and 2 have a defined layout. With 1 the row loop stops after row 16 and
                // the second copy is skipped. Any other value boxes rows 1 to 16 and 22 to 37 but
                // fills only the first copy, because the second-copy block needs exactly 2.
                set { nCountPerPage = value; }
            }

            /// <summary>
            /// 标题
            /// </summary>
            public string Caption
            {
                get { return szCaption; }
                set { szCaption = value; }
            }

            /// <summary>
            /// 订单号
            /// </summary>
            public string[] CaseId
            {
                get { return szCaseId; }
                // Replaces the whole array. The getter hands back the stored array itself, so
                // callers can also change single entries through it before printing.
                set { szCaseId = value; }
            }

            /// <summary>
            /// 会员级别
            /// </summary>
            public string[] VipType
            {
                get { return szVipType; }
                set { szVipType = value; }
            }

            /// <summary>
            /// 预付款
            /// </summary>
            public string[] PreMoney
            {
                get { return szPreMoney; }
                set { szPreMoney = value; }
            }
            /// <summary>
            /// 收货人名称
            /// </summary>
            public string[] LinkMan
            {
                get { return szLinkMan; }
                set { szLinkMan = value; }
            }
            /// <summary>
            /// 固定电话
            /// </summary>
            public string[] Telephone
            {
                get { return szTel; }
                set { szTel = value; }
            }

            /// <summary>
            /// 手机号码
            /// </summary>
            public string[] Mobile
            {
                get { return szMobile; }
                set { szMobile = value; }
            }

            /// <summary>
            /// 下单日期
            /// </summary>
            public string[] CaseDate
            {
                get { return szCaseDate; }
                set { szCaseDate = value; }
            }

            /// <summary>
            /// 下单人
            /// </summary>
            public string[] CaseGhid
            {
                get { return szCaseGhid; }
                set { szCaseGhid = value; }
            }

            /// <summary>
            /// 分拣人
            /// </summary>
            public string[] CaseGhidDeliver
            {
                get { return szCaseGhidDeliver; }
                set { szCaseGhidDeliver = value; }
            }

            /// <summary>
            /// 地址
            /// </summary>
            public string[] Address
            {
                get { return szAddress; }
                set { szAddress = value; }
            }

            /// <summary>
            /// 邮编
            /// </summary>
            public string[] Zip
            {
                get { return szZip; }
                set { szZip = value; }
            }

            /// <summary>
            /// 备注
            /// </summary>
            public string[] Memo
            {
                get { return szMemo; }
                set { szMemo = value; }
            }

            /// <summary>
            /// 商品序列号
            /// </summary>
            public string[,] ProductSn
            {
                get { return szProductSn; }
                // Replacing the grid with one of other dimensions changes what the handler can
                // read: it always indexes [copy, 0..4].
                set { szProductSn = value; }
            }

            /// <summary>
            /// 商品名称
            /// </summary>
            public string[,] ProductName
            {
                get { return szProductName; }
                set { szProductName = value; }
            }

            /// <summary>
            /// 商品价格
            /// </summary>
            public string[,] ProductPrice
            {
                get { return szProductPrice; }
                set { szProductPrice = value; }
            }

            /// <summary>
            /// 商品数量
            /// </summary>
            public string[,] ProductCounts
            {
                get { return szProductCounts; }
                set { szProductCounts = value; }
            }

            /// <summary>
            /// 总价
            /// </summary>
            public string[,] ProductPriceTotal
            {
                get { return szProductPriceTotal; }
                set { szProductPriceTotal = value; }
            }

            /// <summary>
            /// 支付方式
            /// </summary>
            public string[] PaymentType
            {
                get { return szPaymentType; }
                set { szPaymentType = value; }
            }

            /// <summary>
            /// 配送费
            /// </summary>
            public string[] DeliverMoney
            {
                get { return szDeliverMoney; }
                set { szDeliverMoney = value; }
            }

            /// <summary>
            /// 收款金额
            /// </summary>
            public string[] ReceiveMoney
            {
                get { return szReceiveMoney; }
                set { szReceiveMoney = value; }
            }

            /// <summary>
            /// 库管签名
            /// </summary>
            public string[] DhMan
            {
                get { return szDhMan; }
                set { szDhMan = value; }
            }

            /// <summary>
            /// 财务签名
            /// </summary>
            public string[] Finance
            {
                get { return szFinance; }
                set { szFinance = value; }
            }

            /// <summary>
            /// 快递员签名
            /// </summary>
            public string[] Sender
            {
                get { return szSender; }
                set { szSender = value; }
            }

            /// <summary>
            /// 主管签名
            /// </summary>
            public string[] MainMan
            {
                get { return szMainMan; }
                set { szMainMan = value; }
            }

            /// <summary>
            /// 收货人签名
            /// </summary>
            public string[] Recive
            {
                get { return szRecive; }
                set { szRecive = value; }
            }
            #endregion

            #region 打印处理方法
            /// <summary>
            /// 预览打印
            /// </summary>
            public void ShowPreview()
            {
                // Applies the printer and paper size first, so the preview reflects the same
                // settings a real print would use.
                SetPaperSize();
                // Assigning the document makes the dialog render pages by calling prDoc_PrintPage
                // through a preview controller. That is why the Mono scaling branch, which tests
                // IsPreview, is skipped here.
                PrintPreviewDialog prDlg = new PrintPreviewDialog();
                prDlg.Document = prDoc;
                // Blocks until the user closes the preview window, and a print started from the
                // dialog's own toolbar also runs through the same handler.
                prDlg.ShowDialog();
                // Released once the modal dialog returns; the PrintDocument itself stays owned by
                // this object and is reused.
                prDlg.Dispose();
            }

            /// <summary>
            /// 打印
            /// </summary>
            public void Print()
            {
                // Settings are reapplied on every call, so property changes made since the last
                // job take effect.
                SetPaperSize();
                // Sends the job straight to the configured printer without a dialog; the handler
                // sets HasMorePages to false, so exactly one page prints.
                prDoc.Print();
            }

            /// <summary>
            /// 设置打印机和纸型
            /// </summary>
            public void SetPaperSize()
            {
                // Takes the document's own settings object, so setting the name here changes the
                // document's printer directly.
                PrinterSettings prSet = prDoc.PrinterSettings;
                prSet.PrinterName = szPrinterName;
                PageSettings pgSet = prDoc.DefaultPageSettings;
                // Resolves the paper: a paper of name szPaperName if the printer lists one,
                // otherwise a custom size built from the stored width and height.
                pgSet.PaperSize = CheckPaper(szPaperName, nPaperWidth, nPaperHeight);
                // The page settings and the document are then pointed at the same printer
                // settings, so page and printer agree for the next job.
                pgSet.PrinterSettings = prSet;
                prDoc.PrinterSettings = prSet;
                prDoc.DefaultPageSettings = pgSet;
            }


            /// <summary>
            /// 检测打印机名称
            /// </summary>
            /// <param name="printerName">打印机名称</param>
            public static bool CheckPrinter(string printerName)
            {
                // Linear scan of the system's installed printers; it returns true on the first
                // exact match and false when nothing matches or the list is empty.
                bool blnCheck = false;
                foreach (string szPrinter in PrinterSettings.InstalledPrinters)
                {
                    if (szPrinter == printerName)
                    {
                        blnCheck = true;
                        break;
                    }
                }
                return blnCheck;
            }

            /// <summary>
            /// 检测纸型
            /// </summary>
            /// <param name="paperName">纸型</param>
            /// <param name="args">可变参数，为纸张宽度和高度(整形,两个)</param>
            public PaperSize CheckPaper(string paperName, params int[] args)
            {
                // Tracks whether a paper from the printer's list matched, which decides if the
                // custom-size fallback applies.
                bool blnCheck = false;
                PaperSize printPaper = new PaperSize();
                // Selects the configured printer on the document's settings before reading its
                // default paper and paper list, so both come from that printer.
                PrinterSettings prSet = prDoc.PrinterSettings;
                prSet.PrinterName = szPrinterName;
                // Starting value is the printer's default paper. It is returned unchanged when
                // nothing matches and args does not hold exactly two numbers.
                printPaper = prSet.DefaultPageSettings.PaperSize;
                // Matches on the stored szPaperName field, while the paperName argument only names
                // the fallback size. With a paper "A" listed, szPaperName "A" returns that printer
                // entry and ignores args.
                foreach (PaperSize ps in prSet.PaperSizes)
                {
                    if (ps.PaperName == szPaperName)
                    {
                        blnCheck = true;
                        printPaper = ps;
                        break;
                    }
                }
                // Fallback example: no match and args {826, 366} give a new PaperSize named
                // paperName, 8.26 by 3.66 inches. With one or three numbers the default paper
                // stays.
                if (!blnCheck && args.Length == 2)
                {
                    printPaper = new PaperSize(paperName, args[0], args[1]);
                }
                return printPaper;
            }
            #endregion

            /// <summary>
            /// Draws the whole page in one pass. It writes the title, builds and boxes the row
            /// grid, then fills copy 0 row by row with j as the row cursor. For two copies it skips
            /// the gap and fills copy 1 the same way. Every X is an offset from a row's LeftTop.X
            /// and every Y comes from the row table, so text and lines line up only while both use
            /// the same LinesPoints entries.
            /// </summary>
            private void prDoc_PrintPage(object sender, PrintPageEventArgs e)
            {

                // Scratch coordinates; drawing positions below are mostly taken from LinesPoints
                // instead.
                float x = 0f;
                float y = 0.0f;
                float fHeight = 0.0f;
                float _x = 0.0f;

                // Mono's libgdiplus prints text in points, untouched by the page unit (1/100 inch) that lines use.
                if (Type.GetType("Mono.Runtime") != null && !prDoc.PrintController.IsPreview) { e.Graphics.PageUnit = GraphicsUnit.Point; e.Graphics.ScaleTransform(0.72f, 0.72f); }
                // Title font for the first copy. It is disposed right after use and replaced with
                // the body font held in the same field.
                prFont = new Font("宋体", 18.0F, FontStyle.Bold);
                // The title is placed 250 units right of the left margin; its Y subtracts the font
                // height so the text ends exactly at the top margin.
                x = e.MarginBounds.Left + 250;
                y = e.MarginBounds.Top - prFont.GetHeight();
                e.Graphics.DrawString(szCaption, prFont, Brushes.Black, x, y, new StringFormat());
                prFont.Dispose();
                // Body font for captions. Its height sets the row height and padding, so changing
                // its size rescales the whole grid.
                prFont = new Font("宋体", 10.5F, FontStyle.Regular);
                fHeight = prFont.GetHeight();
                // Example: a font height of 16 units gives LineHeight 24, so row 3 spans Top+72 to
                // Top+96.
                LineHeight = Convert.ToSingle(fHeight * 1.5);
                // Inner padding, a quarter of the font height (4 units in the example above),
                // applied to text X and Y inside each cell.
                _x = Convert.ToSingle(fHeight * 0.25);
                // Starts at 1, so the band from the top margin down one LineHeight stays empty and
                // separates the first title from row 1.
                for (int i = 1; i < Lines; i++)
                {
                    // Each entry is rebuilt from the current page's margins, so a different paper
                    // or margin setting moves the grid on the next page.
                    LinesPoints[i] = new LinePointInfo();
                    // Row i's top edge is Top + LineHeight * i, and its bottom, set below, is Top
                    // + LineHeight * (i + 1). Adjacent rows share an edge, so each inner line is
                    // drawn twice.
                    LinesPoints[i].LeftTop = new PointF(e.MarginBounds.Left - 20, LineHeight * i + e.MarginBounds.Top);
		                LinesPoints[i].RightTop = new PointF(e.MarginBounds.Right + 20, LineHeight * i + e.MarginBounds.Top);
		                LinesPoints[i].LeftBottom = new PointF(e.MarginBounds.Left - 20, LineHeight * (i + 1) + e.MarginBounds.Top);
		                LinesPoints[i].RightBottom = new PointF(e.MarginBounds.Right + 20, LineHeight * (i + 1) + e.MarginBounds.Top);
                    
                    // Rows 17 to 21 get coordinates but no box, leaving a blank gap between the
                    // copies. The second title is drawn inside it.
                    if (i != 17 && i != 18 && i != 19 && i != 20 && i != 21)
                    {
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[i].LeftTop, LinesPoints[i].RightTop);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[i].LeftBottom, LinesPoints[i].RightBottom);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[i].LeftTop, LinesPoints[i].LeftBottom);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[i].RightTop, LinesPoints[i].RightBottom);
                    }
                    // With one copy, rows beyond 16 are neither computed nor drawn; the
                    // second-copy block below is skipped as well, so their unset entries are never
                    // read.
                    if (nCountPerPage == 1 && i == 16)
                    {
                        break;
                    }
                }
                x = e.MarginBounds.Left + _x-20;
                y = e.MarginBounds.Top + _x;
                // Row cursor for filling the form. It starts at row 1 and is advanced once per
                // printed line, so the order of the blocks below fixes which row each field lands
                // on.
                int j = 1;


                #region connect
                {
                    // Row 1: order number, member level and prepayment. Captions use prFont and
                    // values use sFont. Dividers at offsets 85, 270, 350, 460 and 530 from the
                    // row's left edge split it into label and value cells.
                    e.Graphics.DrawString(szCaseIdCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szCaseId[0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 270, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 270, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szVipTypeCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 270, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 350, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 350, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szVipType[0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 350, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szPreMoneyCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szPreMoney[0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                    j++;

                    // Row 2: recipient name, landline and mobile, using the same six-cell layout
                    // and offsets as row 1.
                    e.Graphics.DrawString(szLinkManCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szLinkMan[0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 270, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 270, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szTelCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 270, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 350, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 350, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szTel[0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 350, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szMobileCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szMobile[0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                    j++;

                    // Row 3: order date, order placer and sorter, again in the six-cell layout.
                    e.Graphics.DrawString(szCaseDateCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szCaseDate[0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 270, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 270, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szCaseGhidCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 270, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 350, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 350, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szCaseGhid[0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 350, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szCaseGhidDeliverCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szCaseGhidDeliver[0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                    j++;

                    // Row 4: address. Only the divider at 85 is drawn, so the value cell runs to
                    // the right edge of the box.
                    e.Graphics.DrawString(szAddressCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szAddress[0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                    j++;

                    // Row 5: postcode, laid out as a single wide value cell like the address row.
                    e.Graphics.DrawString(szZipCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szZip[0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                    j++;

                    // Row 6: memo, one wide value cell; long text is not wrapped and can run past
                    // the box.
                    e.Graphics.DrawString(szMemoCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szMemo[0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                    j++;

                    // Row 7: product table headings. The product grid uses dividers at 85, 380,
                    // 460 and 530, giving the name column the widest cell. Serial and quantity
                    // headings use prFont, the others sFont.
                    e.Graphics.DrawString(szProductSnCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductNameCaption, sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 380, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 380, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductPriceCaption, sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 380, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductCountsCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductPriceTotalCaption, sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                    j++;

                    // Rows 8 to 12: the five products of copy 0, items [0,0] to [0,4]. Each row
                    // follows the heading columns; empty strings leave cells blank.
                    e.Graphics.DrawString(szProductSn[0,0], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductName[0,0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 380, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 380, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductPrice[0,0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 380, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductCounts[0,0], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductPriceTotal[0,0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                    j++;

                    // Second product row of copy 0, item [0,1], same column offsets as the
                    // headings.
                    e.Graphics.DrawString(szProductSn[0, 1], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductName[0, 1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 380, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 380, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductPrice[0, 1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 380, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductCounts[0, 1], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductPriceTotal[0, 1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                    j++;

                    // Third product row of copy 0, item [0,2].
                    e.Graphics.DrawString(szProductSn[0, 2], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductName[0, 2], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 380, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 380, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductPrice[0, 2], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 380, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductCounts[0, 2], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductPriceTotal[0, 2], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                    j++;

                    // Fourth product row of copy 0, item [0,3].
                    e.Graphics.DrawString(szProductSn[0, 3], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductName[0, 3], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 380, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 380, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductPrice[0, 3], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 380, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductCounts[0, 3], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductPriceTotal[0, 3], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                    j++;

                    // Fifth and last product row of copy 0, item [0,4]. A sixth product would need
                    // another row and a larger Lines.
                    e.Graphics.DrawString(szProductSn[0, 4], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductName[0, 4], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 380, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 380, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductPrice[0, 4], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 380, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductCounts[0, 4], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szProductPriceTotal[0, 4], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                    j++;

                    // Row 13: payment method and delivery fee, with dividers at 85, 380 and 460 to
                    // match the product grid above.
                    e.Graphics.DrawString(szPaymentTypeCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szPaymentType[0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 380, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 380, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szDeliverMoneyCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 380, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szDeliverMoney[0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                    j++;

                    // Row 14: cash to collect, a single wide value cell.
                    e.Graphics.DrawString(szReceiveMoneyCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szReceiveMoney[0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                    j++;

                    // Row 15: stock keeper, finance and courier captions. Their value cells are
                    // drawn with empty text, so these cells always print blank.
                    e.Graphics.DrawString(szDhManCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString("", sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 270, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 270, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szFinanceCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 270, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 350, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 350, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString("", sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 350, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szSenderCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString("", sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                    j++;

                    // Row 16, the last of copy 0: supervisor and recipient captions with blank
                    // value cells. j ends here at 16.
                    e.Graphics.DrawString(szMainManCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString("", sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 270, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 270, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString(szReciveCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 270, LinesPoints[j].LeftTop.Y + _x);
                    e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 350, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 350, LinesPoints[j].LeftBottom.Y);
                    e.Graphics.DrawString("", sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 350, LinesPoints[j].LeftTop.Y + _x);
                }
                #endregion
                {
                    #region two
                    // The second copy is filled only when exactly two per page are requested,
                    // matching the row loop that computed rows 17 to 37.
                    if (nCountPerPage == 2)
                    {

                        // From row 16 the cursor jumps to row 21, skipping the unboxed gap rows 17
                        // to 20.
                        j += 5;
                        prFont.Dispose();
                        prFont = new Font("宋体", 18.0F, FontStyle.Bold);
                        x = e.MarginBounds.Left + 250;
                        y = e.MarginBounds.Top - prFont.GetHeight();
                        // The second title ends exactly at row 21's top edge, so it sits in the
                        // gap above the second grid. It uses a left offset of 230 instead of 250.
                        e.Graphics.DrawString(szCaption, prFont, Brushes.Black, e.MarginBounds.Left + 230, LinesPoints[j].LeftTop.Y - prFont.GetHeight(), new StringFormat());
                        prFont.Dispose();
                        // Switches back to the body font for the second copy's captions. The font
                        // is disposed again at the end of the handler.
                        prFont = new Font("宋体", 10.5F, FontStyle.Regular);
                        // Row 21 stays empty and plays the role row 0 plays for the first copy, so
                        // copy 1 starts at row 22.
                        j++;

                        // Row 22 mirrors row 1 with copy index 1 values. The second copy repeats
                        // the first row for row, 16 rows later, ending at row 37, the last entry
                        // of LinesPoints.
                        e.Graphics.DrawString(szCaseIdCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szCaseId[1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 270, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 270, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szVipTypeCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 270, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 350, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 350, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szVipType[1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 350, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szPreMoneyCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szPreMoney[1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                        j++;

                        // Row 23: recipient name, landline and mobile of copy 1.
                        e.Graphics.DrawString(szLinkManCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szLinkMan[1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 270, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 270, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szTelCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 270, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 350, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 350, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szTel[1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 350, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szMobileCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szMobile[1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                        j++;

                        // Row 24: order date, placer and sorter of copy 1.
                        e.Graphics.DrawString(szCaseDateCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szCaseDate[1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 270, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 270, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szCaseGhidCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 270, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 350, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 350, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szCaseGhid[1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 350, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szCaseGhidDeliverCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szCaseGhidDeliver[1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                        j++;

                        // Row 25: address of copy 1 in one wide cell.
                        e.Graphics.DrawString(szAddressCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szAddress[1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                        j++;

                        e.Graphics.DrawString(szZipCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szZip[1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                        j++;

                        e.Graphics.DrawString(szMemoCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szMemo[1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                        j++;

                        // Row 28: product headings for the second copy, the same captions and
                        // offsets as row 7.
                        e.Graphics.DrawString(szProductSnCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductNameCaption, sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 380, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 380, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductPriceCaption, sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 380, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductCountsCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductPriceTotalCaption, sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                        j++;

                        // Rows 29 to 33: products [1,0] to [1,4] of copy 1, in the same column
                        // layout as the first copy's product rows.
                        e.Graphics.DrawString(szProductSn[1, 0], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductName[1, 0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 380, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 380, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductPrice[1, 0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 380, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductCounts[1, 0], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductPriceTotal[1, 0], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                        j++;

                        e.Graphics.DrawString(szProductSn[1, 1], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductName[1, 1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 380, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 380, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductPrice[1, 1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 380, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductCounts[1, 1], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductPriceTotal[1, 1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                        j++;

                        e.Graphics.DrawString(szProductSn[1, 2], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductName[1, 2], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 380, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 380, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductPrice[1, 2], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 380, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductCounts[1, 2], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductPriceTotal[1, 2], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                        j++;

                        e.Graphics.DrawString(szProductSn[1, 3], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductName[1, 3], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 380, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 380, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductPrice[1, 3], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 380, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductCounts[1, 3], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductPriceTotal[1, 3], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                        j++;

                        // Row 33, last product of copy 1, item [1,4].
                        e.Graphics.DrawString(szProductSn[1, 4], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductName[1, 4], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 380, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 380, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductPrice[1, 4], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 380, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductCounts[1, 4], prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szProductPriceTotal[1, 4], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                        j++;

                        // Row 34: payment method and delivery fee of copy 1.
                        e.Graphics.DrawString(szPaymentTypeCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szPaymentType[1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 380, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 380, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szDeliverMoneyCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 380, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szDeliverMoney[1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                        j++;

                        // Row 35: cash to collect for copy 1.
                        e.Graphics.DrawString(szReceiveMoneyCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szReceiveMoney[1], sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                        j++;

                        // Row 36: signature captions with blank value cells, as in row 15.
                        e.Graphics.DrawString(szDhManCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString("", sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 270, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 270, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szFinanceCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 270, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 350, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 350, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString("", sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 350, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 460, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 460, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szSenderCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 460, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 530, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 530, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString("", sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 530, LinesPoints[j].LeftTop.Y + _x);
                        j++;

                        // Row 37, the final table row: supervisor and recipient captions. One more
                        // row would index past the 38-entry table and throw.
                        e.Graphics.DrawString(szMainManCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 85, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 85, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString("", sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 85, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 270, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 270, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString(szReciveCaption, prFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 270, LinesPoints[j].LeftTop.Y + _x);
                        e.Graphics.DrawLine(SingleBlackPen, LinesPoints[j].LeftTop.X + 350, LinesPoints[j].LeftTop.Y, LinesPoints[j].LeftBottom.X + 350, LinesPoints[j].LeftBottom.Y);
                        e.Graphics.DrawString("", sFont, Brushes.Black, LinesPoints[j].LeftTop.X + _x + 350, LinesPoints[j].LeftTop.Y + _x);
                    }
                    #endregion
                    // Ends the job after this page; both copies always share the one sheet.
                    e.HasMorePages = false;
                    // Releases the 10.5-point body font built for the last copy. The next page
                    // creates its fonts anew, so the field is never used after this.
                    prFont.Dispose();
                }
            }
        }
    }
}
