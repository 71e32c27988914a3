/*
 * Three states, one pending and two final, for a loading outcome.
 */
namespace BraraTia.zkCRM
{
    /// <summary>
    /// 主窗体加载状态
    /// </summary>
    public enum FormStatus
    {
        Waiting,
        Succeed,
        Failed
    }
}
