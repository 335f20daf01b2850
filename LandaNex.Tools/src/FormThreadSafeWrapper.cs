/*
 * Runs a form's message loop on its own background thread and lets other threads call into it
 * synchronously. The constructor blocks until the form has been shown, so the captured
 * synchronization context is ready before any Send. Every public call then marshals its work
 * through Send onto that thread. Dispose closes the form, which ends ShowDialog and lets the
 * thread finish.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public class FormThreadSafeWrapper : IDisposable
    {
        protected FormThreadSafeWrapper([NotNull] Func<Form> formCreator)
        {
            var initializedAutoResetEvent = new AutoResetEvent(false);
            // A background thread does not keep the process alive once the foreground threads end.
            new Thread(
                () =>
                    {
                        Form = formCreator();
                        // Read after the form is created, since creating a Windows Forms control
                        // installs the Windows Forms context on this thread.
                        synchronizationContext = new SynchronizationContextWrapper(SynchronizationContext.Current);
                        Form.Shown += (sender, args) => initializedAutoResetEvent.Set();
                        Form.ShowDialog();
                    }) { IsBackground = true }.Start();
            // Released by the Shown handler, which runs after the context field has been assigned.
            initializedAutoResetEvent.WaitOne();
        }

        public void Dispose()
        {
            if(!disposed)
            {
                disposed = true;
                Send(() => Form.Close());
                GC.SuppressFinalize(this);
            }
        }

        public void ShowDialog([NotNull] Action<Form> showDialog)
        {
            Send(() => showDialog(Form));
        }

        public DialogResult ShowDialog([NotNull] ThreadSafeShowDialogParams threadSafeShowDialogParams)
        {
            var result = DialogResult.None;
            Send(
                delegate
                    {
                        var form = threadSafeShowDialogParams.CreateForm();
                        // Runs on the form's thread with Form as owner. Send returns only after
                        // this delegate completes, so result is set by the time it is read.
                        result = form.ShowDialog(Form);
                        threadSafeShowDialogParams.ProcessAfterShow();
                    });
            return result;
        }

        public DialogResult ShowMessageBox(string text, string title, MessageBoxButtons messageBoxButtons, MessageBoxIcon messageBoxIcon)
        {
            var result = DialogResult.None;
            Send(() => result = MessageBox.Show(Form, text, title, messageBoxButtons, messageBoxIcon));
            return result;
        }

        protected void Send([NotNull] MethodInvoker methodInvoker)
        {
            synchronizationContext.Send(methodInvoker);
        }

        // Этот деструктор должен быть — иначе после завершения работы главного потока процеесы не закроются.
        ~FormThreadSafeWrapper()
            {
                Dispose();
            }

        [NotNull]
        protected Form Form { get; private set; }

        [NotNull] 
        private ISynchronizationContext synchronizationContext;
        private bool disposed;
    }
}
