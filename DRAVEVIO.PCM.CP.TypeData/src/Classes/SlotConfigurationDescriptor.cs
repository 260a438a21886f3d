/*
 * Describes a slot configuration as a CDSTypeDescriptor that also carries a hardware module group
 * and type, a position, and flags for fixed position, optional and showing instance info. Each of
 * these has a public getter but an internal setter, so only code in this assembly can fill them in
 * after construction. Until then, the numbers read 0, HasFixedPosition and IsOptional read false,
 * and ShowInstanceInfo reads true.
 */
using System;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;
using DRAVEVIO.PCM.CP.Core;


namespace DRAVEVIO.PCM.CP.TypeData.Classes
{
  using AbstractClasses;

  public class SlotConfigurationDescriptor: CDSTypeDescriptor, ISlotConfigurationDescriptor
  {

    private int _hwModuleGroup= 0;
    private int _hwModuleType = 0;
    private bool _hasFixedPosition;
    private bool _isOptional;
    private int _position= 0;
    private bool _showInstanceInfo= true;

    /// <summary>
    /// Passes every argument straight to the base descriptor; the slot-specific values keep their
    /// field defaults.
    /// </summary>
    public SlotConfigurationDescriptor(IPCMCDSTypeData cdsTypeData, Guid typeId, string name, string description, string internalTypeName, bool isNameEditable)
      : base(cdsTypeData, typeId, name, description, internalTypeName, isNameEditable)
    {
    }

    public int HwModuleGroup
    {
      get { return _hwModuleGroup; }
      internal set { _hwModuleGroup= value; }
    }

    public int HwModuleType
    {
      get { return _hwModuleType; }
      internal set { _hwModuleType= value; }
    }

    public bool HasFixedPosition
    {
      get { return _hasFixedPosition; }
      internal set { _hasFixedPosition= value; }
    }

    public bool IsOptional
    {
      get { return _isOptional; }
      internal set { _isOptional= value; }
    }

    public int Position
    {
      get { return _position; }
      internal set { _position= value; }
    }

    public bool ShowInstanceInfo
    {
      get { return _showInstanceInfo; }
      internal set { _showInstanceInfo= value; }
    }
  }
}
