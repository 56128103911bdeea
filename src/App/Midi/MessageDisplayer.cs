using System.Windows;

namespace App.Midi
{
    /// <summary>
    /// Message boxes of the program, owned by the window that shows them and captioned with the
    /// product name. Questions are asked with Yes and No; AskQuestion asks for a confirmation
    /// with OK and Cancel.
    /// </summary>
    internal static class MessageDisplayer
    {
        internal static string Title
        {
            get { return AppRuntime.Settings.DisplayName; }
        }

        internal static MessageBoxResult ShowMessage(Window owner, string message)
        {
            return MessageBox.Show(owner, message, Title, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        internal static void Show(Window owner, string message)
        {
            ShowMessage(owner, message);
        }

        internal static void ShowWarning(Window owner, string message)
        {
            MessageBox.Show(owner, message, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        internal static void ShowError(Window owner, string message)
        {
            MessageBox.Show(owner, message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        internal static MessageBoxResult ShowQuestion(Window owner, string question)
        {
            return MessageBox.Show(owner, question, Title, MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        internal static MessageBoxResult Ask(Window owner, string question)
        {
            return ShowQuestion(owner, question);
        }

        internal static MessageBoxResult AskQuestion(Window owner, string question)
        {
            return MessageBox.Show(owner, question, Title, MessageBoxButton.OKCancel, MessageBoxImage.Question);
        }

        internal static MessageBoxResult ShowQuestionWithCancel(Window owner, string question)
        {
            return MessageBox.Show(owner, question, Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
        }
    }
}
