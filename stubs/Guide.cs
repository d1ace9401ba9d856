// Stand-in for the Guide of Microsoft.Xna.Framework.GamerServices, the console's marketplace,
// sign-in and on-screen keyboard service, which can't be had here. It answers trial, buys nothing
// and signs nobody in: each screen writes one line to standard output saying what it would show.
// The keyboard reads one line from standard input in the background.

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert
    }

    public static class Guide
    {
        private static Task<string> keyboardInput = null;

        /// <summary>
        /// Unpaid; only a test's own call sets it.
        /// </summary>
        public static bool IsTrialMode { get; set; } = true;

        /// <summary>
        /// True while the keyboard waits for its line.
        /// </summary>
        public static bool IsVisible
        {
            get { return keyboardInput != null && !keyboardInput.IsCompleted; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Guide: marketplace for " + player);
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Console.WriteLine("Guide: sign-in, " + paneCount + " pane(s)" + (onlineOnly ? ", online accounts only" : ""));
        }

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine("Guide: message box \"" + title + "\": " + text);
            return Task.CompletedTask;
        }

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            keyboardInput = Task.Run(() => Console.In.ReadLine());
            return keyboardInput;
        }

        /// <summary>
        /// The line that was typed, or null at the end of input.
        /// </summary>
        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return ((Task<string>)result).Result;
        }
    }
}
