namespace BraraTia.zkCRM.OfficeOneService
{
    /// <summary>
    /// 办公家园 Web 服务代理：程序只创建该对象，不调用其任何方法
    /// </summary>
    public class OfficeOneService
    {
        public OfficeOneService()
        {
        }
    }
}
