/*
 * Plain data holders for sending mail: Mail carries sender, recipients, content and options, and
 * MailResult pairs a success flag with a message.
 */
namespace BraraTia.zkCRM
{
    /// <summary>
    /// 邮件对象
    /// </summary>
    public class Mail
    {
        /// <summary>
        /// Every string field starts empty rather than null, so callers can concatenate or check
        /// its length without null tests; Notification starts true and Charset starts as GB2312.
        /// </summary>
        public string Id = "";
        /// <summary>
        /// 发件人邮箱地址
        /// </summary>
        public string From = "";
        /// <summary>
        /// 发件人名称
        /// </summary>
        public string FromName = "";
        /// <summary>
        /// 收件人
        /// </summary>
        public string To = "";
        /// <summary>
        /// 邮件主题
        /// </summary>
        public string Subject = "";
        /// <summary>
        /// 邮件正文
        /// </summary>
        public string Body = "";
        /// <summary>
        /// 邮件编码
        /// </summary>
        public string Charset = "GB2312";
        /// <summary>
        /// 邮件优先级
        /// </summary>
        public MailPriority Priority = MailPriority.Normal;
        /// <summary>
        /// 附件目录
        /// </summary>
        public string AttachmentFile = "";
        /// <summary>
        /// 已读回执
        /// </summary>
        public bool Notification = true;
        /// <summary>
        /// 邮件抄送列表
        /// </summary>
        public string CC = "";
    }

    /// <summary>
    /// Neither field has an initializer, so a new MailResult reports false with a null Message
    /// until it is set.
    /// </summary>
    public class MailResult
    {
        /// <summary>
        /// 发送结果
        /// </summary>
        public bool Result;
        /// <summary>
        /// 结果消息
        /// </summary>
        public string Message;
    }
}
