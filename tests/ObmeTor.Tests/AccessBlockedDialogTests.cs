/*
 * Runs frmAccessBlocked inside a real Windows Forms message loop and answers its question with a
 * timer. The checks are that No ends the loop, and that Yes ends it only when no second form is
 * open.
 */
using System.Windows.Forms;
using ObmeTor;

namespace ObmeTor.Tests
{
    public class AccessBlockedDialogTests
    {
        /// <summary>
        /// Runs a host form's message loop on an STA thread; its Shown handler opens a second form
        /// when asked and constructs frmAccessBlocked, whose question a timer answers. Tells
        /// whether the question was answered and whether the loop still ran a second later.
        /// </summary>
        private static (bool Answered, bool RunningAfterAnswer) Ask(DialogResult answer, bool otherFormOpen)
        {
            // Both flags are written on the STA thread and read after Join, which makes those
            // writes visible to the test thread.
            bool answered = false, runningAfterAnswer = false;
            var thread = new Thread(() =>
            {
                var host = new Form();
                Form other = otherFormOpen ? new Form() : null;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                DateTime started = DateTime.UtcNow, answeredAt = DateTime.MaxValue;
                timer.Tick += (sender, e) =>
                {
                    // The question is whichever open form is neither the host nor the optional
                    // second form.
                    Form question = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form != host && form != other);
                    if (question != null && !answered)
                    {
                        answered = true;
                        answeredAt = DateTime.UtcNow;
                        // Setting DialogResult hands the chosen answer to the question form.
                        question.DialogResult = answer;
                    }
                    else if (DateTime.UtcNow - answeredAt > TimeSpan.FromSeconds(1) || DateTime.UtcNow - started > TimeSpan.FromSeconds(20))
                    {
                        // The timer only reaches this branch if the loop outlived the answer by a
                        // second, or if 20 seconds passed with no question. If answering ended the
                        // loop, this line never runs and the flag stays false.
                        runningAfterAnswer = answered;
                        timer.Stop();
                        Application.ExitThread();
                    }
                };
                host.Shown += (sender, e) =>
                {
                    other?.Show();
                    timer.Start();
                    new frmAccessBlocked("HASH", "KEY");
                };
                Application.Run(host);
            });
            // A background thread cannot keep the test process alive if its loop hangs.
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Forty seconds leaves room beyond the 20-second cap in the tick handler.
            Assert.True(thread.Join(TimeSpan.FromSeconds(40)), "the message loop did not end");
            return (answered, runningAfterAnswer);
        }

        [Fact]
        public void AnsweringNoEndsTheApplication()
        {
            Assert.Equal((true, false), Ask(DialogResult.No, otherFormOpen: false));
        }

        [Fact]
        public void AnsweringYesEndsTheApplicationOnlyWhenOneFormIsLeft()
        {
            // With a second form open, Yes leaves the loop running; with the host alone, Yes ends
            // it just as No does.
            Assert.Equal((true, true), Ask(DialogResult.Yes, otherFormOpen: true));
            Assert.Equal((true, false), Ask(DialogResult.Yes, otherFormOpen: false));
        }
    }
}
