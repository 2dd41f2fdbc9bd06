/*
 * Delegate that takes a question string and hands the answer back through an out bool.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public delegate void AskSimpleQuestionDelegate(string question, out bool result);
}
