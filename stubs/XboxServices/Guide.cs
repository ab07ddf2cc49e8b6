/*
 * Stand-in for the Xbox 360 guide (sign-in, marketplace, message boxes and the storage device
 * selector), which only the console has. It answers at once: the game stays in trial mode (not
 * purchased), a message box is answered with its default button, sign-in signs in a local profile
 * for player one, and the storage selector hands back the local storage device.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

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
        // Never changed by the program: the stand-in marketplace always answers "not purchased".
        static bool isTrialMode = true;

        public static bool IsTrialMode
        {
            get { return isTrialMode; }
        }

        /// <summary>
        /// The stand-in guide is never on screen: each call below is answered before it returns.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// The marketplace sells nothing here, so the game stays in trial mode.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Gamer.SignedInGamers.SignIn(PlayerIndex.One);
        }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            return Answer((int?)focusButton, callback, state);
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((GuideResult)result).Answer;
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return Answer(new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)((GuideResult)result).Answer;
        }

        static IAsyncResult Answer(object answer, AsyncCallback callback, object state)
        {
            GuideResult result = new GuideResult(answer, state);
            if (callback != null)
                callback(result);
            return result;
        }

        class GuideResult : IAsyncResult
        {
            public readonly object Answer;
            readonly object state;

            public GuideResult(object answer, object state)
            {
                Answer = answer;
                this.state = state;
            }

            public object AsyncState { get { return state; } }
            public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }
}
