// Stand-in for the host program's automation helper STAInvoker: runs a call from another thread
// on the thread that created the invoker, through that thread's WinForms message loop.
using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace torneTec.Common.Automation
{
    /// <summary>
    /// Re-dispatches calls to the creating thread. Without a WinForms message loop on the creating
    /// thread calls run directly on the caller's thread.
    /// </summary>
    public class STAInvoker
    {
        public delegate TResult STACallWrapper<TResult>();

        public delegate TResult STACallWrapper<TResult, TArg>(TArg arg);

        public delegate void STACallWrapperVoid();

        public delegate void STACallWrapperVoid<TArg>(TArg arg);

        private readonly Thread creatingThread;

        /// <summary>
        /// The message loop of the creating thread, or null if it has none.
        /// </summary>
        private readonly WindowsFormsSynchronizationContext context;

        public STAInvoker()
        {
            this.creatingThread = Thread.CurrentThread;
            this.context = SynchronizationContext.Current as WindowsFormsSynchronizationContext;
        }

        /// <summary>
        /// Gets whether the caller is on another thread than the creating thread's message loop.
        /// </summary>
        public bool InvokeRequired
        {
            get
            {
                return this.context != null && Thread.CurrentThread != this.creatingThread;
            }
        }

        public TResult Call<TResult>(STACallWrapper<TResult> method)
        {
            TResult result = default(TResult);
            this.Run(() => { result = method(); });
            return result;
        }

        public TResult Call<TResult, TArg>(STACallWrapper<TResult, TArg> method, TArg arg)
        {
            TResult result = default(TResult);
            this.Run(() => { result = method(arg); });
            return result;
        }

        public void Call(STACallWrapperVoid method)
        {
            this.Run(() => method());
        }

        public void Call<TArg>(STACallWrapperVoid<TArg> method, TArg arg)
        {
            this.Run(() => method(arg));
        }

        /// <summary>
        /// Runs the action on the creating thread and rethrows its exception on the caller's thread.
        /// </summary>
        private void Run(Action action)
        {
            if (!this.InvokeRequired)
            {
                action();
                return;
            }

            ExceptionDispatchInfo error = null;
            this.context.Send(
                state =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                },
                null);
            if (error != null)
            {
                error.Throw();
            }
        }
    }
}
