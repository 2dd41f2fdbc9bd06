/*
 * Exposes QA tag settings, a blinky indicator's visibility, type and message, and a read-only
 * QAControlName type.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IQAControl
    {

        string QAControlTag { get; set; }
        bool QAUseNameAsTag { get; set; }
        bool IsBlinkyVisible { get; set; }
        int BlinkyType { get; set; }
        string BlinkyMessage { get; set; }
        QAControlName QAControlType { get; }
    }
}
