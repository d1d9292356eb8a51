/*
 * Declares a delegate type for callbacks taking a sender and string.
 */
namespace PELDEBEX.Client.Language
{
    /// <summary>
    /// Handlers receive the raising object and the language string.
    /// </summary>
    public delegate void LanguageChangedDlg(object sender, string newLanguage);
}
