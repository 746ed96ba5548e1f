/*
 * Lists the kinds of processing request and the result codes a job can return.
 */
namespace fenmevik
{
    /// <summary>
    /// 処理要求列挙
    /// </summary>
    public enum JobReqeust
    {
        /// <summary>
        /// Members are numbered from 0 in declaration order, so inserting one anywhere but the end
        /// changes the value of every later member.
        /// </summary>
        LoadUserBySeq = 0,
        LoadCarByCarNumber,
        LoadReportByCarSeqAndInoutSeq,
        LoadInoutByCarNumber,
        LoadUserList,
        LoadCarList,
        LoadReportList,
        LoadInoutList,
        LoadBackupList,
        SearchPostCode,
        InitializeUser,
        InsertUser,
        DeleteUser,
        UpdateUser,
        CheckInsertCar,
        InsertNewCar,
        SearchCarInfo,
        InitalizeCarInfo,
        SaveCarInfo,
        InsertIn,
        SaveIn,
        DeleteIn,
        LoadCurrentReportList,
        LoadCurrentReportListData,
        InsertReport,
        DeleteReport,
        UpdateReport,
    }

    /// <summary>
    /// 処理結果列挙
    /// </summary>
    public enum LogicalReturn
    {
        /// <summary>
        /// Need_Parameter is the only negative code; Ok is 0, and the failures follow from 1 upward
        /// in declaration order.
        /// </summary>
        Need_Parameter = -1,
        Ok = 0,
        Cannot_Insert_Car,
        Fail_Insert_Car,
        Fail_Load_Car,
        Fail_Save_Car,
        Fail_Delete_Car,
        Fail_Search_Car,
        Fail_Search_Car_Empty,
        Fail_Insert_In,
        Fail_Save_In,
        Fail_Delete_In,
        Fail_Load_UserList,
        Fail_Insert_User,
        Fail_Delete_User,
        Fail_Update_User,
    }
}
