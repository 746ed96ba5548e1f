/*
 * A license-agreement window. The constructor lays out a heading, a rich-text box holding the
 * agreement, a consent sentence and a single button, choosing the text variant by Program.forpc.
 * Clicking the button is the only path to acceptance. btn_Click stamps the current local time into
 * the checked table of a SQLite file. Only if that update returns at least 1 does it copy a
 * ViewPlayCap executable over an installed copy, show a saved message and close with
 * DialogResult.OK; otherwise an error message appears and the window stays open.
 */
using fenmevik.Properties;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace fenmevik
{
    /// <summary>
    /// Derives from Common.iwindow, whose Title, TitleColor, TitleBorderWidth and BoudaryWidth
    /// properties the constructor sets before adding its own controls.
    /// </summary>
    class window_syodaku : Common.iwindow
    {
        private Color COLOR_TITLE = Color.FromArgb(77, 77, 77);
        /// <summary>
        /// Kept enabled, which leaves it interactive so the long agreement body can be scrolled and
        /// selected.
        /// </summary>
        private RichTextBox box = new RichTextBox();
        private Label label = new Label();
        /// <summary>
        /// This is a Label, not a check box, so it holds no consent state; acceptance is recorded
        /// only by the button click. Both it and btn are public, so code outside the class can
        /// reach them.
        /// </summary>
        public Label boxCheck = new Label();
        public Button btn = new Button();

        // 電子契約

        private string TEXT = "■ G-scan Tab 顧客管理 ソフトウェア使用許諾契約書";
        /// <summary>
        /// The NOTAB heading and body replace TEXT and TEXT_DESC whenever Program.forpc is true.
        /// The constructor picks per control, so an edit to the agreement belongs in both variants.
        /// </summary>
        private string TEXTNOTAB = "■ 顧客管理 ソフトウェア使用許諾契約書";
        private string TEXT_DESC = "G-scan Tab 顧客管理 ソフトウェア使用許諾契約書\r\n            \r\nお客様への法律上の重要なお知らせ：本ソフトウェアのご使用を開始される前に、以下の契約書をよくお読みください。\r\n        \r\nお客様がG-scan Tab顧客管理の「作業者登録」を行った時点で、この契約条件に拘束されることに同意したことになります。当該行為はお客様と株式会社gartanex（以下、「弊社」といいます）と使用許諾契約を締結したことになります。本契約の条項のすべてに同意いただけない場合、お客様は本ソフトウェアをご使用になることはできません。弊社は、弊社の完全な自由裁量により、お客様への事前の通知なしに本ソフトウェアに適用される使用許諾契約書の条項または条件をいつでも追加、変更、または削除できるものとします。かかる条項または条件は、その追加、変更、削除が本契約書に掲載されたと同時に適用されるものとします。お客様は、掲載後に本製品または本ソフトウェアを継続して使用することにより、当該の追加、変更、削除を認めたものとします。\r\n        \r\n第１条　使用許諾\r\n１．本契約に定める条件下で、弊社は、お客様に対して、本ソフトウェアを使用できる非独占的な権利を許諾します。\r\n        \r\n第２条　使用条件\r\n１．本ソフトウェアは、あらかじめインストールされた製品でのみ使用することができます。\r\n２．本ソフトウェアは、弊社がお客様に許諾した期間に限り、使用することができるものとします。\r\n３．本ソフトウェアは、当社からお客様に対してその使用が許諾されるものです。\r\n        \r\n第３条　途中解約の禁止と代金の不返還\r\n　弊社は、使用許諾期間中の途中解約には応じません。お客様が使用許諾期間中に使用を停止されたとしても、代金は返還しません。\r\n        \r\n第４条　禁止事項\r\n弊社が別途承認した場合を除き、お客様は、以下のことを行うことはできません。\r\n(1)第三者に対し、本ソフトウェアの販売をすること。\r\n(2)本ソフトウェアのエミュレート、複製、貸与、レンタル、リース、販売、変更、逆コンパイル、逆アセンブルまたはリバースエンジニアリングを行ったり、本ソフトウェアまたはその一部の派生物を作成したりすること。\r\n(3)本ソフトウェアまたはその派生物を、あらかじめインストールされた製品以外のハードウェア製品に組み込むこと。\r\n(4)本ソフトウェアを公衆送信すること（本ソフトウェアを放送、有線放送、インターネット、イントラネット等の媒体を問わず、ネットワークに送信可能な状態に置くことを含みます）。\r\n(5)本ソフトウェアに付された著作権その他の権利に関する表示を削除、改変、不明確化すること。\r\n        \r\n第５条　プログラムに関する権利\r\n１．本ソフトウェアは、著作権法および国際条約上保護される本ソフトウェアの著作物であり、本ソフトウェアに関する知的財産権その他の一切の権利は、弊社に帰属します。\r\n２．本契約に明示的に規定する権利以外、本ソフトウェアに関連して弊社が保有する特許権、著作権、商標権その他の知的財産権に基づくいかなる権利についても、弊社からお客様に対して、譲渡または使用許諾されるものではありません。\r\n        \r\n第６条　保証の制限\r\n本ソフトウェアは、瑕疵不存在、市場性、お客様における利用可能性、利用目的適合性その他一切の事項に関する保証なしに、「現状のまま」の状態でお客様に提供されます。本ソフトウェアの使用は、お客様によるリスク負担の下、お客様自身の責任と判断で行っていただきます。\r\n        \r\n第７条　免責、責任の限定\r\n法律上の請求の原因を問わず、弊社は、本ソフトウェアの使用または使用不能から生ずるいかなる損害（機会損失、逸失利益、データの喪失を含みます）についても責任を負わないものとします。\r\n        \r\n第８条　診断情報関連\r\n　本ソフトウェアは、本ソフトウェアの使用中に診断情報を記録することがあります。診断情報は本ソフトウェアの改善に使用されるもので、その他の目的で記録することはありません。本ソフトウェアを使用するにあたり、お客様は弊社が診断情報を収集することに同意するものとします。\r\n        \r\n第９条　契約期間\r\n１、本契約は、本ソフトウェアの使用を開始した日をもって発効し、弊社がお客様に使用を許諾した期間をもって終了します。\r\n２、本契約は、第１項の期間中であっても、弊社がお客様において本契約違反があると判断した場合は、弊社は何らの通知、催告を行うことなく直ちに本契約を終了させることができます。その場合、弊社は、お客様の違反によって被った損害を請求することができます。\r\n３、本契約が終了した後も、お客様は、本契約第３条の義務を負います。\r\n        \r\n第１０条　不正行為\r\nお客様は、本契約に違反した場合、刑事上および民事上の訴追を受ける場合があります。\r\n        \r\n第１１条　変更\r\n弊社は、本使用許諾の内容を必要に応じ、予告なく変更することがあります。\r\n\r\n第１２条　雑則\r\n本契約は、日本国法に準拠するものとします。本契約に起因する紛争の解決については、弊社の本社所在地を管轄とする裁判所を、専属的合意管轄裁判所とします。\r\n\r\n附則\r\n本書は、平成28年2月15日から施行します。";
        private string TEXT_DESCNOTAB = "顧客管理 ソフトウェア使用許諾契約書\r\n            \r\nお客様への法律上の重要なお知らせ：本ソフトウェアのご使用を開始される前に、以下の契約書をよくお読みください。\r\n        \r\nお客様が顧客管理ソフトの「作業者登録」を行った時点で、この契約条件に拘束されることに同意したことになります。当該行為はお客様と株式会社gartanex（以下、「弊社」といいます）と使用許諾契約を締結したことになります。本契約の条項のすべてに同意いただけない場合、お客様は本ソフトウェアをご使用になることはできません。弊社は、弊社の完全な自由裁量により、お客様への事前の通知なしに本ソフトウェアに適用される使用許諾契約書の条項または条件をいつでも追加、変更、または削除できるものとします。かかる条項または条件は、その追加、変更、削除が本契約書に掲載されたと同時に適用されるものとします。お客様は、掲載後に本製品または本ソフトウェアを継続して使用することにより、当該の追加、変更、削除を認めたものとします。\r\n        \r\n第１条　使用許諾\r\n１．本契約に定める条件下で、弊社は、お客様に対して、本ソフトウェアを使用できる非独占的な権利を許諾します。\r\n        \r\n第２条　使用条件\r\n１．本ソフトウェアは、あらかじめインストールされた製品でのみ使用することができます。\r\n２．本ソフトウェアは、弊社がお客様に許諾した期間に限り、使用することができるものとします。\r\n３．本ソフトウェアは、当社からお客様に対してその使用が許諾されるものです。\r\n        \r\n第３条　途中解約の禁止と代金の不返還\r\n　弊社は、使用許諾期間中の途中解約には応じません。お客様が使用許諾期間中に使用を停止されたとしても、代金は返還しません。\r\n        \r\n第４条　禁止事項\r\n弊社が別途承認した場合を除き、お客様は、以下のことを行うことはできません。\r\n(1)第三者に対し、本ソフトウェアの販売をすること。\r\n(2)本ソフトウェアのエミュレート、複製、貸与、レンタル、リース、販売、変更、逆コンパイル、逆アセンブルまたはリバースエンジニアリングを行ったり、本ソフトウェアまたはその一部の派生物を作成したりすること。\r\n(3)本ソフトウェアまたはその派生物を、あらかじめインストールされた製品以外のハードウェア製品に組み込むこと。\r\n(4)本ソフトウェアを公衆送信すること（本ソフトウェアを放送、有線放送、インターネット、イントラネット等の媒体を問わず、ネットワークに送信可能な状態に置くことを含みます）。\r\n(5)本ソフトウェアに付された著作権その他の権利に関する表示を削除、改変、不明確化すること。\r\n        \r\n第５条　プログラムに関する権利\r\n１．本ソフトウェアは、著作権法および国際条約上保護される本ソフトウェアの著作物であり、本ソフトウェアに関する知的財産権その他の一切の権利は、弊社に帰属します。\r\n２．本契約に明示的に規定する権利以外、本ソフトウェアに関連して弊社が保有する特許権、著作権、商標権その他の知的財産権に基づくいかなる権利についても、弊社からお客様に対して、譲渡または使用許諾されるものではありません。\r\n        \r\n第６条　保証の制限\r\n本ソフトウェアは、瑕疵不存在、市場性、お客様における利用可能性、利用目的適合性その他一切の事項に関する保証なしに、「現状のまま」の状態でお客様に提供されます。本ソフトウェアの使用は、お客様によるリスク負担の下、お客様自身の責任と判断で行っていただきます。\r\n        \r\n第７条　免責、責任の限定\r\n法律上の請求の原因を問わず、弊社は、本ソフトウェアの使用または使用不能から生ずるいかなる損害（機会損失、逸失利益、データの喪失を含みます）についても責任を負わないものとします。\r\n        \r\n第８条　診断情報関連\r\n　本ソフトウェアは、本ソフトウェアの使用中に診断情報を記録することがあります。診断情報は本ソフトウェアの改善に使用されるもので、その他の目的で記録することはありません。本ソフトウェアを使用するにあたり、お客様は弊社が診断情報を収集することに同意するものとします。\r\n        \r\n第９条　契約期間\r\n１、本契約は、本ソフトウェアの使用を開始した日をもって発効し、弊社がお客様に使用を許諾した期間をもって終了します。\r\n２、本契約は、第１項の期間中であっても、弊社がお客様において本契約違反があると判断した場合は、弊社は何らの通知、催告を行うことなく直ちに本契約を終了させることができます。その場合、弊社は、お客様の違反によって被った損害を請求することができます。\r\n３、本契約が終了した後も、お客様は、本契約第３条の義務を負います。\r\n        \r\n第１０条　不正行為\r\nお客様は、本契約に違反した場合、刑事上および民事上の訴追を受ける場合があります。\r\n        \r\n第１１条　変更\r\n弊社は、本使用許諾の内容を必要に応じ、予告なく変更することがあります。\r\n\r\n第１２条　雑則\r\n本契約は、日本国法に準拠するものとします。本契約に起因する紛争の解決については、弊社の本社所在地を管轄とする裁判所を、専属的合意管轄裁判所とします。\r\n\r\n附則\r\n本書は、平成28年2月15日から施行します。";
        /// <summary>
        /// Passes homeTitle and four flags to the iwindow constructor, which defines what they
        /// mean.
        /// </summary>
        public window_syodaku(Common.ipanel_title homeTitle)
            : base(homeTitle, false, false, true, true)
        {
            // Only the PC variant resizes the window. The default width and height are scaled by
            // FORPC_SIZE, truncated to int, then passed through Program.GetWindowSize.
            if (Program.forpc)
            {
                Size = Program.GetWindowSize(new Size((int) (SIZE_WINDOW_DEFAULT_WIDTH * FORPC_SIZE), (int) (SIZE_WINDOW_DEFAULT_HEIGHT * FORPC_SIZE)));
            }
            Icon = Resources.icon;
            Title = Common.Data.NameApp();
            TitleColor = COLOR_TITLE;
            TitleBorderWidth = 0;
            BoudaryWidth = 0;
            BackColor = Color.White;

            // Coordinates are logical pixels converted by GetDpiPoint and GetDpiSize. The heading
            // spans y 105 to 130 (105 + 25), leaving a 5-pixel gap before the text box at y 135.
            label.Location = Program.GetDpiPoint(new Point(10, 105));
            label.Size = Program.GetDpiSize(new Size(500, 25));
            label.BackColor = Color.Transparent;
            label.ForeColor = Color.FromArgb(0, 89, 139);
            // Font sizes are multiplied by Program.SCALING_FACTOR; with a factor of 1.5, this
            // 10-point heading becomes 15 points and the 15-point body text 22.5.
            label.Font = new Font(Resources.DefaultFont, 10 * Program.SCALING_FACTOR, FontStyle.Bold);
            label.AutoSize = false;
            label.Text = TEXT;
            if (Program.forpc)
            {
                label.Text = TEXTNOTAB;
            }

            box.Location = Program.GetDpiPoint(new Point(10, 135));
            // The box runs from x 10 to 1010 and y 135 to 755, below the consent line and the
            // button, which both sit at y 65.
            box.Size = Program.GetDpiSize(new Size(1000, 620));
            box.BackColor = Color.FromArgb(240, 240, 240);
            box.Enabled = true;
            box.Text = TEXT_DESC;
            if (Program.forpc)
            {
                box.Text = TEXT_DESCNOTAB;
            }
            box.Font = new Font(Resources.DefaultFont, 15f * Program.SCALING_FACTOR, FontStyle.Regular);

            boxCheck.Text = "G-scanTab 顧客管理ソフト使用承諾契約書に同意します。";
            if (Program.forpc)
            {
                boxCheck.Text = "顧客管理ソフト使用承諾契約書に同意します。";
            }
            boxCheck.Font = new Font(Resources.DefaultFont, 15f * Program.SCALING_FACTOR, FontStyle.Bold);
            boxCheck.Location = Program.GetDpiPoint(new Point(10, 65));
            boxCheck.Size = Program.GetDpiSize(new Size(700, 25));
            boxCheck.ForeColor = Color.Black;

            btn.Text = "同意して保存";
            btn.Size = Program.GetDpiSize(new Size(150, 30));
            // The button spans x 850 to 1000 on the consent line's row, inside the text box's
            // right edge at 1010.
            btn.Location = Program.GetDpiPoint(new Point(850, 65));
            btn.BackColor = Color.White;
            btn.Font = new Font(Resources.DefaultFont, 12f * Program.SCALING_FACTOR, FontStyle.Bold);

            Controls.Add(label);
            Controls.Add(box);
            Controls.Add(boxCheck);
            Controls.Add(btn);

            // Subscribed once, in the constructor; each click re-runs the whole update and copy.
            btn.Click += new System.EventHandler(btn_Click);
        }
        private void btn_Click(object sender, System.EventArgs e)
        {
            // The using block disposes the database wrapper after either branch. Because the
            // message dialogs are shown inside it, disposal waits until they are closed.
            using (INSSQLiteNet sql = new INSSQLiteNet(Common.Data.MapPath("c:\\INS\\fenmevik\\check.db3")))
            {
                // There is no WHERE clause, so every row of the checked table gets the same value:
                // the local time formatted as YYYY-MM-DD HH:MM:SS.
                string strSQL1 = "UPDATE checked SET checked = strftime('%Y-%m-%d %H:%M:%S','now','localtime')";
                int ret1 = sql.ExecuteNonQuery(strSQL1);
                // Any return below 1 counts as failure. No DialogResult is set and no file is
                // copied, so the window stays open and the button can be pressed again.
                if (ret1 < 1)
                {
                    Common.imessage mInfo1 = new Common.imessage("", "失敗しました。", Common.imessage.iIMessageButtons.OK);
                    mInfo1.ShowDialog();
                }
                else
                {
                    /** ViewPlayCapバージョンUP **/
                    string file1 = Common.Data.MapPath(@"C:\INS\fenmevik\ViewPlayCap\ViewPlayCap_JPN_02.exe");
                    string file1_old = "";
                    // Picks the Program Files folder by OS bitness: on a 64-bit OS the copy target
                    // is under Program Files (x86), otherwise under Program Files.
                    if (Environment.Is64BitOperatingSystem)
                    {
                        file1_old = Common.Data.MapPath(@"C:\Program Files (x86)\ViewPlayCap\ViewPlayCap_JPN_02.exe");
                    }
                    else
                    {
                        file1_old = Common.Data.MapPath(@"C:\Program Files\ViewPlayCap\ViewPlayCap_JPN_02.exe");
                    }

                    // 変更前のファイルを一応上書き（使っていない可能性）
                    try
                    {
                        // Passing true replaces an existing target file. Any exception, such as a
                        // missing source or a denied write, is discarded, so acceptance still
                        // completes.
                        File.Copy(file1, file1_old, true);
                    }
                    catch (Exception)
                    {

                    }

                    Common.imessage mInfo3 = new Common.imessage("", "保存しました。", Common.imessage.iIMessageButtons.OK);
                    mInfo3.ShowDialog();
                    // Set before Close so a caller that opened the window with ShowDialog receives
                    // OK. This is the only place in the class that sets a result.
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Sets a 144-DPI auto-scale base, a 1024 by 768 client area and TopMost between
        /// SuspendLayout and ResumeLayout(false). This batches the property changes and resumes
        /// without forcing an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(144F, 144F);
            ClientSize = new Size(1024, 768);
            Name = "window_syodaku";
            TopMost = true;
            ResumeLayout(false);
        }
    }
}
