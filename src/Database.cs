/*
 * Runs database jobs one at a time on a background thread and reports each result back on the UI
 * thread. xFire sets a busy flag, shows progress and starts a thread that runs DoJob with the Job.
 * DoJob switches on job.job, opens a kksdb for that case, fills job.ret and job.result, and some
 * cases also overwrite the static cur_* fields. It then clears the flag, hides progress and raises
 * WhenFinishedJob with the same Job through MainForm.Invoke. Callers subscribe to WhenFinishedJob
 * and check job.job to tell which request finished.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
namespace fenmevik
{
    public static class Database
    {
        #region "currentdata"
        /// <summary>
        /// Single-item state shared between forms; within this class only cur_car is assigned (by
        /// InitalizeCarInfo), and cur_user is read as the UpdateUser result.
        /// </summary>
        public static fenmevik_user cur_user;
        public static fenmevik_car cur_car;
        public static fenmevik_inout cur_inout;
        public static fenmevik_report1 cur_report1;
        public static fenmevik_report2 cur_report2;
        public static fenmevik_report1_list cur_report1List;

        /// <summary>
        /// Caches written by DoJob on the worker thread: cur_listUser by InitializeUser and
        /// InitalizeCarInfo, cur_listCar by LoadCarList, cur_listCarSearched by SearchCarInfo, and
        /// cur_listInOut by InitalizeCarInfo. UI code should read them once WhenFinishedJob fires.
        /// </summary>
        public static List<fenmevik_user> cur_listUser;
        public static List<fenmevik_car> cur_listCar;
        public static List<fenmevik_car> cur_listCarSearched;
        public static List<fenmevik_inout> cur_listInOut;
        public static List<fenmevik_report1> cur_listReport1;
        public static List<fenmevik_report1_list> cur_listReport1List;
        public static List<fenmevik_report2> cur_listReport2;

        public static event EventHandler ReloadUser;
        public static event EventHandler ReloadCar;
        public static event EventHandler ReloadCarList;
        public static event EventHandler ReloadReport;
        public static event EventHandler ReloadInOut;
        public static event EventHandler ReloadBackup;
        #endregion



        public static void FireReloadUser(object sender, EventArgs args)
        {
            Exception ex = new Exception("ex");
            throw ex;
        }
        /// <summary>
        /// Busy flag, true from the moment xFire accepts a job until DoJob leaves its switch, which
        /// limits the work to one job at a time.
        /// </summary>
        private static bool bJob = false;
        /// <summary>
        /// Holds the worker started by the most recent accepted xFire call.
        /// </summary>
        private static Thread thread;
        /* @ 작업할 할 일을 parameterd thread 로 보냄
         * 
         * job 은 WhenFinishedJob 에 정의된 프로토콜 
         * */
        public static Boolean xFire(Job job)
        {
            // While a job is running the new job is refused: false is returned, nothing is queued
            // or retried, and WhenFinishedJob is not raised for it.
            if (bJob == true)
            {
                return false;
            }
            bJob = true;
            SindanContext context = SindanContext.GetCurrentContext();
            // The progress shown here is hidden in DoJob's Invoke callback, so each true return is
            // paired with one hideProgress.
            context.showProgress();

            // The Job travels as the thread start argument and is cast back to Job at the start of
            // DoJob.
            ParameterizedThreadStart st = new ParameterizedThreadStart(DoJob);
            thread = new Thread(st);
            thread.Start(job);
            return true;
        }

        /* WhenFinishedJob 이 일을 끝내고. 메인UI에 돌아와서 
         * Database.WhenFinishedJob += 해주면 끝난다.
         * */
        public static event FinishJobHandler WhenFinishedJob;
        /// <summary>
        /// The handler gets the same Job instance that was passed to xFire, with ret and result
        /// filled in, plus whether DoJob finished without an exception.
        /// </summary>
        public delegate void FinishJobHandler(Job job, Boolean success);

        /* @ thread 에서 선언 작업이 완료됐으면 메인 UI박스로 돌아옴. */
        private static void DoJob(object o)
        {
            Job job = (Job)o;
            // bSuccess reports only exceptions; a logical failure such as a car that is not found
            // still gives true, with job.ret set to a Fail_ value, so handlers must check both.
            bool bSuccess = true;
            // Defaulting ret to Ok means a case that never assigns it, such as LoadCarList or a
            // successful SaveCarInfo, finishes as Ok.
            job.ret = LogicalReturn.Ok;
            try
            {
            switch (job.job)
            {
                //*목록 갖고 오기*//
                case JobReqeust.InitializeUser:
                {
                    // Each case opens its own kksdb inside using, so the database object is
                    // disposed when the case ends, also when an exception is thrown.
                    using (kksdb db = new kksdb())
                    {
                        cur_listUser = db.read_user_all();
                        // A null list from read_user_all counts as failure, and cur_listUser is
                        // left holding that null.
                        if (cur_listUser == null)
                            job.ret = LogicalReturn.Fail_Load_UserList;
                        else {
                            job.result = cur_listUser;
                            job.ret = LogicalReturn.Ok;
                        }
                    }
                }
                break;
                
                case JobReqeust.LoadCarList:
                    using (kksdb db = new kksdb())
                    {
                        // Only the cache is refreshed: job.result keeps whatever the caller set,
                        // and ret stays Ok.
                        cur_listCar = db.read_car_all();
                    }
                    break;

                //*insert*//
                case JobReqeust.CheckInsertCar:
                {
                    // Every case that takes input uses this guard: null data puts a message in
                    // result and Need_Parameter in ret, and break leaves the switch so DoJob still
                    // reports back.
                    if (job.data == null) {
                        job.result = "Critial:パラメタ―が必要";
                        job.ret = LogicalReturn.Need_Parameter;
                        break;
                    }
                    // data must be the car number as a string; any other type throws
                    // InvalidCastException, which is caught below, so the job ends with bSuccess
                    // false.
                    string carnumber = (string)job.data;
                    using (kksdb db = new kksdb())
                    {
                        fenmevik_car temp = db.find_by_car_number(carnumber);
                        // This is a duplicate check only: an existing car with this number gives
                        // Cannot_Insert_Car, and nothing is written in either branch.
                        if (temp != null)
                            job.ret = LogicalReturn.Cannot_Insert_Car;
                        else
                            job.ret = LogicalReturn.Ok;
                    }
                }
                break;

                case JobReqeust.InsertNewCar:
                {
                    if (job.data == null) {
                        job.result = "Critial:パラメタ―が必要";
                        job.ret = LogicalReturn.Need_Parameter;
                        break;
                    }
                    fenmevik_car car = (fenmevik_car)job.data;
                    using (kksdb db = new kksdb())
                    {
                        SqliteReturn ret = db.insert_car(car);
                        if (ret == SqliteReturn.Ok)
                        {
                            job.ret = LogicalReturn.Ok;
                            // On success result returns the same car object the caller passed in.
                            job.result = car;
                        }
                        else
                        {
                            job.ret = LogicalReturn.Fail_Insert_Car;
                        }
                    }
                }
                break;
                ////*select*//
                case JobReqeust.InitalizeCarInfo:
                {
                    if (job.data == null)
                    {
                        job.result = "Critial:パラメタ―が必要";
                        job.ret = LogicalReturn.Need_Parameter;
                        break;
                    }
                    string carnumber = (string)job.data;
                    using (kksdb db = new kksdb())
                    {
                        fenmevik_car car = db.find_by_car_number(carnumber);
                        if (car == null)
                        {
                            job.result = null;
                            job.ret = LogicalReturn.Fail_Load_Car;
                            // This break exits the switch from inside the using block, so cur_car,
                            // cur_listUser and cur_listInOut keep their previous values and result
                            // is null.
                            break;
                        }

                        // cur_car is replaced with a new fenmevik_car built from the found row.
                        // All users and this car's in/out rows are then loaded, job.result is left
                        // unchanged, and ret stays Ok.
                        cur_car = new fenmevik_car(car);
                        cur_listUser = db.read_user_all();
                        // The lookup key passed here is the car's seq converted to a string, not
                        // the car number that was searched for.
                        cur_listInOut = db.read_inout_by_carnumber_orderby_updated(car.seq.ToString());
                    }
                }
                break;

                //*save*//
                case JobReqeust.SaveCarInfo:
                {
                    if (job.data == null)
                    {
                        job.result = "Critial:パラメタ―が必要";
                        job.ret = LogicalReturn.Need_Parameter;
                        break;
                    }
                    fenmevik_car car = (fenmevik_car)job.data;
                    using (kksdb db = new kksdb())
                    {
                        // On success only result is set, to the passed car; ret keeps the Ok set
                        // at the top.
                        SqliteReturn ret = db.update_car(car);
                        if (ret == SqliteReturn.Ok)
                        {
                            job.result = job.data;
                        }
                        else
                        {
                            job.ret = LogicalReturn.Fail_Save_Car;
                            job.result = "保存失敗";
                        }
                    }
                }
                break;

                //*save*//
                //*in*//
                case JobReqeust.InsertIn:
                    if (job.data == null)
                    {
                        job.result = "Critial:パラメタ―が必要";
                        job.ret = LogicalReturn.Need_Parameter;
                        break;
                    }
                    break;
                case JobReqeust.SaveIn:
                    {
                        if (job.data == null)
                        {
                            job.result = "Critial:パラメタ―が必要";
                            job.ret = LogicalReturn.Need_Parameter;
                            break;
                        }
                        // data must be a fenmevik_inout. On success it comes back unchanged in
                        // result; on failure result holds a message string.
                        fenmevik_inout inout = (fenmevik_inout)job.data;
                        using (kksdb db = new kksdb())
                        {
                            SqliteReturn ret = db.update_inout(inout);
                            if (ret == SqliteReturn.Ok)
                            {
                                job.result = job.data;
                                job.ret = LogicalReturn.Ok;
                            }
                            else
                            {
                                job.result = "エラーが発生";
                                job.ret = LogicalReturn.Fail_Save_In;
                            }
                        }
                    }
                    break;
                case JobReqeust.DeleteIn:
                    {
                        if (job.data == null)
                        {
                            job.result = "Critial:パラメタ―が必要";
                            job.ret = LogicalReturn.Need_Parameter;
                            break;
                        }
                        fenmevik_inout pass = (fenmevik_inout) job.data;
                        using (kksdb db = new kksdb())
                        {
                            // The whole inout object is handed to the delete, which picks the row
                            // by its car number and seq.
                            SqliteReturn ret = db.delete_inout_by_carnumber_and_seq(pass);
                            if (ret == SqliteReturn.Ok)
                            {
                                job.result = job.data;
                                job.ret = LogicalReturn.Ok;
                            }
                            else
                            {
                                job.result = "エラーが発生";
                                job.ret = LogicalReturn.Fail_Delete_In;
                            }
                        }
                    }
                    break;

                    //*search*//
                case JobReqeust.SearchCarInfo:
                    {
                        if (job.data == null)
                        {
                            job.result = "Critial:パラメタ―が必要";
                            job.ret = LogicalReturn.Need_Parameter;
                            break;
                        }
                        string searchString = (string)job.data;
                        using (kksdb db = new kksdb())
                        {
                            cur_listCarSearched = db.search_car(searchString);
                            // Only null maps to Fail_Search_Car_Empty; a non-null list, even an
                            // empty one, counts as Ok and becomes the result.
                            if (cur_listCarSearched == null)
                            {
                                job.result = "検索できませんでした。";
                                job.ret = LogicalReturn.Fail_Search_Car_Empty;
                            }
                            else
                            {
                                job.result = cur_listCarSearched;
                                job.ret = LogicalReturn.Ok;
                            }
                        }
                    }
                    break;

                    //*insert*//
                case JobReqeust.InsertUser:
                    {
                        if (job.data == null)
                        {
                            job.result = "Critial:パラメタ―が必要";
                            job.ret = LogicalReturn.Need_Parameter;
                            break;
                        }
                        // data must be a fenmevik_user. After a successful insert, result is
                        // whatever read_last_updated returns, not the object passed in.
                        fenmevik_user user = (fenmevik_user)job.data;
                        using (kksdb db = new kksdb())
                        {
                            SqliteReturn ret = db.insert_sub_user(user);
                            if (ret != SqliteReturn.Ok)
                            {                             
                                job.result = "追加できませんでした。";
                                job.ret = LogicalReturn.Fail_Insert_User;
                            }
                            else
                            {
                                fenmevik_user sel_user = db.read_last_updated();
                                job.result = sel_user;
                                job.ret = LogicalReturn.Ok;
                            }
                        }
                    }
                    break;

                    //*delete*//
                case JobReqeust.DeleteUser:
                    {
                        if (job.data == null)
                        {
                            job.result = "Critial:パラメタ―が必要";
                            job.ret = LogicalReturn.Need_Parameter;
                            break;
                        }
                        fenmevik_user user = (fenmevik_user)job.data;
                        using (kksdb db = new kksdb())
                        {
                            SqliteReturn ret = db.delete_user(user);
                            if (ret == SqliteReturn.Ok)
                            {
                                job.result = user;
                                job.ret = LogicalReturn.Ok;
                            }
                            else
                            {
                                // Both outcomes return the user that was passed in, so handlers
                                // can tell success from failure only by ret.
                                job.result = user;
                                job.ret = LogicalReturn.Fail_Delete_User;
                            }
                        }
                    }
                    break;

                    //*save*//
                case JobReqeust.UpdateUser:
                     {
                         if (job.data == null)
                        {
                            job.result = "Critial:パラメタ―が必要";
                            job.ret = LogicalReturn.Need_Parameter;
                            break;
                        }
                        fenmevik_user user = (fenmevik_user)job.data;
                        using (kksdb db = new kksdb())
                        {
                            SqliteReturn ret = db.update_user(user);
                            if (ret == SqliteReturn.Ok)
                            {
                                job.ret = LogicalReturn.Ok;
                                job.result = cur_user;
                            }
                            else
                            {
                                job.ret = LogicalReturn.Fail_Update_User;
                                job.result = cur_user;
                            }
                        }
                    }
                    break;

                case JobReqeust.LoadCurrentReportListData:
                    {
                        if (job.data == null)
                        {
                            job.result = "Critial:パラメタ―が必要";
                            job.ret = LogicalReturn.Need_Parameter;
                            break;
                        }
                        // data must be a fenmevik_report. Its number_car and date_created are the
                        // keys for all three reads.
                        fenmevik_report sel_report = (fenmevik_report)job.data;
                        using (kksdb db = new kksdb())
                        {
                            db.read_report1_by_car_and_datecreated(sel_report.number_car, sel_report.date_created);
                            db.read_report1_list_for_current_report(sel_report.number_car, sel_report.date_created);
                            db.read_report2_by_car_and_datecreated(sel_report.number_car, sel_report.date_created);
                        }
                    }
                    break;
            }
            }
            catch (Exception)
            {
                // An exception from a cast or from the database ends up here. job.ret keeps
                // whatever it held when the exception was thrown, which is Ok if no case had set
                // it yet.
                bSuccess = false;
            }
            // The flag is cleared on the worker thread before the UI callback runs, so a
            // WhenFinishedJob handler can start the next job with xFire.
            bJob = false;
            // Invoke blocks the worker until the UI thread has run the lambda, so hideProgress and
            // the event handlers run on the UI thread and may touch controls.
            SindanContext.GetCurrentContext().MainForm.Invoke(new MethodInvoker(
                () =>
                {
                    SindanContext context = SindanContext.GetCurrentContext();
                    context.hideProgress();
                    // The null check skips raising the event when no handler is attached.
                    if (WhenFinishedJob != null)
                        WhenFinishedJob(job, bSuccess);
                }));
        }
    }

    /*  정식 파라미터 전송 instance     */
    public class Job
    {
        /*  리퀘스트 프로토콜 */
        public JobReqeust job;
        /*  누가 보냄 */
        public Object sender;
        /*  보내는 파라미터 */
        public Object data;
        /*  return 상태     */
        public LogicalReturn ret;
        /*  결과             */
        public Object result;
    }

}
