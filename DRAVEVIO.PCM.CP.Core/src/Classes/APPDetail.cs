using System;

namespace DRAVEVIO.PCM.CP.Core.Classes
{
    /// <summary>
    /// <para>This Class contains the detail of an APP .</para>
    /// </summary>
    public class APPDetail
    {
        /// <summary>
        /// Store the name of the Application.
        /// </summary>
        private string _appName;
        /// <summary>
        /// Stores the CycleTime of the Application in ms.
        /// </summary>
        private double _cycleTime;
        /// <summary>
        /// Stores the ApplicationID.
        /// </summary>
        private string _appID;


        /// <summary>
        /// Constructor accepting all the details of the APP.
        /// </summary>
        /// <param name="appName">Name of the APP.</param>
        /// <param name="cycleTime">CycleTime of the APP.</param>
        /// <param name="appID">Unique Identifier of the APP.</param>
        public APPDetail(string appName, double cycleTime, string appID)
        {
            //assigns the values passed as argument to the private variables.
            _appName = appName;
            // Cycle time is stored unchecked, so zero or negative values pass through as given.
            _cycleTime = cycleTime;
            _appID = appID;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public APPDetail()
        { }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~APPDetail()
        { }

        /// <summary>
        /// Disposes the APP Object.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Gets the Name of the Application.
        /// </summary>
        public string APPName
        {
            // Read-only after construction. After the parameterless constructor this and APPID
            // return null, and CycleTime returns 0.
            get { return _appName; }
        }

        /// <summary>
        /// Gets the Cycle Time of the Application.
        /// </summary>
        public double CycleTime
        {
            get { return _cycleTime; }
        }

        /// <summary>
        /// Gets the ID of the Application.
        /// </summary>
        public string APPID
        {
            get { return _appID; }
        }
    }
}
