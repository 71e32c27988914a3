namespace BraraTia.zkCRM
{
    /// <summary>
    /// 邮件优先级
    /// </summary>
    public enum MailPriority
    {
        Normal
    }
}
