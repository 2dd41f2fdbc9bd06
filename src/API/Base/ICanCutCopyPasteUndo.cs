/*
 * Exposes selection length, text length and undo availability for edit commands.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface ICanCutCopyPasteUndo
    {
        int SelectionLength { get; set; }
        bool CanUndo { get; }
        int TextLength { get; }
    }
}
