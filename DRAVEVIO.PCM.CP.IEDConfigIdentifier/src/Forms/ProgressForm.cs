/*
 * Shows a progress bar while a BackgroundWorker reads the configuration identifier through
 * ProxyDispatcher, then opens TemplateIdentifierForm as a modal dialog with the result. The caller
 * constructs the form with a navigator object and then calls progressBarGrow to start the work.
 * The bar is driven by timed loops, not by the read itself: it climbs to 30 before the read and
 * from 31 to 100 after it. In DoWork, errors show a localized message box and are rethrown, so
 * RunWorkerCompleted sees them in e.Error and only closes the form.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.PCM.PCMInterfaces;
using System.ComponentModel;
using DRAVEVIO.PCM.CP.IEDConfigIdentifier.Classes;
using System.Threading;
using DRAVEVIO.PCM.CP.CommonResources;

namespace DRAVEVIO.PCM.CP.IEDConfigIdentifier.Forms
{
    public class ProgressForm : Form
    {
        /// <summary>
        /// Runs DoWork off the UI thread; progress reporting is enabled so the loops can move the
        /// bar.
        /// </summary>
        private BackgroundWorker _backGroundWorker;
        private IPCMNavigatorStructureObject _nso = null;
        private string _configIdentifier = string.Empty;
        /// <summary>
        /// Culture name taken from the navigator object and used for every localized text lookup in
        /// this form.
        /// </summary>
        private string _cultureName = string.Empty;
        private NativeLangSupport _langSupport = new NativeLangSupport();
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.ComponentModel.IContainer components = null;
        public ProgressForm(IPCMNavigatorStructureObject nso)
        {
            InitializeComponent();
            _backGroundWorker = new BackgroundWorker();
            _backGroundWorker.DoWork += backGroundWorker_DoWork;
            _backGroundWorker.RunWorkerCompleted += backGroundWorker_RunWorkerCompleted;
            _backGroundWorker.WorkerReportsProgress = true;
            _backGroundWorker.ProgressChanged += backGroundWorker_ProgressChanged;

            _nso = nso;
            _cultureName = _langSupport.GetCurrentCulture(nso);
        }

        /// <summary>
        /// Starts the worker; BackgroundWorker throws InvalidOperationException if this is called
        /// while it is still busy.
        /// </summary>
        public void progressBarGrow()
        {
            _backGroundWorker.RunWorkerAsync();
        }
        #region "Event Handlers"
        private void backGroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Shared by both loops: the first ends with value at 31, so the second reports 31
            // through 100.
            int value = 0;
            try
            {
                // 31 reports about 10 ms apart, roughly 0.3 s before the read begins.
                while (value <= 30)
                {
                    _backGroundWorker.ReportProgress(value);
                    Thread.Sleep(10);
                    value++;
                }
                ProxyDispatcher clsObject = new ProxyDispatcher();
                // Stored in a field because RunWorkerCompleted, which runs after DoWork returns,
                // passes it to the result dialog.
                _configIdentifier = clsObject.GetConfigIdentifierFromIED(_nso);
                while (value <= 100)
                {
                    _backGroundWorker.ReportProgress(value);
                    Thread.Sleep(10);
                    value++;
                }
            }
            catch (IndexOutOfRangeException ex)
            {
                MessageBox.Show(_langSupport.GetMessages("900716", _cultureName),
                                _langSupport.GetMessages("900703", _cultureName));
                throw ex;
            }
            catch (NullReferenceException ex)
            {
                MessageBox.Show(_langSupport.GetMessages("900716", _cultureName),
                                _langSupport.GetMessages("900703", _cultureName));
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other error shows the exception's own message.
                MessageBox.Show(ex.Message, _langSupport.GetMessages("900703", _cultureName),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw ex;
            }
        }

        private void backGroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Set to 100 first, on both the success path and the error path.
            progressBar1.Value = 100;
            try
            {
                if (e.Error == null)
                {
                    // After completion the worker is no longer busy, so the IsBusy check below
                    // passes.
                    _backGroundWorker.Dispose();
                    progressBar1.Value = 0;
                    progressBar1.Visible = false;
                    this.Visible = false;
                    this.Close();
                    if (_backGroundWorker.IsBusy == false)
                    {
                        // ShowDialog blocks until the user closes the dialog, and the using block
                        // then disposes it.
                        using (TemplateIdentifierForm newIdentifier = new TemplateIdentifierForm(_nso, _configIdentifier))
                        {
                            newIdentifier.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                            newIdentifier.StartPosition = FormStartPosition.CenterScreen;
                            newIdentifier.Text = _langSupport.GetMessages("900711", _cultureName);
                            newIdentifier.ShowDialog();
                        }
                    }
                }
                else
                {
                    // The error message was already shown in DoWork, so this path only closes the
                    // form.
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, _langSupport.GetMessages("900703", _cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void backGroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // Reported values stay within 0 to 100, which matches the bar's default Minimum
                // and Maximum.
                progressBar1.Value = e.ProgressPercentage;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, _langSupport.GetMessages("900703", _cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// One 366-pixel bar inside a 390 by 48 client area.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            this.progressBar1.Location = new System.Drawing.Point(12, 12);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(366, 23);
            this.progressBar1.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(390, 48);
            this.Controls.Add(this.progressBar1);
            this.Name = "ProgressForm";
            this.ResumeLayout(false);
        }
    }
}
