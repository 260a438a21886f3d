using System;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.Core.Classes
{
    /// <summary>
    /// <para> This Class contains a list of Applications.</para>
    /// </summary>
    public class APPList
    {
        /// <summary>
        /// Stores the list of applications.
        /// </summary>
        private List<APPDetail> _applicationLists = new List<APPDetail>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public APPList()
        { }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~APPList()
        { }

        /// <summary>
        /// Disposes the APP Object.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// List of Applications.
        /// </summary>
        public List<APPDetail> ApplicationLists
        {
            // Returns the live list. Adding or removing through it bypasses AddAPPList and changes
            // this object directly.
            get { return _applicationLists; }
        }

        /// <summary>
        /// Adds APP to the APPList.
        /// </summary>
        /// <param name="AppDetail">APP.</param>
        public void AddAPPList(APPDetail AppDetail)
        {
            // No check for null or duplicate ids, so the same APPDetail can be added twice.
            _applicationLists.Add(AppDetail);
        }
    }
}
