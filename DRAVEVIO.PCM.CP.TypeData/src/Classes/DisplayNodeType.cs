/*
 * Describes a display node type built on CDSTypeDescriptor. It holds its LHMINodeType and two
 * growing lists: the function block types it contains and the signal types it can connect to. Code
 * fills the lists through the two Add methods and reads them back as array copies, while Type can
 * only be set from inside the assembly.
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
    public class DisplayNodeType : CDSTypeDescriptor ,IDisplayNodeType_v2
    {
        #region Variables
        
        private List<IFunctionBlockType> _functionBlockTypes;
        private LHMINodeType _nodeType;
        private List<ISignalType> _connectableSignalTypes;


        #endregion
        #region Constructor

        public DisplayNodeType(IPCMCDSTypeData cdsTypeData, Guid typeId, string name, string description, string internalTypeName , bool isNameEditable)
            : base(cdsTypeData, typeId, name, description, internalTypeName,isNameEditable)
        {
             // Creating both lists up front means FunctionTypes and ConnectableSignalType return
             // empty arrays, not null, before anything is added.
             _functionBlockTypes = new List<IFunctionBlockType>();
             _connectableSignalTypes = new List<ISignalType>();
        }

        #endregion



        #region Properties

        public IFunctionBlockType[] FunctionTypes
        {
            get { return _functionBlockTypes.ToArray(); }
        }

        public LHMINodeType Type
        {
            get { return _nodeType ; }
            internal set { _nodeType = value ; }
        }

        public ISignalType[] ConnectableSignalType
        {
            get { return _connectableSignalTypes.ToArray(); }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Neither Add method checks for duplicates or null, so each call adds one more entry to
        /// the array the getter returns.
        /// </summary>
        public void AddFunctionBlockTypes(IFunctionBlockType fbType)
        {
            _functionBlockTypes.Add(fbType);
        }

        public void AddConncectableSignalTypes(ISignalType sgType)
        {
            _connectableSignalTypes.Add(sgType);
        }

        #endregion

    }
}
