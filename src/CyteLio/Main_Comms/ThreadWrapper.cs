namespace CyteLio.Main_Comms {
    using System.Threading;

    /// <summary>
    /// A worker thread with the status and result of its job, so whoever holds it can Join the
    /// thread and then read both.
    /// </summary>
    public class ThreadWrapper {
        public enum Status {
            Running,
            Completed,
            Failed,
            Timeout,
        }

        public Thread thread;
        public Status currentStatus = Status.Running;
        public object result;
    }

    public static class ThreadTracker {
        public static void Start(Thread thread) {
            thread.Start();
        }
    }
}
