// Stand-in for the host's tool interfaces that the package's type-data folders (TypeData, SMTCapability) implement or call:
// protocol mapping (CMT) type data, signal-matrix grid capability, IED user management type data and its
// object factory, the localizer, the protocol object-type factory, and the few configuration-data-server,
// SCL-data-server and IEC 61850 names they use. Only the members the package implements and calls.
using System;
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.IEC61850Interfaces;

namespace DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces
{
    public enum RuleStyleEnum { }

    public partial interface ICMTRule
    {
        void Dispose();
        RuleStruct[] RuleStructs { get; }
        RuleStyleEnum RuleType { get; }
    }

    public partial interface ICMTTypeDataBroker
    {
        ICMTRule[] GetRules(CMTProtocolEnum protocolEnum, IPCMNavigatorStructureObject nso);
        IPCMObjectType[] GetProtocolMappingObjectTypes(CMTProtocolEnum protocolEnum, IPCMNavigatorStructureObject nso);
        Guid GetSignalID(string sSignalPath, IPCMNavigatorStructureObject nso);
        CMTProtocolEnum[] GetSupportedProtocolsForIed(IPCMNavigatorStructureObject nso);
        bool IsIedInternallyIec61850Modelled(IPCMNavigatorStructureObject nso);
        object[] GetLNsForFunction(Guid sFuctionID, IPCMNavigatorStructureObject nso);
        DateTime ConfigurationTimeStamp(IPCMNavigatorStructureObject nso);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.SMTInterfaces.SMTCapability
{
    public enum SMTItemTextToDisplay { FullItemName }

    public partial interface IPCMSMTGridSettings
    {
        int GridOrder { get; }
        Guid GridID { get; }
        string GridName { get; }
        string HelpKeyword { get; }
        bool BinaryGrid { get; }
        bool GlueLogicEnabled { get; }
        bool AllowConnectionToSelf { get; }
        bool InverterFunctionalitySupported { get; }
        bool ResizeRows { get; }
        bool ResizeColumns { get; }
        bool SourceObjectsAsRows { get; }
        bool NotifyOnExistingConnection { get; }
        SMTGridType GridType { get; }
        int GridVisibility { get; }
        Quantity SourceQuantity { get; }
        Quantity TargetQuantity { get; }
        SMTItemTextToDisplay DisplayMode { get; }
        List<Type> SourceModuleTypes { get; }
        List<Type> TargetModuleTypes { get; }
        List<IEC61850DataType> SourceGooseDataTypes { get; }
        bool IsGooseGridSupportMoreConnections { get; }
    }
    public partial interface IPCMSMTGridSettings_V1 : IPCMSMTGridSettings { }

    public partial interface IPCMSMTCapability
    {
        List<IPCMSMTGridSettings> GetSMTGridSettings(IPCMNavigatorStructureObject nso);
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM
{
    public enum CharacterEncoding { ASCII, Unicode }
}

namespace DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects
{
    public enum AllowedCharacters { Letters, Numbers, Both }
    public enum UserCategoryType { Unknown, Regular, Hidden }
    public enum UserManagementPolicy { None, PasswordProtection, FullUserManagement }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools
{
    using DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM;
    using DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects;

    public partial interface IIEDUMTypeDataBroker
    {
        int BindingMaxAmount { get; }
        string FactoryMasterPassword { get; }
        string FactoryMasterUserName { get; }
        bool FactorySettingsRegenerateable { get; }
        bool FixedGroups { get; }
        bool FixedIEDFunctions { get; }
        void GenerateFactorySettings(IEDUMObjectFactory factory);
        int GroupDescriptionMaxLength { get; }
        int GroupNameMaxLength { get; }
        int GroupNameMinLength { get; }
        bool GroupsHierarchical { get; }
        int GroupsMaxAmount { get; }
        bool IEDUMObjectsReadableFromIED { get; }
        void Initialize(IPCMNavigatorStructureObject selectedObject);
        AllowedCharacters PasswordAllowedCharacters { get; }
        int PasswordMaxLength { get; }
        int PasswordMinLength { get; }
        bool PolicyEnabled { get; }
        bool PolicyEnforcedAlways { get; }
        bool PrivilegeDefinitionsEditable { get; }
        bool PrivilegeReadInUse { get; }
        bool PrivilegeViewInUse { get; }
        bool PrivilegeWriteInUse { get; }
        bool UserFullNameInUse { get; }
        int UserFullNameMaxLength { get; }
        int UserFullNameMinLength { get; }
        UserManagementPolicy UserManagementPolicyDefinition { get; }
        int UserNameMaxLength { get; }
        int UserNameMinLength { get; }
        int UsersMaxAmount { get; }
        CharacterEncoding PasswordEncoding { get; }
        CharacterEncoding UserNameEncoding { get; }
        bool AllowChangeSinglePassword { get; }
        bool AllowUserDefinablePasswordPolicy { get; }
        bool HonorPasswordAllowedCharacters { get; }
        bool HonorPasswordEncoding { get; }
        bool HonorPasswordMaxLength { get; }
        bool HonorPasswordMinLength { get; }
        bool PasswordLifetimeSupported { get; }
        bool HashedPasswords { get; }
    }
    public partial interface IIEDUMTypeDataBroker_v2 : IIEDUMTypeDataBroker { }
    public partial interface IIEDUMTypeDataBroker_v3 : IIEDUMTypeDataBroker_v2 { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer
{
}

namespace DRAVEVIO.PCM.ObjectTypeFactory
{
}

namespace DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces
{
    /// <summary>One protocol mapping rule: which signal, function, hardware or channel maps to which IEC 61850 data.</summary>
    public class RuleStruct
    {
        public string ObjectTypeName;
        public string LnClass;
        public string LnInst;
        public string LnPrefix;
        public string LNType;
        public string CDC;
        public string DoName;
        public string DAName;
        public string DAType;
        public string FunctionName;
        public Guid FunctionGUID;
        public string FunctionType;
        public string SignalName;
        public Guid SignalGUID;
        public string SignalType;
        public string HardwareName;
        public Guid HardwareGUID;
        public string HardwareType;
        public string ChannelName;
        public Guid ChannelGUID;
        public string ChannelType;
        public string Direction;
        public string Caption;
        public string Description;
        public bool DoNameInversion;
        public bool LNInversion;
    }

    /// <summary>A rule with its functional constraints and preconfigured object property values.</summary>
    public class RuleStructEx : RuleStruct
    {
        public string[] FunctionalConstraints;
        public string[] ObjectPropPreconfValues;
    }
}

namespace DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects
{
    using System.Collections.Generic;

    /// <summary>A user group (category) of the IED's user management.</summary>
    public class Group
    {
        public Group(string name, string description, UserCategoryType categoryType) { Name = name; Description = description; CategoryType = categoryType; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public UserCategoryType CategoryType { get; private set; }
        public override string ToString() { return Name; }
    }

    /// <summary>A function of the IED that privileges refer to.</summary>
    public class IEDFunction
    {
        public IEDFunction(string name, string description) { Name = name; Description = description; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public override string ToString() { return Name; }
    }

    /// <summary>A user of the IED.</summary>
    public class User
    {
        public User(string name, string fullName, string password) { Key = name; FullName = fullName; Password = password; }
        public string Key { get; private set; }
        public string FullName { get; private set; }
        public string Password { get; private set; }
        public override string ToString() { return Key; }
    }

    public class Privileges
    {
        public bool Read { get; set; }
        public bool Write { get; set; }
        public bool View { get; set; }
    }

    /// <summary>What a group may do with a function.</summary>
    public class PrivilegeDefinition
    {
        public PrivilegeDefinition(Group group, IEDFunction function) { Group = group; Function = function; Privileges = new Privileges(); }
        public Group Group { get; private set; }
        public IEDFunction Function { get; private set; }
        public Privileges Privileges { get; private set; }
    }

    /// <summary>The user-management objects made so far.</summary>
    public class IEDUMObjects
    {
        public readonly List<Group> Groups = new List<Group>();
        public readonly List<IEDFunction> IEDFunctions = new List<IEDFunction>();
        public readonly List<User> Users = new List<User>();
        public readonly List<PrivilegeDefinition> PrivilegeDefinitions = new List<PrivilegeDefinition>();
        public readonly List<KeyValuePair<Group, User>> Relations = new List<KeyValuePair<Group, User>>();
    }

    /// <summary>The host's factory of user-management objects: keeps what it creates in IEDUMObjects.</summary>
    public class IEDUMObjectFactory
    {
        public IEDUMObjectFactory() { IEDUMObjects = new IEDUMObjects(); }
        public IEDUMObjects IEDUMObjects { get; private set; }
        public Group CreateGroup(string name, UserCategoryType categoryType) { return CreateGroup(name, string.Empty, categoryType); }
        public Group CreateGroup(string name, string description, UserCategoryType categoryType)
        {
            Group group = new Group(name, description, categoryType);
            IEDUMObjects.Groups.Add(group);
            return group;
        }
        public IEDFunction CreateIEDFunction(string name) { return CreateIEDFunction(name, string.Empty); }
        public IEDFunction CreateIEDFunction(string name, string description)
        {
            IEDFunction function = new IEDFunction(name, description);
            IEDUMObjects.IEDFunctions.Add(function);
            return function;
        }
        public PrivilegeDefinition CreatePrivilegeDefinition(Group group, IEDFunction function)
        {
            PrivilegeDefinition definition = new PrivilegeDefinition(group, function);
            IEDUMObjects.PrivilegeDefinitions.Add(definition);
            return definition;
        }
        public User CreateUser(string name, string fullName, string password)
        {
            User user = new User(name, fullName, password);
            IEDUMObjects.Users.Add(user);
            return user;
        }
        public void CreateRelation(Group group, User user) { IEDUMObjects.Relations.Add(new KeyValuePair<Group, User>(group, user)); }
    }
}
