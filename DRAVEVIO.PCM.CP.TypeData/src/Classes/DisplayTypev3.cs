/*
 * Extends DisplayType with a list of associated function block types and a flag marking the type
 * as having no display. Both are supplied to the constructor and can be changed only from inside
 * the assembly.
 */
using System.Collections.Generic;

using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.TypeData.AbstractClasses;
using System;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;

namespace DRAVEVIO.PCM.CP.TypeData.Classes
{
    public class DisplayTypev3 : DisplayType,IDisplayType_v3
    {
        #region Variables

        private List<IFunctionBlockType> _associatedFunctions = null;
        private bool _isNoDisplay = false;


        #endregion

        #region Constructor

        public DisplayTypev3(IPCMCDSTypeData cdsTypeData, Guid typeId, string name, string description, string internalTypeName, bool isNameEditable, List<IFunctionBlockType> associatedFunctions, bool isNoDisplay)
            : base(cdsTypeData, typeId, name, description, internalTypeName, isNameEditable)
        {
            // The caller's list is stored by reference, not copied, so later changes made by
            // either side show through AssociatedFunctions; a null list is kept as null.
            _associatedFunctions = associatedFunctions;
            _isNoDisplay = isNoDisplay;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns that same list, so callers can add to it directly.
        /// </summary>
        public List<IFunctionBlockType> AssociatedFunctions
        {
            get { return _associatedFunctions; }
            internal set { _associatedFunctions = value; }
        }
        public bool IsNoDisplay
        {
            get { return _isNoDisplay; }
            internal set { _isNoDisplay = value; }
        }

        #endregion


    }
}
