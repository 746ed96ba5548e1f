/*
 * Application context that decides which top-level form is the main form and swaps between a start
 * (job-list) form and a car-info form. The constructor first runs an update check through the
 * updater; if no update takes over, it shows the start form, creates a popup background panel and
 * subscribes to Database.WhenFinishedJob. The first instance is stored statically so other code
 * can reach it through GetCurrentContext. The car-opening methods read the car, users and reports
 * from kksdb, hand them to a cached car-info form and then swap it in. The overlay methods attach
 * a popup panel to a parent form, and getTopControl reports that panel while it is flagged as in
 * use.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using fenmevik.Common;
using System.IO.Compression;
using System.Runtime.InteropServices;

namespace fenmevik
{
    class SindanContext : ApplicationContext
    {
        // 自動回転ロック
        [DllImport("user32.dll", EntryPoint = "#2507")]
        private static extern bool SetAutoRotation(bool bEnable);

        // 自動回転スイッチを切り替える
        private bool checkAuto = false;

        /// <summary>
        /// Returns the static first-created context, not necessarily the instance this property is
        /// read on.
        /// </summary>
        public SindanContext currentContext
        {
            get
            {
                return _context;
            }
        }

        /// <summary>
        /// Assigned only by the first constructor to run; later instances leave it unchanged.
        /// </summary>
        private static SindanContext _context;

        private window_start_0_1_02 formStart;

        private window_carinfo_0_1_02 formCarInfo;

        public static SindanContext GetCurrentContext()
        {
            return _context;
        }

        //--------
        private string error = "ソフトのエラーが発生しました\n\n";
        //-------
        public updater updater = new updater();        
        
        ipanel_popup panelBackground;

        bool blackBackgroundUsed = false;

        Form bgrdParent;

        
        public SindanContext()
        {
            if (_context == null)
                _context = this;

            Application.ApplicationExit += new EventHandler(Application_ApplicationExit);

            // The version check runs before any form exists. If the update is accepted and the updater
            // starts, MainForm is never set and the job-list form is never created.
            this.updater.CheckTestServer();
            // On first construction the static accessor resolves to this instance, so this reads
            // the updater just checked above.
            if (SindanContext.GetCurrentContext().updater.has_newerversion == true)
            {
                // 新しいバージョンがあります｡アップデートしますか?
                string message = "新しいバージョンがあります｡アップデートしますか?" + "\r\n\r\n\r\n" + "現在のバージョン:           " +
                    SindanContext.GetCurrentContext().updater.version_current + "\r\n" + "ご利用の端末のアップデート日:  " +
                    SindanContext.GetCurrentContext().updater.date_current + "\r\n\r\n" + "アップデートバージョン:    " +
                    SindanContext.GetCurrentContext().updater.version_newer + "\r\n" + "最新のデータのアップデート日:  " +
                    SindanContext.GetCurrentContext().updater.date_newer;
                imessage dialog = new imessage("顧客管理ソフト アップデート", message, imessage.iIMessageButtons.OKCANCEL);
                dialog.strOK = "アップデート";
                dialog.MessageAlign = System.Drawing.ContentAlignment.MiddleCenter;
                // Only OK launches the updater. Whatever the dialog result, the start form is
                // built only when mbUpdating is false afterwards.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    SindanContext.GetCurrentContext().updater.launch();
                }
                if (SindanContext.GetCurrentContext().updater.mbUpdating == false)
                {
                    // 作業一覧画面
                    formStart = new window_start_0_1_02();
                    MainForm = formStart;
                    MainForm.Show();
                    panelBackground = new ipanel_popup(MainForm);

                    // The handler is registered in both branches where the start form is created,
                    // once per construction.
                    Database.WhenFinishedJob += Database_WhenFinishedJob;
                }
            }
            else
            {
                // 作業一覧画面
                formStart = new window_start_0_1_02();
                MainForm = formStart;
                MainForm.Show();
                
                panelBackground = new ipanel_popup(MainForm);

                Database.WhenFinishedJob += Database_WhenFinishedJob;
            }
        }

        public void changeToIndex()
        {
            // The start form is created lazily and then kept for reuse on later returns to the
            // index.
            if(formStart == null)
                formStart = new window_start_0_1_02();  
            changeMainForm(formStart); 
        }

        public void changeToCarInfo()
        {
            // The car-info form is cached after first creation and takes its title view from
            // formStart, so formStart must already exist.
            if (formCarInfo == null)
                formCarInfo = new window_carinfo_0_1_02(formStart.viewTitle);                  
            formCarInfo.ShowHistory(Program.bShowCarInfoHistory);
            changeMainForm(formCarInfo);
        }


        public void changeMainForm(Form form)
        {
            // The shared panel is hidden before every swap. Its reference must be non-null, which
            // holds once the constructor or showUsingTransBackground has assigned it.
            ClosePanel();
            Form previous_form = MainForm;
            MainForm.Hide();
            MainForm = form;
            MainForm.Show();
            // Mono leaves a form disabled when a modal dialog that disabled it was hidden (a blank
            // report taking its car) while the form itself was hidden.
            MainForm.Enabled = true;
        }

        /// <summary>
        /// Performs the same hide-and-show swap as changeMainForm but does not force the new form
        /// to be enabled.
        /// </summary>
        public void closeForm(Form form)
        {
            ClosePanel();
            Form previous_form = MainForm;
            MainForm.Hide();
            MainForm = form;
            MainForm.Show();
        }

        /// <summary>
        /// Looks the car up by number_car but queries reports by the seq of the passed-in car. A
        /// failed lookup or a null report list shows a message and returns without changing forms.
        /// </summary>
        public void openCar(fenmevik_car car)
        {
            fenmevik_car tag = null;
            //車両情報を取得する
            List<fenmevik_user> users;
            List<fenmevik_report> reports = null;
            // The database is disposed at the end of this block, so the form updates below run
            // after the connection is closed.
            using (kksdb db = new kksdb())
            {
                tag = db.find_by_car_number(car.number_car);
                if(tag == null)
                {
                    imessage message = new imessage("", "車両情報の取得を失敗しました。", imessage.iIMessageButtons.OK);
                    message.ShowDialog();
                    return;
                }



                // 担当者の取得
                users = db.read_user_all();
                // 作業履歴の取得
                reports = db.read_report_all(car.seq.ToString(), "0");
                // 取得に失敗した場合
                if (reports == null)
                {
                    imessage message = new imessage("", "作業履歴の初期化に失敗しました。", imessage.iIMessageButtons.OK);
                    message.ShowDialog();
                    return;
                }
                
                // 車両情報画面の取得・表示
                if (formCarInfo == null)
                    formCarInfo = new window_carinfo_0_1_02(formStart.viewTitle);
            }
            formCarInfo.ShowHistory(Program.bShowCarInfoHistory);
            formCarInfo.init_database(tag, users, reports);
            changeMainForm(formCarInfo);
        }

        /// <summary>
        /// Same flow as openCar, but it hides the background panel first and links the car-info
        /// title back to the start form's title view.
        /// </summary>
        public void openCarWithClosePanel(fenmevik_car car)
        {
            ClosePanel();
            fenmevik_car tag = null;
            //車両情報を取得する
            List<fenmevik_user> users;
            List<fenmevik_report> reports = null;
            using (kksdb db = new kksdb())
            {
                tag = db.find_by_car_number(car.number_car);
                if (tag == null)
                {
                    imessage message = new imessage("", "車両情報の取得を失敗しました。", imessage.iIMessageButtons.OK);
                    message.ShowDialog();
                    return;
                }



                // 担当者の取得
                users = db.read_user_all();
                // 作業履歴の取得
                reports = db.read_report_all(car.seq.ToString(), "0");
                // 取得に失敗した場合
                if (reports == null)
                {
                    imessage message = new imessage("", "作業履歴の初期化に失敗しました。", imessage.iIMessageButtons.OK);
                    message.ShowDialog();
                    return;
                }

                // 車両情報画面の取得・表示
                if (formCarInfo == null)
                    formCarInfo = new window_carinfo_0_1_02(formStart.viewTitle);
            }
            // Points the car-info title's home target at the start form's title, which this path
            // sets explicitly and openCar does not.
            formCarInfo.viewTitle.mHomeWindowTitle = formStart.viewTitle;
            formCarInfo.ShowHistory(Program.bShowCarInfoHistory);
            formCarInfo.init_database(tag, users, reports);
            changeMainForm(formCarInfo);
        }

        public void ClosePanel()
        {
            panelBackground.Hide();
            blackBackgroundUsed = false;
        }

        public void showProgress()
        {
        }

        public void hideProgress()
        {
        }
        
        /// <summary>
        /// The current main form is passed as owner, so the dialog stays modal over it.
        /// </summary>
        DialogResult showDialog(Form form)
        {
            return form.ShowDialog(MainForm);
        }

        /// <summary>
        /// Replaces only the stored reference; any earlier panel stays attached to whatever parent
        /// it was added to.
        /// </summary>
        void refreshBackground(Form parent)
        {
            panelBackground = new ipanel_popup(parent);
        }

        public void showUsingTransBackground(Form parent, Control control)
        {
            // Invoke runs synchronously on the parent's UI thread, so the new panel exists before
            // the second call adds the control to it.
            parent.Invoke(new MethodInvoker(() =>
            {
                refreshBackground(parent);
            }));

            parent.Invoke(new MethodInvoker(() =>
            {
                panelBackground.Controls.Add(control);
                parent.Controls.Add(panelBackground);
                panelBackground.BringToFront();

                // The parent is remembered so hideTransBackground knows which form to strip panels
                // from.
                bgrdParent = parent;

                blackBackgroundUsed = true;
            }));
        }

        public void hideTransBackground()
        {
            // Nothing has been shown yet, so there is no parent to search.
            if (bgrdParent == null)
                return;

            // Matching panels are gathered first because removing them while enumerating Controls
            // would change the collection during the loop.
            List<Control> panelList = new List<Control>();
            foreach (Control control in bgrdParent.Controls)
            {
                if (control is ipanel_popup)
                    panelList.Add(control);
            }

            foreach (Control control in panelList)
            {
                bgrdParent.Controls.Remove(control);
            }
            // bgrdParent is kept, so a later call scans the same parent again and finds nothing
            // left to remove.
            blackBackgroundUsed = false;
        }

        public Control getTopControl()
        {
            // While an overlay is shown, callers get the panel, so further content lands above the
            // dimmed background rather than on the form.
            if (blackBackgroundUsed)
                return panelBackground;
            return MainForm;
        }

        /// <summary>
        /// アプリケーションが終了したとき
        /// </summary>
        private void Application_ApplicationExit(object sender, EventArgs e)
        {
            // Disposes the context when the application exits, via the handler registered in the
            // constructor.
            Dispose();
        }


        private void Database_WhenFinishedJob(Job job, bool success)
        {
        }
    }
}
