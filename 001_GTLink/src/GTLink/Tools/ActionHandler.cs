using System;
using System.Threading;
using System.Threading.Tasks;

namespace GTLink.Tools
{
    /// <summary>
    /// Runs actions on the Tekla model one after another, off the Grasshopper thread.
    /// Cancel drops the actions that haven't started yet.
    /// </summary>
    internal class ActionHandler
    {
        private readonly object _lock = new object();
        private Task _last = Task.FromResult(true);
        private CancellationTokenSource _cancellation = new CancellationTokenSource();
        private bool _failed;

        /// <summary>Queues an action to run after those already queued.</summary>
        public void RunNext(Action action, Action onCancel = null, Action<Exception> onException = null)
        {
            lock (_lock)
            {
                CancellationToken token = _cancellation.Token;
                _last = _last.ContinueWith(_ =>
                {
                    if (token.IsCancellationRequested)
                    {
                        _failed = true;
                        onCancel?.Invoke();
                        return;
                    }
                    try
                    {
                        action();
                    }
                    catch (OperationCanceledException)
                    {
                        _failed = true;
                        onCancel?.Invoke();
                    }
                    catch (Exception ex)
                    {
                        _failed = true;
                        onException?.Invoke(ex);
                    }
                }, TaskScheduler.Default);
            }
        }

        /// <summary>Calls onCompleted once the actions queued so far have run, unless one of them failed or was cancelled.</summary>
        public void Run(Action onCompleted)
        {
            RunNext(() =>
            {
                bool failed = _failed;
                _failed = false;
                if (!failed)
                    onCompleted?.Invoke();
            });
        }

        public void Cancel()
        {
            lock (_lock)
            {
                _cancellation.Cancel();
                _cancellation = new CancellationTokenSource();
            }
        }
    }
}
