/*
 * Extends CDSTypeDescriptor with two strings, AttribOID and DefaultValue. The constructor only
 * forwards its arguments to the base class. Both strings start as empty rather than null. They can
 * be changed only through internal setters, so only code in this assembly can set them.
 */
using System;

using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;
using DRAVEVIO.PCM.CP.Core;

namespace DRAVEVIO.PCM.CP.TypeData.Classes
{
  using AbstractClasses;

  public class UserDefinedNameType : CDSTypeDescriptor, IUserDefinedNameType
  {
    private string _attribOID = string.Empty;
    private string _defaultValue = string.Empty;

    public UserDefinedNameType(IPCMCDSTypeData cdsTypeData, Guid typeId, string name, string description, string internalTypeName, bool isNameEditable)
      :base(cdsTypeData, typeId, name, description, internalTypeName, isNameEditable)
    {
    }

    public string AttribOID
    {
      get { return _attribOID; }
      internal set { _attribOID= value; }
    }

    public string DefaultValue
    {
      get { return _defaultValue; }
      internal set { _defaultValue= value; }
    }
  }
}
