/*
 * Carries a form factory and an optional action for FormThreadSafeWrapper.ShowDialog, which calls
 * CreateForm, shows the form, then calls ProcessAfterShow. CreateForm stores the form it makes so
 * the action receives that same form. Each call replaces the stored form, and without a prior call
 * the action gets null.
 */
using System;
using System.Windows.Forms;
using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public class ThreadSafeShowDialogParams
    {
        public ThreadSafeShowDialogParams([NotNull] System.Func<Form> createFormDelegate, [CanBeNull] TelnoVik.GARLENOR.Core.Action<Form> afterShowAction = null)
        {
            if(createFormDelegate == null)
                throw new ArgumentNullException("createFormDelegate");
            this.createFormDelegate = createFormDelegate;
            this.afterShowAction = afterShowAction;
        }

        public Form CreateForm()
        {
            form = createFormDelegate();
            return form;
        }

        public void ProcessAfterShow()
        {
            if (afterShowAction != null) 
                afterShowAction(form);
        }

        [NotNull]
        private readonly System.Func<Form> createFormDelegate;
        [CanBeNull]
        private readonly TelnoVik.GARLENOR.Core.Action<Form> afterShowAction;
        private Form form;
    }
}
