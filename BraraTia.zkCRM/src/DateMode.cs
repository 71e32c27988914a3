/*
 * Lists the named date ranges: single days, weeks, months, a quarter and years.
 */
namespace BraraTia.zkCRM
{
    /// <summary>
    /// 日期范围
    /// </summary>
    public enum DateMode
    {
        Today,
        Yesterday,
        ThisWeek,
        PrevWeek,
        NextWeek,
        ThisMonth,
        PrevMonth,
        NextMonth,
        ThisQuarter,
        ThisYear,
        NextYear,
        PrevYear,
        PrevYearX   //前年
    }
}
