using System;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.Core.Classes
{
    /// <summary>
    /// <para> This Class contains the collection of different FB's.</para>
    /// </summary>
    public class FBList
    {
        /// <summary>
        /// Stores the lists of FunctionBlocks.
        /// </summary>
        private List<FBDetail> _functionBlocksCollection = new List<FBDetail>();
        /// <summary>
        /// Public, and kept in step with the collection only through AddFBDetail and
        /// RemoveFBDetail. Direct edits to either list break the pairing.
        /// </summary>
        public List<String> fbNames = new List<String>();
        /// <summary>
        /// Constructor.
        /// </summary>
        public FBList()
        { }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~FBList()
        { }

        /// <summary>
        /// Disposes the FB Object.
        /// </summary>
        public virtual void Dispose()
        {
          
        }


        /// <summary>
        /// List of FunctionBlocks.
        /// </summary>
        public List<FBDetail> FunctionBlocksCollection
        {
            get { return _functionBlocksCollection; }
        }

        /// <summary>
        /// Adds FunctionBlock to the FBLists.
        /// </summary>
        /// <param name="fbDetail">FunctionBlock.</param>
        public void AddFBDetail(FBDetail fbDetail)
        {
            _functionBlocksCollection.Add(fbDetail);
            // Duplicate names are kept, one entry for each added block.
            fbNames.Add(fbDetail.Name);
       }
        /// <summary>
        /// Removes FB from the FBList
        /// </summary>
        public void RemoveFBDetail(FBDetail fbDetail)
        {
            // Matches by reference, since FBDetail does not override Equals. A separate instance
            // with equal fields does not match.
            _functionBlocksCollection.Remove(fbDetail);
            // List.Remove drops only the first matching name. With two blocks of the same name,
            // one name entry remains after a single removal.
            if(fbNames.Contains(fbDetail.Name))
             fbNames.Remove(fbDetail.Name);
        }

    }
}
