/*
 * Modal progress window that performs the IED read on a BackgroundWorker while stepping the bar
 * from 0 to 100. The worker reports 0 to 30, calls ProxyDispatcher.GetConfigIdentifierFromIED,
 * then reports 31 to 100, sleeping 10 ms per step. After a run without error, the completion
 * handler closes this window and opens the TemplateIdentifier dialog with the identifier that was
 * read. Errors are shown in a message box inside the worker and rethrown, so the completion
 * handler sees them and only closes.
 */
using System;
using System.Windows.Forms;

using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.IEDConfigurationIdentifier.Classes;
using PCMI = DRAVEVIO.PCM.PCMInterfaces;
using System.ComponentModel;

namespace DRAVEVIO.PCM.CP.IEDConfigurationIdentifier.Forms
{
    /// <summary>
    /// This class used to create progress window
    /// </summary>
    public class ProgressBar : Form
    {
        #region PRIVATE FEILDS

        private BackgroundWorker _backGroundWorker;
        private System.Windows.Forms.ProgressBar progressBar1;

        private PCMI.IPCMNavigatorStructureObject _nso = null;
        /// <summary>
        /// Written by the worker and read by the completion handler after the work ends; it stays
        /// empty if the read fails.
        /// </summary>
        private string _configIdentifier = string.Empty;
        private string _cultureName = string.Empty;
        private NativeLangSupport _langSupport = new NativeLangSupport();
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region CONSTRUCTOR & DESTRUCTOR

        /// <summary>
        /// Constructor for ProgressBar
        /// </summary>
        /// <param name="nso"></param>
        public ProgressBar(PCMI.IPCMNavigatorStructureObject nso)
        {
            InitializeComponent();

            this._backGroundWorker = new BackgroundWorker();
            this._backGroundWorker.DoWork += new DoWorkEventHandler(backGroundWorker_DoWork);
            this._backGroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backGroundWorker_RunWorkerCompleted);
            // Reporting must be enabled, or ReportProgress in DoWork throws
            // InvalidOperationException.
            this._backGroundWorker.WorkerReportsProgress = true;
            this._backGroundWorker.ProgressChanged +=new ProgressChangedEventHandler(backGroundWorker_ProgressChanged);

            this._nso = nso; 
            this._cultureName = this._langSupport.GetCurrentCulture(nso);
        }

        #endregion

        #region CONTROL EVENTS
        /// <summary>
        /// Method to increase progress bar on threading call
        /// </summary>
        public void progressBarGrow()
        {
            // Starts the worker; RunWorkerAsync throws while the worker is busy, so this is meant
            // to be called once per window.
            this._backGroundWorker.RunWorkerAsync();
        }
        /// <summary>
        /// DO WORK event for threading.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backGroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //background thread that performs heavy operation
            //call GetConfigIdentifier method
            int progressValue = 0;
            try
            {
                // First phase: 31 reports (0 to 30) at about 10 ms each, roughly 0.3 s before the
                // device is contacted; the loop leaves progressValue at 31.
                while (progressValue <= 30)
                {
                    // Report progress.
                    this._backGroundWorker.ReportProgress(progressValue);
                    System.Threading.Thread.Sleep(10);
                    progressValue = progressValue + 1;
                }
                // A new dispatcher for each run, built on the worker thread; the authority checks
                // and the device read both happen inside this call.
                ProxyDispatcher identifierDispatcher = new ProxyDispatcher();
                this._configIdentifier = identifierDispatcher.GetConfigIdentifierFromIED(this._nso);

                // Second phase continues from 31 to 100, 70 more reports, and runs only if the
                // read returned without throwing.
                while (progressValue <= 100)
                {
                    // Report progress.
                    this._backGroundWorker.ReportProgress(progressValue);
                    System.Threading.Thread.Sleep(10);
                    progressValue = progressValue + 1;
                }
            }

            #region EXCEPTION CATCH CLAUSE
            // Catch the Exception
            catch (System.IndexOutOfRangeException ex)
            {
                // Index and null-reference failures get a generic localized message instead of the
                // exception text.
                MessageBox.Show(this._langSupport.GetMessages("900716", this._cultureName));
                throw ex;
            }
            catch (System.NullReferenceException ex)
            {
                MessageBox.Show(this._langSupport.GetMessages("900716", this._cultureName));
                throw ex;
            }

            catch (System.Exception ex)
            {
                // Other failures show the exception text under a localized caption.
                MessageBox.Show(ex.Message, this._langSupport.GetMessages("900703", this._cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Rethrowing makes BackgroundWorker hand the exception to RunWorkerCompleted as
                // e.Error.
                throw ex;
            }
            #endregion

        }
        /// <summary>
        /// RunWorkerCompleted event after threading.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backGroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The bar is set to full before the outcome is checked.
            this.progressBar1.Value = 100;
            try
            {
                if (e.Error == null)
                {
                    this._backGroundWorker.Dispose();

                    this.progressBar1.Value = 0;
                    this.progressBar1.Visible = false;
                    this.Visible = false;
                    this.Close();

                    // The next dialog opens only when the worker reports that it is not busy.
                    if (!(_backGroundWorker.IsBusy))
                    {
                        // The identifier read by the worker is handed to the dialog, which is
                        // disposed when it closes.
                        using (TemplateIdentifier showConfigIdentifier = new TemplateIdentifier(this._nso, this._configIdentifier))
                        {
                            showConfigIdentifier.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                            showConfigIdentifier.StartPosition = FormStartPosition.CenterScreen;
                            showConfigIdentifier.Text = this._langSupport.GetMessages("900711", this._cultureName);
                            showConfigIdentifier.ShowDialog();
                        }
                    }
                }
                else
                {
                    // On error the worker has already shown the message, so the window just
                    // closes.
                    this.Close();
                }
            }
            #region EXCEPTION CATCH CLAUSE
            // Catch the Exception
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, this._langSupport.GetMessages("900703", this._cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            #endregion
        }

        private void backGroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // Reported values stay within 0 to 100, which matches the bar's default Minimum
                // and Maximum.
                this.progressBar1.Value = e.ProgressPercentage;
            }
            #region EXCEPTION CATCH CLAUSE
            // Catch the Exception
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, this._langSupport.GetMessages("900703", this._cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            #endregion
        }
        #endregion
        #region CLEANUP
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region WINDOWS FORM DESIGNER GENERATED CODE

        /// <summary>
        /// Designer layout: a 366 by 23 bar inside a 390 by 48 client area.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 12);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(366, 23);
            this.progressBar1.TabIndex = 0;
            // 
            // ProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(390, 48);
            this.Controls.Add(this.progressBar1);
            this.Name = "ProgressBar";
            this.ResumeLayout(false);

        }

        #endregion

    }
}
