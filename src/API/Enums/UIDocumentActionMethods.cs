/*
 * Extension methods that translate between the UI document action enum and the API document action
 * enum, one member to the same-named member of the other enum. The two methods are mirror images,
 * so a value round-trips unchanged for the four mapped members.
 */
using System;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.UI.API.Enums
{
  public static class UIDocumentActionMethods
    {
        public static DocumentAction ConvertUIDocumentActionToDocumentAction(this UIDocumentAction action)
        {
            switch (action)
            {
                case UIDocumentAction.ToBePrintedAndEmailed:
                    return DocumentAction.ToBePrintedAndEmailed;
                case UIDocumentAction.AlreadyPrintedOrEmailed:
                    return DocumentAction.AlreadyPrintedOrEmailed;
                case UIDocumentAction.ToBeEmailed:
                    return DocumentAction.ToBeEmailed;
                case UIDocumentAction.ToBePrinted:
                    return DocumentAction.ToBePrinted;
                default:
                    // Any value without a case throws, including an integer cast to the enum that
                    // names no member. A new member in either enum needs a case in both methods.
                    throw new Exception("Error casting UIDocumentAction");
            }
        }

        public static UIDocumentAction ConvertDocumentActionToUIDocumentAction(this DocumentAction action)
        {
            switch (action)
            {
                case DocumentAction.ToBePrintedAndEmailed:
                    return UIDocumentAction.ToBePrintedAndEmailed;
                case DocumentAction.AlreadyPrintedOrEmailed:
                    return UIDocumentAction.AlreadyPrintedOrEmailed;
                case DocumentAction.ToBeEmailed:
                    return UIDocumentAction.ToBeEmailed;
                case DocumentAction.ToBePrinted:
                    return UIDocumentAction.ToBePrinted;
                default:
                    // The message text names UIDocumentAction in this direction too, so it does
                    // not show which conversion failed.
                    throw new Exception("Error casting UIDocumentAction");
            }
        }
    }
}
