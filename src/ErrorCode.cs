/// <summary>
/// 编辑任务执行者的结果
/// </summary>
public enum ErrorCode
{
    ErrorCode_CouldNotUpdateExecutor,
    ErrorCode_NoneExecutor,
    /// <summary>
    /// Success codes tell a removal apart from an addition.
    /// </summary>
    ErrorCode_Remove_Success,
    ErrorCode_MissonMaxExecutor,
    ErrorCode_Add_Success,
}
