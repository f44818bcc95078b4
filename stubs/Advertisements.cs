// Stand-in for the Unity ad service, which is not on this machine: it prints what it would show,
// and a shown ad reports `result` (Finished unless a test sets another) to the caller.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static ShowResult result = ShowResult.Finished;
        public static void Initialize(string gameId) => Console.WriteLine("ads initialized: " + gameId);
        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            Console.WriteLine("ad shown: " + placementId);
            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
