/*
 * Payroll report periods. DateRange is minus one, so July is zero, June is eleven, the quarters
 * are twelve to fifteen, and YearToDate is sixteen.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum PayrollReportPeriod
    {
        DateRange = -1,
        July,
        August,
        September,
        October,
        November,
        December,
        January,
        February,
        March,
        April,
        May,
        June,
        FirstQuarter,
        SecondQuarter,
        ThirdQuarter,
        FourthQuarter,
        YearToDate
    }
}
