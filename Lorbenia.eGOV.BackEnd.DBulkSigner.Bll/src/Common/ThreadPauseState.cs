using System.Threading;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common
{
    /// <summary>
    /// Pauses workers by holding a monitor: the controlling thread owns the lock while paused and
    /// workers block in Wait.
    /// </summary>
    public class ThreadPauseState
    {
        private bool _Paused;
        private object _Lock = new object();

        public ThreadPauseState() { }

        public bool Paused
        {
            get
            {
                return _Paused;
            }
            set
            {
                // Entering and leaving the monitor are thread-affine, so setting Paused back to
                // false must happen on the same thread that set it true.
                if (_Paused != value)
                {
                    if (value)
                    {
                        // We are transition to a paused state, grab the lock
                        Monitor.Enter(_Lock);

                        _Paused = true;
                    }
                    else
                    {
                        // We are transitioning back to running, release the lock
                        _Paused = false;
                        // Exit from a thread that does not own the lock throws
                        // SynchronizationLockException.
                        Monitor.Exit(_Lock);
                    }
                }
            }
        }

        // This is the thead method
        public void Wait()
        {
            // We can enter this critical region only when ResetEvent
            // is not in the paused state, which effectively allows us
            // to hold for the lock indefinitely while the main thread
            // is in control

            lock (_Lock)
            {
            }
        }
    }
}
