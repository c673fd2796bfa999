/*
 * Abstracts copying text to, and reading text from, a clipboard.
 */
namespace WorkoutTracker
{
    public interface IClipboardService
    {
        void CopyToClipboard(string text);
        string PasteFromClipboard();
    }
}
