using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.CP.TechnicalKey.Classes;
using System.Xml;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.CommonResources;

// Progress Bar form that shows the progress when reading technical key from IED.
namespace DRAVEVIO.PCM.CP.TechnicalKey.Forms
{
    public partial class ProgressBarForm : Form
    {
        // PCM Navigator Structure Object
        private IPCMNavigatorStructureObject _nso;										
        // Variable to store technical key.
        private string _techKeyFromIED = string.Empty;
        // Xml Document 
        private XmlDocument _document = null;
        // BackgroundWorker to read technical key from IED.
        private BackgroundWorker _backGroundWorker1;
        // To fetch the culture name.
        private string _cultureName = string.Empty;
        // For multi-language support.										  
        private NativeLangSupport _langSupport = new NativeLangSupport();	

        /// <summary>
        /// The worker events are wired before the form is shown; ProgressBarGrow must be called to
        /// start the read.
        /// </summary>
        public ProgressBarForm(IPCMNavigatorStructureObject nso)	// consrtuctor
        {
            InitializeComponent();

            _backGroundWorker1 = new BackgroundWorker();
            _backGroundWorker1.DoWork += new DoWorkEventHandler(BackGroundWorker1_DoWork);
            _backGroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackGroundWorker1_RunWorkerCompleted);
            _backGroundWorker1.WorkerReportsProgress = true;
            _backGroundWorker1.ProgressChanged += new ProgressChangedEventHandler(BackGroundWorker1_ReportProgress);

            _nso = nso;
            // Getting the culture name to display the error/success messages in an appropriate culture/language.		
            _cultureName = _langSupport.GetCurrentCulture(_nso);	
        }

        public void ProgressBarGrow()
        {
            // Throws if the worker is already running, so this should be called once per read.
            _backGroundWorker1.RunWorkerAsync();
        }

        // Do the backgroundworker process.
        private void BackGroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // call a function from proxyDispatcher to read data from IED.
                ProxyDispatcher proxyDispatcher = new ProxyDispatcher();
                _document = new XmlDocument();
                int progressBarCount = 0;

                // Gets the technical key value from IED.
                _techKeyFromIED = proxyDispatcher.GetTechKeyFromIED(_nso);	

                // To display progress bar.
                while (progressBarCount <= 100)	
                {
                    // Progress is reported only after the key read returns, so the bar fills over
                    // about one second (101 steps of 10 ms) regardless of how long the device read
                    // took.
                    _backGroundWorker1.ReportProgress(progressBarCount);
                    System.Threading.Thread.Sleep(10);
                    progressBarCount = progressBarCount + 1;
                }
            }
            catch (HandshakeFailureException ex) // catch Handshake failure exception									
            {
                // Only handshake failures are logged with the device caption; other exceptions go
                // straight to the completed handler.
                Log.Write(ex.Message, SeverityLevel.Error, _nso.Caption);
                throw ex;
            }
            catch (Exception ex)
            { throw ex; }

        }

        // After bakgroundworker is finished.
        private void BackGroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // An exception thrown in DoWork arrives here as e.Error rather than propagating,
                // so both paths must be handled in this method.
                if (e.Error == null)
                {
                    _backGroundWorker1.Dispose();
                    _progressBar1.Value = 0;
                    _progressBar1.Visible = false;
                    _labelReadTechkey.Visible = false;
                    _labelReadTechkeySuccess.Visible = true;
                    this.Visible = false;

                    // Close the current form to enable the TechKeyForm's progress bar to display properly.
                    this.Close();
                    // Close has already run, so this check decides whether the key dialog opens;
                    // the worker's work is over by the time this handler runs.
                    if (!_backGroundWorker1.IsBusy)
                    {
                        // On Successfull completion, tech key setter form is shown.
                        using (TechKeySetter techKeyForm = new TechKeySetter(_nso, _techKeyFromIED))
                        {
                            techKeyForm.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                            techKeyForm.StartPosition = FormStartPosition.CenterScreen;
                            // The dialog title comes from message 900740 in the culture read in
                            // the constructor.
                            techKeyForm.Text = _langSupport.GetMessages("900740", _cultureName);
                            techKeyForm.ShowDialog();

                        }
                    }
                }

                else
                {
                    // On any exception, closint the form.				
                    this.Close();

                    // MEssage to be displayed on exception.
                    MessageBox.Show(e.Error.Message.ToString(), _langSupport.GetMessages("900703", _cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // Errors while closing or showing the key dialog are shown with the same localized
                // caption as read failures.
                MessageBox.Show(ex.Message, _langSupport.GetMessages("900703", _cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // To display the progress.
        private void BackGroundWorker1_ReportProgress(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // ProgressPercentage runs 0 to 100, which fits the bar's range only if its Minimum
                // and Maximum are 0 and 100.
                _progressBar1.Value = e.ProgressPercentage;
            }
            catch (Exception ex)
            { throw ex; }
        }

        // on Load.
        private void ProgressBarForm_Load(object sender, EventArgs e)
        {

        }

    }
}
