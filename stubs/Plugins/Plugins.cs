// Stand-ins for the small plug-ins: the native review request (NativeReviewRequest), native popups
// (TheNextFlow.UnityPlugins.MobileNativePopups) and the Reorderable inspector attribute
// (SubjectNerd.Utilities). The dialogs print what they would show.
using System;

public static class NativeReviewRequest
{
    public static int Requests;

    public static void RequestReview()
    {
        Requests++;
        Console.WriteLine("[review] the store's rating dialog opens");
    }
}

namespace TheNextFlow.UnityPlugins
{
    public static class MobileNativePopups
    {
        public static string LastAlert;

        /// <summary>Prints the alert, then its only button is pressed.</summary>
        public static void OpenAlertDialog(string title, string message, string cancel, Action onCancel)
        {
            LastAlert = title + ": " + message;
            Console.WriteLine("[alert] " + LastAlert + " [" + cancel + "]");
            onCancel();
        }
    }
}

namespace SubjectNerd.Utilities
{
    public class ReorderableAttribute : UnityEngine.PropertyAttribute
    {
    }
}
