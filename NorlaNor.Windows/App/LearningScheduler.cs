/*
 * Shows the learning form on a repeating timer and on demand. The interval comes from
 * ShowLearningFormIntervalMinutes, and application-wide events start, stop or re-time the timer
 * when learning settings change. Each tick, like ShowNow, runs TeachTranslations on a thread-pool
 * task. That task fetches a random batch from the learning manager and hands it to the forms
 * manager with RestartTimer as the callback.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using NorlaNor.Windows.Properties;
using NLog;

namespace NorlaNor.Windows.App
{
    public class LearningScheduler : ILearningScheduler
    {
        /// <summary>
        /// Windows Forms timer: Tick is raised through the message loop of the thread that created
        /// it.
        /// </summary>
        private readonly Timer timer = new Timer();
        private readonly IFormsManager formsManager;
        private readonly ILearningManager learningManager;
        private readonly NLog.Logger logger = LogManager.GetCurrentClassLogger();
        private readonly Settings appSettings = NorlaNor.Windows.Properties.Settings.Default;
        
        public LearningScheduler(IFormsManager formsManager, ILearningManager learningManager)
        {
            this.formsManager = formsManager;
            this.learningManager = learningManager;

            this.timer.Tick += TimerOnTick;
            
            // subscribe for the settings change
            ApplicationEvents.GetInstance().LearningSettingsChanged += delegate(bool isLearningEnabled)
            {
                if (isLearningEnabled)
                {
                    this.Start();
                }
                else
                {
                    this.Stop();
                }
            };

            ApplicationEvents.GetInstance().LearningIntervalChanged += delegate(ushort newLearningIntervalMin)
            {
                // Only the interval changes here; a stopped timer stays stopped, and Start rereads
                // the interval from settings anyway.
                this.timer.Interval = this.MinutesToMs(newLearningIntervalMin);
            };

            // Starts at once only if periodic learning is enabled in settings.
            if (appSettings.LearnWordsPeriodically)
            {
                this.Start();
            }
        }

        public void Start()
        {
            this.timer.Interval = this.MinutesToMs(appSettings.ShowLearningFormIntervalMinutes);
            this.timer.Start();
        }

        /// <summary>
        /// Timer intervals are in milliseconds: 5 minutes gives 5 * 60 * 1000 = 300000.
        /// </summary>
        private int MinutesToMs(ushort interval)
        {
            return interval * 60 * 1000;
        }

        private void TimerOnTick(object sender, EventArgs eventArgs)
        {
            logger.Debug("LearningScheduler.TimerTick");
            // Ticks pass true, so an empty list is skipped silently instead of showing a message
            // box every interval.
            this.TeachTranslationsRun(true);
        }

        private void TeachTranslationsRun(bool suppressErrorMessage)
        {
            // The task is not awaited, so the caller returns at once while the query runs on a
            // pool thread.
            Task.Run(() => this.TeachTranslations(suppressErrorMessage));
        }

        private void TeachTranslations(bool suppressErrorMessage)
        {
            logger.Debug("It is learning time!");

            var translationModels = this.learningManager.GetRandomTranslationsToLearn();
            if (translationModels.Count == 0)
            {
                if (suppressErrorMessage)
                    return;

                logger.Info("List to learn is empty, not showing learning form.");
                MessageBox.Show("You currently have no words to learn.\r\nPlease add some translations and try again.", "Learning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            this.formsManager.ShowLearningSimpleForm(translationModels, this.RestartTimer);
        }

        public void Stop()
        {
            this.timer.Stop();
        }

        public void ShowNow()
        {
            this.TeachTranslationsRun(false);
        }

        /// <summary>
        /// Stop followed by Start resets the countdown, so the next form comes a full interval
        /// after the callback. Nothing happens while the timer is stopped, so a disabled scheduler
        /// is not restarted.
        /// </summary>
        private void RestartTimer()
        {
            if (this.timer.Enabled)
            {
                this.timer.Stop();
                this.timer.Start();
            }
        }
    }
}
