/*
 * Document delivery state numbered zero to three, from to be printed through to already printed or
 * emailed.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum UIDocumentAction
    {
        ToBePrinted = 0,
        ToBeEmailed = 1,
        ToBePrintedAndEmailed = 2,
        AlreadyPrintedOrEmailed = 3
    }
}
