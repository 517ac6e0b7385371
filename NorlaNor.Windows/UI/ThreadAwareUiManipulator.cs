/*
 * Moves UI updates from worker threads onto the thread that owns SyncForm. Each method checks
 * InvokeRequired on SyncForm, except CloseForm, which checks the form it closes. When the call
 * comes from another thread, the method passes the same work to SyncForm.Invoke; otherwise it
 * applies the change directly. Invoke is synchronous, so the calling thread waits until the UI
 * thread has run the update, and return values and exceptions come back through it. SyncForm must
 * be assigned before the first call.
 */
namespace NorlaNor.Windows.UI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public static class ThreadAwareUiManipulator
    {
        /// <summary>
        /// Shared by every method here; if it is still null, the first InvokeRequired check throws
        /// NullReferenceException.
        /// </summary>
        public static Form SyncForm { get; set; }

        public static void SetText(TextBox component, string textToSet)
        {
            if (SyncForm.InvokeRequired)
            {
                // It's on a different thread, so use Invoke.
                var d = new SetTextBoxTextCallback(SetText);
                // The delegate points back at this same method; on the UI thread InvokeRequired is
                // false, so the re-entered call takes the else branch.
                SyncForm.Invoke(d, new object[] { component, textToSet });
            }
            else
            {
                // It's on the same thread, no need for Invoke
                component.Text = textToSet;
            }
        }

        public static void UpdateFormTitle(Form form, string newTitle)
        {
            if (SyncForm.InvokeRequired)
            {
                // It's on a different thread, so use Invoke.
                var d = new SetFormTitleCallback(UpdateFormTitle);
                SyncForm.Invoke(d, new object[] { form, newTitle });
            }
            else
            {
                // It's on the same thread, no need for Invoke
                form.Text = newTitle;
                // Refresh forces an immediate repaint of the form, so the new title shows without
                // waiting for a later paint cycle.
                form.Refresh();
            }
        }

        public static void ThrowException(Form form, ApplicationException exception)
        {
            if (SyncForm.InvokeRequired)
            {
                // It's on a different thread, so use Invoke.
                var d = new ThrowExceptionCallback(ThrowException);
                // The throw runs on the UI thread inside Invoke, and Invoke then rethrows it on
                // the calling thread as well.
                SyncForm.Invoke(d, new object[] { form, exception });
            }
            else
            {
                // It's on the same thread, no need for Invoke
                throw exception;
            }
        }

        public static object GetValueFromComboBox(ComboBox comboBox)
        {
            if (SyncForm.InvokeRequired)
            {
                // It's on a different thread, so use Invoke.
                var d = new GetValueFromComboboxCallback(GetValueFromComboBox);
                // Invoke returns whatever the delegate returned, which here is the SelectedItem
                // read on the UI thread (null if nothing is selected).
                var selectedItem = SyncForm.Invoke(d, new object[] { comboBox });
                return selectedItem;
            }

            return comboBox.SelectedItem;
        }

        public static void SetText(Label label, string text)
        {
            if (SyncForm.InvokeRequired)
            {
                // The remaining methods use a lambda wrapped in MethodInvoker instead of a named
                // delegate; the blocking behaviour is the same.
                SyncForm.Invoke(new MethodInvoker(() => label.Text = text));
            }
            else
            {
                label.Text = text;
            }
        }

        public static void SetText(RichTextBox textBox, string textToSet)
        {
            if (SyncForm.InvokeRequired)
            {
                SyncForm.Invoke(new MethodInvoker(() => textBox.Text = textToSet));
            }
            else
            {
                textBox.Text = textToSet;
            }
        }

        public static void SetFormPosition(Form form, Point point)
        {
            if (SyncForm.InvokeRequired)
            {
                SyncForm.Invoke(new MethodInvoker(() => form.Location = point));
            }
            else
            {
                form.Location = point;
            }
        }

        public static void UpdateVisibility(Control control, bool isVisible)
        {
            if (SyncForm.InvokeRequired)
            {
                SyncForm.Invoke(new MethodInvoker(() => control.Visible = isVisible));
            }
            else
            {
                control.Visible = isVisible;
            }
        }

        public static void SetEnabledState(Control control, bool state)
        {
            if (SyncForm.InvokeRequired)
            {
                SyncForm.Invoke(new MethodInvoker(() => control.Enabled = state));
            }
            else
            {
                control.Enabled = state;
            }
        }

        public static void SetEnabledStateForTimer(Timer timer, bool state)
        {
            if (SyncForm.InvokeRequired)
            {
                // Timer here is the Windows Forms timer, whose ticks run on the UI thread, so
                // changing its state is marshalled there too.
                SyncForm.Invoke(new MethodInvoker(() => timer.Enabled = state));
            }
            else
            {
                timer.Enabled = state;
            }
        }

        public static void StartStopTimer(Timer timer, bool state)
        {
            if (SyncForm.InvokeRequired)
            {
                // True starts the timer and false stops it; both branches do the same work, one
                // through Invoke.
                SyncForm.Invoke(new MethodInvoker(() => { if (state) { timer.Start(); } else { timer.Stop(); }}));
            }
            else
            {
                if (state)
                {
                    timer.Start();
                }
                else
                {
                    timer.Stop();
                }
            }
        }

        public static void SetDataSource(DataGridView grid, object ds)
        {
            if (SyncForm.InvokeRequired)
            {
                // Assigning DataSource makes the grid rebind its rows and columns, which has to
                // happen on the UI thread.
                SyncForm.Invoke(new MethodInvoker(() => { grid.DataSource = ds; }));
            }
            else
            {
                grid.DataSource = ds;
            }
        }

        public static void CloseForm(Form form)
        {
            // The check uses the form's own InvokeRequired, but the close is still marshalled
            // through SyncForm, so it runs on SyncForm's thread.
            if (form.InvokeRequired)
            {
                var closeForm = new MethodInvoker(form.Close);
                SyncForm.Invoke(closeForm);
            }
            else
            {
                form.Close();
            }
        }

        /// <summary>
        /// These typed delegates give Invoke a matching signature for the methods that call
        /// themselves back.
        /// </summary>
        private delegate void SetTextBoxTextCallback(TextBox component, string text);

        private delegate void SetToolStripLabelTextCallback(ToolStripLabel component, string text);

        private delegate void SetFormTitleCallback(Form form, string newTitle);

        private delegate void ThrowExceptionCallback(Form form, ApplicationException exception);

        private delegate object GetValueFromComboboxCallback(ComboBox comboBox);
    }
}
