/*
 * Shows a modal progress dialog while an IProgressBarController's StartProcess runs on a
 * background task. Show builds and configures the form and blocks in ShowDialog. OnLoad subscribes
 * to the controller's progress, starts an optional pacing timer and launches the task, and every
 * progress value passes through HandlePercentCompleteChanged onto the UI thread. A value of 100
 * closes the dialog with OK and the cancel button closes it with Cancel; afterwards Show
 * unsubscribes, rethrows any exception the task captured and maps the result.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Framework.Utilities;

namespace VALNEVIK.Huxley.UI.Utilities
{
    public class PopoutProgressBar : Form
    {
        private Task _task;
        /// <summary>
        /// Written on the worker thread and read by Show only after the dialog has closed.
        /// </summary>
        private  Exception _taskException;
        /// <summary>
        /// Null means no timer, so the bar moves only when the controller reports progress.
        /// </summary>
        private  TimeSpan? _presumedDuration;
        private  Timer _timer;

        private System.ComponentModel.IContainer components;
        private Label lblTitleCaption;
        private Panel panel1;
        private Button btnCentre;
        private Label lblMessage;
        private PictureBox pictureBox1;
        private Panel panel2;
        private Panel panel3;
        private ProgressBar progressBar1;

        /// <summary>
        /// Private, so Show is the only way to create and display the dialog.
        /// </summary>
        private PopoutProgressBar()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                if (_task != null)
                {
                    _task.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private IProgressBarController Controller { get; set; }
    

        public static PopoutProgressBarResult Show(IProgressBarController controller, string titleCaption, Form parentForm, TimeSpan? presumedDuration = null)
        {
            using (var popOut = new PopoutProgressBar())
            {
                if (controller.IsCancelSupported)
                {
                    // As the CancelButton, the button also fires on Esc.
                    popOut.CancelButton = popOut.btnCentre;
                }
                else
                {
                    popOut.btnCentre.Visible = false;
                }

                popOut._presumedDuration = presumedDuration;
                popOut.lblTitleCaption.Text = titleCaption;
                popOut.Controller = controller;
                popOut.StartPosition = (parentForm != null) ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                
                var response = (parentForm != null) ? popOut.ShowDialog(parentForm) : popOut.ShowDialog();
                // Detaches the handler before the form is disposed at the end of the using block.
                controller.PercentComplete -= popOut.HandlePercentCompleteChanged;

                if (popOut._taskException != null)
                {
                    throw popOut._taskException;
                }

                // Any result other than OK, including closing by cancel, counts as Cancelled.
                return response == DialogResult.OK ? PopoutProgressBarResult.Completed : PopoutProgressBarResult.Cancelled;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Subscribed in OnLoad, once the handle exists, so Invoke from the worker thread has a
            // window to marshal to.
            Controller.PercentComplete += HandlePercentCompleteChanged;
            StartTimer();
            // StartProcess catches its own exceptions, so the continuation below always runs and
            // pushes progress to 100. That closes the dialog with OK even after a failure, and
            // Show then rethrows the exception. After a cancel the dialog is already closed.
            _task = Task.Factory.StartNew(StartProcess);
            _task.ContinueWith(x => { if (DialogResult == DialogResult.None) InvokePercentComplete("Finished", 100); });
        }

        private void StartProcess()
        {
             try
             {
                 Controller.StartProcess();
             }
             catch (Exception ex)
             {
                 _taskException = ex;
             }
        }

        private void StartTimer()
        {
            if (_presumedDuration.HasValue)
            {
                // Shows 1% at once, so the bar moves before the first tick.
                InvokePercentComplete("Processing...", 1);
                if (_timer == null)
                {
                    // One hundredth of the presumed duration per step, so 99 ticks roughly cover
                    // it. For example, 30 seconds gives 300 ms per tick. The rounded interval is
                    // kept at least 1, because Timer rejects 0.
                    _timer = new Timer() { Interval = Math.Max(1, Convert.ToInt32(_presumedDuration.Value.TotalMilliseconds/100.0))};
                    _timer.Tick += timer_Tick;
                }
                _timer.Start();
            }
        }

        private void StopTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Tick -= timer_Tick;
                _timer = null;
            }
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // Each tick adds one point, capped at 99, so the timer alone never closes the dialog;
            // only a reported 100 does.
            UpdatePercentComplete(new PercentCompletedEventHandlerArgs { Completed = Math.Min(99, progressBar1.Value + 1) });
        }

        private void InvokePercentComplete(string text, decimal progress)
        {
            HandlePercentCompleteChanged(this, new PercentCompletedEventHandlerArgs {Completed = progress, TaskName = text});
        }
        
        private void HandlePercentCompleteChanged(Object sender, PercentCompletedEventHandlerArgs args)
        {
            if (InvokeRequired)
            {
                // Invoke blocks the worker until the UI thread has applied the update.
                Invoke(new Action<PercentCompletedEventHandlerArgs>(UpdatePercentComplete), args);
            }
            else
            {
                UpdatePercentComplete(args);
            }
        }

        private void UpdatePercentComplete(PercentCompletedEventHandlerArgs args)
        {
            // Updates with no TaskName, such as timer ticks, keep the current message.
            if (args.TaskName != null)
            {
                lblMessage.Text = args.TaskName;
            }

            if (args.Completed >= 100)
            {
                progressBar1.Value = 100;

                Application.DoEvents();

                DialogResult = DialogResult.OK;
                StopTimer();
                Close();
            }           
            else
            {
                // The bar only moves forward: a report at or below the current value, or at zero
                // or below, is ignored, so 40 then 35 stays at 40. Convert.ToInt32 rounds to
                // nearest with ties to even, so 40.5 shows 40.
                if (args.Completed > 0 && args.Completed > progressBar1.Value)
                {
                    progressBar1.Value = Convert.ToInt32(args.Completed);
                }

                //DoEvents so user doesn't think task has frozen up.
                Application.DoEvents();
            }
        }
        
        //used by designer - don't rename
        public void btnCentre_Click(object sender, EventArgs e)
        {
            // After this the task's continuation finds DialogResult already set and sends no final
            // 100.
            Controller.CancelProcess();
            DialogResult = DialogResult.Cancel;

            StopTimer();
            Close();
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof (PopoutProgressBar));
            lblTitleCaption = new Label();
            panel1 = new Panel();
            pictureBox1 = new PictureBox();
            btnCentre = new Button();
            lblMessage = new Label();
            panel2 = new Panel();
            progressBar1 = new ProgressBar();
            panel3 = new Panel();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (pictureBox1)).BeginInit();
            panel2.SuspendLayout();
            panel3.SuspendLayout();
            SuspendLayout();
            // 
            // lblTitleCaption
            // 
            resources.ApplyResources(lblTitleCaption, "lblTitleCaption");
            lblTitleCaption.BackColor = Color.Transparent;
            lblTitleCaption.Name = "lblTitleCaption";
            // 
            // panel1
            // 
            panel1.BackColor = Color.White;
            panel1.Controls.Add(pictureBox1);
            panel1.Controls.Add(lblTitleCaption);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Image = VALNEVIK.Huxley.UI.Framework.Properties.Resources.VALNEVIK_logo_small_jpeg;
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // btnCentre
            // 
            resources.ApplyResources(btnCentre, "btnCentre");
            btnCentre.Name = "btnCentre";
            btnCentre.UseVisualStyleBackColor = true;
            btnCentre.Click += btnCentre_Click;
            // 
            // lblMessage
            // 
            lblMessage.AutoEllipsis = true;
            resources.ApplyResources(lblMessage, "lblMessage");
            lblMessage.Name = "lblMessage";
            // 
            // panel2
            // 
            resources.ApplyResources(panel2, "panel2");
            panel2.Controls.Add(progressBar1);
            panel2.Controls.Add(lblMessage);
            panel2.Name = "panel2";
            // 
            // progressBar1
            // 
            resources.ApplyResources(progressBar1, "progressBar1");
            progressBar1.Name = "progressBar1";
            // 
            // panel3
            // 
            panel3.Controls.Add(btnCentre);
            resources.ApplyResources(panel3, "panel3");
            panel3.Name = "panel3";
            // 
            // PopoutProgressBar
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            ControlBox = false;
            Controls.Add(panel2);
            Controls.Add(panel3);
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PopoutProgressBar";
            Opacity = 0.90;
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (pictureBox1)).EndInit();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel3.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
