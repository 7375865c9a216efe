using System;
using System.Runtime.CompilerServices;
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
        // Whether an action queued since the last Run failed or was cancelled
        private StrongBox<bool> _failed = new StrongBox<bool>();

        /// <summary>Queues an action to run after those already queued.</summary>
        public void RunNext(Action action, Action onCancel = null, Action<Exception> onException = null)
        {
            lock (_lock)
            {
                CancellationToken token = _cancellation.Token;
                StrongBox<bool> failed = _failed;
                _last = _last.ContinueWith(_ =>
                {
                    if (token.IsCancellationRequested)
                    {
                        failed.Value = true;
                        onCancel?.Invoke();
                        return;
                    }
                    try
                    {
                        action();
                    }
                    catch (OperationCanceledException)
                    {
                        failed.Value = true;
                        onCancel?.Invoke();
                    }
                    catch (Exception ex)
                    {
                        failed.Value = true;
                        onException?.Invoke(ex);
                    }
                }, TaskScheduler.Default);
            }
        }

        /// <summary>Calls onCompleted once the actions queued since the last Run have run, unless one of them failed or was cancelled.</summary>
        public void Run(Action onCompleted)
        {
            lock (_lock)
            {
                StrongBox<bool> failed = _failed;
                // Queued before the next batch's flag is made, so a cancelled completion marks its own batch failed
                RunNext(() =>
                {
                    if (!failed.Value)
                        onCompleted?.Invoke();
                });
                _failed = new StrongBox<bool>();
            }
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
