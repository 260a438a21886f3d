using System;
using System.Data;
using System.Globalization;
using System.Threading;
using System.IO;
using System.Collections;
using System.Xml.XPath;
using System.Xml.Serialization;

using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools;
using DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM;

using DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects;

using DRAVEVIO.PCM.CP.Core;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.Classes;

using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.Tools.HWModuleMappingInterface;

namespace DRAVEVIO.PCM.CP.TypeData.Dispatchers.UMT
{
    /// <summary>
    /// Dispatcher to retrieve the type data.
    /// </summary>
    /// <remarks>Dispatcher is used to retrieve all the type data values from the xml written 
    /// for UMT. This xml is written when user clicks on generate factory settings on a device.
    /// As this implementation is tree based the dispatcher needs no parameters. The root node -
    /// the device node is sufficient to the dispatcher to find all the type data values.
    /// <para>Refer to <see cref="IPCMNavigatorStructureObject"/> for details about navigation 
    /// and traversal with respect to NSO.</para>
    /// <para>Refer to <see cref="ICDSInterface"/> for details on operations supported by CDS.</para>
    /// <para>Refer to ZT- CPPolicyManager, for getting the call sequence from dispatcher</para>
    /// </remarks>
    /// 

    public class Dispatcher : IIEDUMTypeDataBroker, IIEDUMTypeDataBroker_v2, IIEDUMTypeDataBroker_v3
    {
        private DataSet _dsStaticData = null;
        private DataSet _ds = null;
        private ICPUserMgtTypeDataFacade _objUMTTypeData = null;
        string _iedCaption = string.Empty;

        private CultureInfo _setCulture = null;

        private CommonHelper _sharedMethods = new CommonHelper();

        private DataHelper _dataHelper = null;
        private IPCMNavigatorStructureObject _nso = null;

        /// <summary>       
        /// Default Constructor 
        /// </summary>        
        public Dispatcher()
        {
            // The factory is chosen from five configured class and assembly values read under the
            // key "SubSystemFacade"; indexes 0 to 4 must all be present.
            string subsystemFacade = "SubSystemFacade";
            string[] subsystemFacadeParameters = CoreHelper.GetClassAndAssemblyDetails(subsystemFacade);
            ICPSubsystemFacadeFactory subsystemFacadeFactory = new SubSystemFacade().SelectSubSystemFacadeFactory(
                subsystemFacadeParameters[0],
                subsystemFacadeParameters[1],
                subsystemFacadeParameters[2],
                subsystemFacadeParameters[3],
                subsystemFacadeParameters[4]);
            _objUMTTypeData = subsystemFacadeFactory.GetUserMgtTypeDataFacade();
        }

        #region Private methods
        /// <summary>
        /// Creates one group per Category row, in table order.
        /// </summary>
        private void CreateGroups(DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects.IEDUMObjectFactory factory, DataTable dtGroup)
        {
            DataTable userCategoryTable = dtGroup;
            // When the table has no UserCategoryType column, every group is created as Regular.
            // When it has the column, any value other than "Hidden" or "Regular" gives Unknown;
            // the comparison is case-sensitive.
            UserCategoryType uct = UserCategoryType.Regular;
            foreach (DataRow drGroup in dtGroup.Rows)
            {
                if (userCategoryTable.Columns.Contains("UserCategoryType"))
                {
                    if (drGroup["UserCategoryType"].ToString() == "Hidden")
                    {
                        uct = UserCategoryType.Hidden;
                    }
                    else if (drGroup["UserCategoryType"].ToString() == "Regular")
                    {
                        uct = UserCategoryType.Regular;
                    }
                    else
                    {
                        uct = UserCategoryType.Unknown;
                    }
                }                                

                if (drGroup["description"] == null)
                {
                    factory.CreateGroup(drGroup["name"].ToString(), uct);
                }
                else
                {
                    factory.CreateGroup(drGroup["name"].ToString(), drGroup["description"].ToString(), uct);
                }
            }
        }

        /// <summary>
        /// Creates one IED function per Privilege row, in table order.
        /// </summary>
        private void CreateIEDFunctions(DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects.IEDUMObjectFactory factory, DataTable dtFunction)
        {
            foreach (DataRow drFunction in dtFunction.Rows)
            {
                if (drFunction["description"] == null)
                {
                    factory.CreateIEDFunction(drFunction["name"].ToString());
                }
                else
                {
                    factory.CreateIEDFunction(drFunction["name"].ToString(), drFunction["description"].ToString());
                }
            }
        }

        /// <summary>
        /// Builds one privilege definition per distinct category and privilege pair. CID is
        /// resolved to a group name through the Category table, and PID to a function name through
        /// the Privilege table.
        /// </summary>
        private void CreatePrivilegeDefinitions(DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects.IEDUMObjectFactory factory, DataTable dtPrivilegeDefinition, DataTable dtGroup, DataTable dtFunction)
        {
            ArrayList al = new ArrayList();
            string previousPID = string.Empty;
            string previousCID = string.Empty;
            foreach (DataRow drPrivilegeDefenition in dtPrivilegeDefinition.Rows)
            {
                Group group = null;
                IEDFunction function = null;
                bool isRead = false;
                bool isView = false;
                bool isWrite = false;
                string grpName = string.Empty;
                string fnName = string.Empty;

                // The CID value goes straight into the DataTable filter expression, inside single
                // quotes.
                DataRow[] rows = dtGroup.Select("CID = '" + drPrivilegeDefenition["CID"] + "'");
                if (rows.Length == 0)
                {
                    // This only suppresses repeats of the same missing CID on consecutive rows. If
                    // the rows for a missing CID are interleaved with other CIDs, the message is
                    // created again.
                    if (previousCID != drPrivilegeDefenition["CID"].ToString())
                    {
                        new PCMToolMessage("Category not defined : CID = " + drPrivilegeDefenition["CID"], Category.Exception, string.Empty, _iedCaption);
                        previousCID = drPrivilegeDefenition["CID"].ToString();
                    }
                }
                else
                {
                    grpName = rows[0]["name"].ToString();

                    DataRow[] rows2 = dtFunction.Select("PID = '" + drPrivilegeDefenition["PID"] + "'");

                    if (rows2.Length == 0)
                    {
                        // The same suppression applies to missing PIDs, tracked separately from
                        // CIDs.
                        if (previousPID != drPrivilegeDefenition["PID"].ToString())
                        {
                            new PCMToolMessage("IEDFunction not defined : PID = " + drPrivilegeDefenition["PID"], Category.Exception, string.Empty, _iedCaption);
                            previousPID = drPrivilegeDefenition["PID"].ToString();
                        }
                    }
                    else
                    {
                        fnName = rows2[0]["name"].ToString();
                        group = GetGroup(grpName, factory);
                        function = GetIEDFunction(fnName, factory);

                        // Either lookup can return null when the name read from the table was
                        // never created on the factory; such rows are skipped.
                        if (group != null && function != null)
                        {
                            // The key is "group:function", so only the first row of a pair creates
                            // a definition. The second row of the same pair is skipped, because
                            // the row count already accounts for it.
                            if (!al.Contains(group.ToString() + ":" + function.ToString()))
                            {
                                DataRow[] rows1 = dtPrivilegeDefinition.Select("CID = '" + drPrivilegeDefenition["CID"] + "' And PID = '" + drPrivilegeDefenition["PID"] + "'");
                                // Rows for the same CID and PID pair set the access level. Exactly
                                // two rows grant write as well as read and view. One row, or any
                                // count other than two, grants read and view only.
                                if (rows1.Length == 2)
                                {
                                    isWrite = true;
                                    isRead = true;
                                    isView = true;
                                }
                                else
                                {
                                    isWrite = false;
                                    isRead = true;
                                    isView = true;
                                }

                                PrivilegeDefinition pd = factory.CreatePrivilegeDefinition(group, function);
                                pd.Privileges.Read = isRead;
                                pd.Privileges.Write = isWrite;
                                pd.Privileges.View = isView;
                                al.Add(group.ToString() + ":" + function.ToString());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first user whose Key equals uid exactly, or null if none matches.
        /// </summary>
        private User GetUser(string uid, DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects.IEDUMObjectFactory factory)
        {
            User usr = null;
            foreach (User u in factory.IEDUMObjects.Users)
            {
                if (u.Key == uid)
                {
                    usr = u;
                    break;
                }
            }
            return usr;
        }

        /// <summary>
        /// Returns the first group whose Name equals groupName exactly, or null if none matches.
        /// </summary>
        private Group GetGroup(string groupName, DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects.IEDUMObjectFactory factory)
        {
            Group grp = null;
            foreach (Group g in factory.IEDUMObjects.Groups)
            {
                if (g.Name == groupName)
                {
                    grp = g;
                    break;
                }
            }
            return grp;
        }

        /// <summary>
        /// Returns the first function whose Name equals functionName exactly, or null if none
        /// matches.
        /// </summary>
        private IEDFunction GetIEDFunction(string functionName, DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects.IEDUMObjectFactory factory)
        {
            IEDFunction iedFunc = null;
            foreach (IEDFunction f in factory.IEDUMObjects.IEDFunctions)
            {
                if (f.Name == functionName)
                {
                    iedFunc = f;
                    break;
                }
            }
            return iedFunc;
        }

        /// <summary>
        /// The password column is passed to the factory as read from the table.
        /// </summary>
        private void CreateUsers(DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects.IEDUMObjectFactory factory, DataTable dtUser)
        {
            foreach (DataRow drUser in dtUser.Rows)
            {
                if (drUser["fullName"] == null)
                {
                    factory.CreateUser(drUser["name"].ToString(), string.Empty, drUser["password"].ToString());
                }
                else
                {
                    factory.CreateUser(drUser["name"].ToString(), drUser["fullName"].ToString(), drUser["password"].ToString());
                }
            }
        }

        private void CreateUserPerGroup(DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects.IEDUMObjectFactory factory, DataTable dtUserPerGroup)
        {
            foreach (DataRow drUserPerGroup in dtUserPerGroup.Rows)
            {
                // UID and CID are upper-cased before lookup, and GetUser and GetGroup compare with
                // ordinal string equality. They therefore only match users and groups whose key or
                // name is stored in upper case. The CID value is compared against the group Name.
                User user = GetUser(drUserPerGroup["UID"].ToString().ToUpper(), factory);
                Group group = GetGroup(drUserPerGroup["CID"].ToString().ToUpper(), factory);
                if (group != null && user != null)
                {
                    factory.CreateRelation(group, user);
                }
            }
        }

        private void ResetCulture()
        {
            // The current culture is saved for the finally block, then the thread is switched to
            // the invariant culture, which is created from the empty name.
            _setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(String.Empty);
        }

        #endregion

        #region IIEDUMTypeDataBroker Members

        #region Public Properties

        /// <summary>
        /// Returns the maximum amount of binding in the Device.
        /// </summary>
        /// </value>A <see cref="System.int"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public int BindingMaxAmount
        {
            get
            {
                // All static-data properties read the first row of the UMTStaticData table. They
                // require a successful Initialize; before it, _dsStaticData is null.
                // Convert.ToInt32 throws FormatException on non-numeric text.
                return Convert.ToInt32(_dsStaticData.Tables["UMTStaticData"].Rows[0]["BindingMaxAmount"].ToString());
            }
        }

        /// <summary>
        /// Gets the Factory Master Password
        /// </summary>
        /// <value>A <see cref="System.string"/></value>
        /// <remarks>The value should come from release.com based on IED type model.</remarks>
        public string FactoryMasterPassword
        {
            get
            {
                return _dsStaticData.Tables["UMTStaticData"].Rows[0]["FactoryMasterPassword"].ToString();
            }
        }

        /// <summary>
        /// Gets the Factory Master Username
        /// </summary>
        /// <value>A <see cref="System.string"/></value>
        /// <remarks>The value should come from release.com based on IED type model.</remarks>
        public string FactoryMasterUserName
        {
            get
            {
                return _dsStaticData.Tables["UMTStaticData"].Rows[0]["FactoryMasterUserName"].ToString();
            }
        }

        /// <summary>
        /// Gets the flag to check if the Factory Settings are regenerateable
        /// </summary>
        /// <value>A <see cref="System.bool"/></value>
        /// <remarks>The value should come from release.com based on IED type model.</remarks>
        public bool FactorySettingsRegenerateable
        {
            get
            {
                // Convert.ToBoolean on a string accepts only "True" or "False", ignoring case; any
                // other text throws FormatException. The column is spelled "Regeneratable", unlike
                // the property name.
                return Convert.ToBoolean(_dsStaticData.Tables["UMTStaticData"].Rows[0]["FactorySettingsRegeneratable"].ToString());
            }
        }

        /// <summary>
        /// Gets the flag to check if the groups are fixed.
        /// </summary>
        /// <value>A <see cref="System.bool"/></value>
        /// <remarks>The value should come from release.com based on IED type model.</remarks>
        public bool FixedGroups
        {
            get
            {
                return Convert.ToBoolean(_dsStaticData.Tables["UMTStaticData"].Rows[0]["FixedGroups"].ToString());
            }
        }

        /// <summary>
        /// Gets the flag to check if the iedfunctions are fixed.
        /// </summary>
        /// <value>A <see cref="System.bool"/></value>
        /// <remarks>The value should come from release.com based on IED type model.</remarks>
        public bool FixedIEDFunctions
        {
            get
            {
                return Convert.ToBoolean(_dsStaticData.Tables["UMTStaticData"].Rows[0]["FixedIEDFunctions"].ToString());
            }
        }

        /// <summary>
        /// Method to generate factory settings for UMT tool.
        /// </summary>
        /// <value>A <see cref="System.void"/></value>
        /// <remarks>The data structures should come from release.com based on IED type model. 
        /// Refer to technical specifications of UMT tool for details on data structures.
        /// DO NOT use static data stored in PCMD tool.</remarks>
        public void GenerateFactorySettings(DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects.IEDUMObjectFactory factory)
        {
            try
            {
                // Switching to the invariant culture makes the conversions and table lookups
                // independent of the user's regional settings. An empty culture name means the
                // thread already runs invariant, so nothing is saved.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                // Groups and functions must exist on the factory before privilege definitions are
                // built. CreatePrivilegeDefinitions finds them through GetGroup and
                // GetIEDFunction, and rows whose group or function is not found are silently
                // skipped.
                CreateGroups(factory, _ds.Tables["Category"]);
                CreateIEDFunctions(factory, _ds.Tables["Privilege"]);
                CreatePrivilegeDefinitions(factory, _ds.Tables["PrivilegeDefinition"], _ds.Tables["Category"], _ds.Tables["Privilege"]);
            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error);
                throw ex;
            }
            finally
            {
                // The restore uses the last culture saved by ResetCulture, which may come from an
                // earlier call on this instance.
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
        }

        /// <summary>
        /// Gets the maximum length for the description of the group.
        /// </summary>
        /// <value>A <see cref="System.int"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public int GroupDescriptionMaxLength
        {
            get
            {
                return Convert.ToInt32(_dsStaticData.Tables["UMTStaticData"].Rows[0]["GroupDescriptionMaxLength"].ToString());
            }
        }

        /// <summary>
        /// Gets the maximum length for the name of the group.
        /// </summary>
        /// <value>A <see cref="System.int"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public int GroupNameMaxLength
        {
            get
            {
                return Convert.ToInt32(_dsStaticData.Tables["UMTStaticData"].Rows[0]["GroupNameMaxLength"].ToString());
            }
        }

        /// <summary>
        /// Gets the minimum length for the name of the group.
        /// </summary>
        /// <value>A <see cref="System.int"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public int GroupNameMinLength
        {
            get
            {
                return Convert.ToInt32(_dsStaticData.Tables["UMTStaticData"].Rows[0]["GroupNameMinLength"].ToString());
            }
        }

        /// <summary>
        /// Gets the Flag that the groups can be structured hierarchically.
        /// </summary>
        /// <value>A <see cref="System.bool"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public bool GroupsHierarchical
        {
            get
            {
                return Convert.ToBoolean(_dsStaticData.Tables["UMTStaticData"].Rows[0]["GroupsHierarchical"].ToString());
            }
        }

        /// <summary>
        /// Gets the maximum amount of groups in the Device.
        /// </summary>
        /// <value>A <see cref="System.int"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public int GroupsMaxAmount
        {
            get
            {
                return Convert.ToInt32(_dsStaticData.Tables["UMTStaticData"].Rows[0]["GroupsMaxAmount"].ToString());
            }
        }

        /// <summary>
        /// Gets the Flag that tells whether the IEDUMObjects can be read from IED.
        /// </summary>
        /// <value>A <see cref="System.bool"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public bool IEDUMObjectsReadableFromIED
        {
            get
            {
                return Convert.ToBoolean(_dsStaticData.Tables["UMTStaticData"].Rows[0]["IEDUMObjectsReadableFromIED"].ToString());
            }
        }

        /// <summary>
        /// Method to Initialize UMT type data for retrieving UMT factory settings.
        /// </summary>
        /// <value>A <see cref="System.void"/></value>
        public void Initialize(IPCMNavigatorStructureObject selectedObject)
        {
            string path = string.Empty;
            NativeLangSupport natLang = null;
            string currentCulture = string.Empty;
            // Any exception in these steps is logged and not rethrown, so Initialize never throws.
            // Fields not yet assigned keep their earlier values.
            try
            {
                natLang = new NativeLangSupport();

                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                _iedCaption = selectedObject.Caption;

                if (string.IsNullOrEmpty(currentCulture))
                {
                    currentCulture = natLang.GetCurrentCulture(selectedObject);
                }
                // The TDD location holds the UserDefinitions folder. The COM location supplies the
                // user-management file name through the key "Release.UserManagementFile".
                path = _sharedMethods.GetLocation(selectedObject, CPFileType.TDD);
                string releaseComPath = _sharedMethods.GetLocation(selectedObject, CPFileType.COM);
                string UMFile = _objUMTTypeData.GetFileName(releaseComPath, "Release.UserManagementFile");

                // The static limits come from the fixed file UMTStaticData.xml, while the
                // factory-setting tables come from the file named in the COM data.
                _dsStaticData = _objUMTTypeData.ReadXMLFile(path + Path.DirectorySeparatorChar + "UserDefinitions" + Path.DirectorySeparatorChar + "UMTStaticData.xml", "UMTStaticData");
                _ds = _objUMTTypeData.ReadXMLFile(path + Path.DirectorySeparatorChar + "UserDefinitions" + Path.DirectorySeparatorChar + UMFile, "UMT");

                // _nso is kept so the version 3 properties can build the data helper lazily if
                // Initialize did not get that far.
                _nso = selectedObject;
                _dataHelper = _sharedMethods.InitializeDataHelper(selectedObject);

            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error);
            }
            finally
            {
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
        }

        /// <summary>
        /// Gets the corresponding <see cref="DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects.AllowedCharacters"/>
        /// </summary>
        /// <value>A <see cref="DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects.AllowedCharacters"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects.AllowedCharacters PasswordAllowedCharacters
        {
            get
            {
                DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects.AllowedCharacters charactersAllowed = DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects.AllowedCharacters.Both;
                // Text other than the three listed values leaves the default Both.
                switch (_dsStaticData.Tables["UMTStaticData"].Rows[0]["PasswordAllowedCharacters"].ToString())
                {
                    case "Letters":
                        charactersAllowed = DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects.AllowedCharacters.Letters;
                        break;
                    case "Numbers":
                        charactersAllowed = DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects.AllowedCharacters.Numbers;
                        break;
                    case "Both":
                        charactersAllowed = DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects.AllowedCharacters.Both;
                        break;
                    default:
                        break;
                }
                return charactersAllowed;
            }
        }

        /// <summary>
        /// Gets the maximum length of password
        /// </summary>
        /// <value>A <see cref="System.int"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public int PasswordMaxLength
        {
            get
            {
                return Convert.ToInt32(_dsStaticData.Tables["UMTStaticData"].Rows[0]["PasswordMaxLength"].ToString());
            }
        }

        /// <summary>
        /// Gets the minimum length of password
        /// </summary>
        /// <value>A <see cref="System.int"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public int PasswordMinLength
        {
            get
            {
                return Convert.ToInt32(_dsStaticData.Tables["UMTStaticData"].Rows[0]["PasswordMinLength"].ToString());
            }
        }

        /// <summary>
        /// Gets the flag to check whether the password lifetime enabled.
        /// </summary>
        /// <value>A <see cref="System.bool"/></value>
        public bool PolicyEnabled
        {
            get
            {
                return Convert.ToBoolean(_dsStaticData.Tables["UMTStaticData"].Rows[0]["PolicyEnabled"].ToString());
            }
        }

        /// <summary>
        /// Gets the Flag to tell that the password lifetime is enforced in all selections.
        /// </summary>
        /// <value>A <see cref="System.bool"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public bool PolicyEnforcedAlways
        {
            get
            {
                return Convert.ToBoolean(_dsStaticData.Tables["UMTStaticData"].Rows[0]["PolicyEnforcedAlways"].ToString());
            }
        }

        /// <summary>
        /// Gets the Flag to check whether The PrivilegeDefinitions can be editable.
        /// </summary>
        /// <value>A <see cref="System.bool"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public bool PrivilegeDefinitionsEditable
        {
            get
            {
                return Convert.ToBoolean(_dsStaticData.Tables["UMTStaticData"].Rows[0]["PrivilegeDefinitionsEditable"].ToString());
            }
        }

        /// <summary>
        /// Gets the Flag to check whether Privilege to Read is used.
        /// </summary>
        /// <value>A <see cref="System.bool"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public bool PrivilegeReadInUse
        {
            get
            {
                return Convert.ToBoolean(_dsStaticData.Tables["UMTStaticData"].Rows[0]["PrivilegeReadInUse"].ToString());
            }
        }

        /// <summary>
        /// Gets the Flag to check whether Privilege to View is used.
        /// </summary>
        /// <value>A <see cref="System.bool"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public bool PrivilegeViewInUse
        {
            get
            {
                return Convert.ToBoolean(_dsStaticData.Tables["UMTStaticData"].Rows[0]["PrivilegeViewInUse"].ToString());
            }
        }

        /// <summary>
        /// Gets the Flag to check whether Privilege to Write is used.
        /// </summary>
        /// <value>A <see cref="System.bool"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public bool PrivilegeWriteInUse
        {
            get
            {
                return Convert.ToBoolean(_dsStaticData.Tables["UMTStaticData"].Rows[0]["PrivilegeWriteInUse"].ToString());
            }
        }

        /// <summary>
        /// Gets the Flag to check whether User's Fullname is used.
        /// </summary>
        /// <value>A <see cref="System.bool"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public bool UserFullNameInUse
        {
            get
            {
                return Convert.ToBoolean(_dsStaticData.Tables["UMTStaticData"].Rows[0]["UserFullNameInUse"].ToString());
            }
        }

        /// <summary>
        /// Gets the maximum length for the name of the user.
        /// </summary>
        /// <value>A <see cref="System.int"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public int UserFullNameMaxLength
        {
            get
            {
                return Convert.ToInt32(_dsStaticData.Tables["UMTStaticData"].Rows[0]["UserFullNameMaxLength"].ToString());
            }
        }

        /// <summary>
        /// Gets the minimum length for the name of the user.
        /// </summary>
        /// <value>A <see cref="System.int"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public int UserFullNameMinLength
        {
            get
            {
                return Convert.ToInt32(_dsStaticData.Tables["UMTStaticData"].Rows[0]["UserFullNameMinLength"].ToString());
            }
        }

        /// <summary>
        /// Gets the Enumerator of type <see cref="DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM.UserManagementPolicy"/>
        /// </summary>
        /// <value>A <see cref="UserManagementPolicy"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public UserManagementPolicy UserManagementPolicyDefinition
        {
            get
            {
                UserManagementPolicy userManagementPolicy = UserManagementPolicy.None;
                // Unrecognised text leaves the default None.
                switch (_dsStaticData.Tables["UMTStaticData"].Rows[0]["UserManagementPolicyDefinition"].ToString())
                {
                    case "None":
                        userManagementPolicy = UserManagementPolicy.None;
                        break;
                    case "FullUserManagement":
                        userManagementPolicy = UserManagementPolicy.FullUserManagement;
                        break;
                    case "PasswordProtection":
                        userManagementPolicy = UserManagementPolicy.PasswordProtection;
                        break;
                    default:
                        break;
                }

                return userManagementPolicy;
            }
        }

        /// <summary>
        /// Gets the maximum length for the name of the user.
        /// </summary>
        /// <value>A <see cref="System.int"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public int UserNameMaxLength
        {
            get
            {
                return Convert.ToInt32(_dsStaticData.Tables["UMTStaticData"].Rows[0]["UserNameMaxLength"].ToString());
            }
        }

        /// <summary>
        /// Gets the minimum length for the name of the user.
        /// </summary>
        /// <value>A <see cref="System.int"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public int UserNameMinLength
        {
            get
            {
                return Convert.ToInt32(_dsStaticData.Tables["UMTStaticData"].Rows[0]["UserNameMinLength"].ToString());
            }
        }

        /// <summary>
        /// Gets the maximum amount of users in the Device.
        /// </summary>
        /// <value>A <see cref="System.int"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public int UsersMaxAmount
        {
            get
            {
                return Convert.ToInt32(_dsStaticData.Tables["UMTStaticData"].Rows[0]["UsersMaxAmount"].ToString());
            }
        }

        #endregion

        #endregion

        #region IIEDUMTypeDataBroker_v2 Members

        /// <summary>
        /// Gets the Password to be stored in the device in the m defined CharacterEncoding format
        /// </summary>
        /// <value>A <see cref="DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM.CharacterEncoding"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM.CharacterEncoding PasswordEncoding
        {
            get
            {
                CharacterEncoding characterEncoding = CharacterEncoding.ASCII;
                // Unrecognised text leaves the default ASCII.
                switch (_dsStaticData.Tables["UMTStaticData"].Rows[0]["CharacterEncoding"].ToString())
                {
                    case "Unicode":
                        characterEncoding = CharacterEncoding.Unicode;
                        break;
                    case "ASCII":
                        characterEncoding = CharacterEncoding.ASCII;
                        break;
                    default:
                        break;
                }
                return characterEncoding;
            }
        }

        /// <summary>
        /// Gets the Username to be stored in the device in the m defined CharacterEncoding format
        /// </summary>
        /// <value>A <see cref="DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM.CharacterEncoding"/></value>
        /// <remarks>The value should 
        /// come from release.com based on IED type model.</remarks>
        public DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM.CharacterEncoding UserNameEncoding
        {
            get
            {
                CharacterEncoding characterEncoding = CharacterEncoding.ASCII;
                // User name and password encoding are read from the same CharacterEncoding column,
                // so they are always equal.
                switch (_dsStaticData.Tables["UMTStaticData"].Rows[0]["CharacterEncoding"].ToString())
                {
                    case "Unicode":
                        characterEncoding = CharacterEncoding.Unicode;
                        break;
                    case "ASCII":
                        characterEncoding = CharacterEncoding.ASCII;
                        break;
                    default:
                        break;
                }
                return characterEncoding;
            }
        }

        #endregion
        #region IIEDUMTypeDataBroker_v3 Members
        /// <summary>
        /// Checks whether CM command supported 
        /// </summary>
        /// <returns>Returns true if supported else false </returns>
        /// <remarks>If not supported, salve parameter window has to enable CM commands.</remarks>
        /// POSTCONDITION:Type file is read if initialize is already done else does nothing
        public bool AllowChangeSinglePassword
        {
            get
            {
                if (null == _dataHelper)
                {
                    // The helper is built on first use from the stored navigator object, which
                    // requires Initialize to have set _nso.
                    _dataHelper = _sharedMethods.InitializeDataHelper(_nso);
                }
                return _dataHelper.IsIEDCommandSupported;
            }
        }
        /// <summary>
        /// Returns 'allow user defined password policy' of end user mode for an swapped IED else returns false 
        /// </summary>
        /// <returns>Returns true or false based on 'allow user defined password policy' of end user mode 
        /// for an swapped IED else returns false </returns>        
        /// POSTCONDITION:Type file is read if initialize is already done else does nothing
        /// INV:None
        public bool AllowUserDefinablePasswordPolicy
        {
            get
            {
                if (null == _dataHelper)
                {
                    _dataHelper = _sharedMethods.InitializeDataHelper(_nso);
                }
                // Each honour and policy flag below is read from static data only when the device
                // supports the command; otherwise it is false regardless of the file.
                if (_dataHelper.IsIEDCommandSupported)
                {
                    return Convert.ToBoolean(_dsStaticData.Tables["UMTStaticData"].Rows[0]["AllowUserDefinablePasswordPolicy"].ToString());
                }

                return false;
            }
        }
        /// <summary>
        /// Indicates honorance of AllowedCharacters for an swapped IED
        /// </summary>
        /// <returns>Returns true or false based on honorance of AllowedCharacters </returns>
        /// <remarks>If allowChangeSinglePassword is true only any change in AllowedPassword characteristics happens 
        /// reflecting in IED.</remarks>
        /// POSTCONDITION:Type file is read if initialize is already done else does nothing
        /// INV:Returns property PasswordAllowedCharacters of 
        /// DRAVEVIO/PCM/PCVTT/UMT/Integration/IUMTTypeData.cs
        public bool HonorPasswordAllowedCharacters
        {
            get
            {
                if (null == _dataHelper)
                {
                    _dataHelper = _sharedMethods.InitializeDataHelper(_nso);
                }
                if (_dataHelper.IsIEDCommandSupported)
                {
                    return Convert.ToBoolean(_dsStaticData.Tables["UMTStaticData"].Rows[0]["HonorPasswordAllowedCharacters"].ToString());
                }

                return false;
            }
        }
        /// <summary>
        /// Indicates the honorance of PasswordEncoding for an swapped IED
        /// </summary>
        /// <returns>Returns true or false based on honorance of PasswordEncoding </returns>
        /// <remarks>If allowChangeSinglePassword is true only any change in PasswordEncoding happens reflecting IED.</remarks>
        /// POSTCONDITION:Type file is read if initialize is already done else does nothing
        /// INV:Returns property PasswordEncoding of 
        /// DRAVEVIO/PCM/PCVTT/UMT/Integration/IUMTTypeData.cs
        public bool HonorPasswordEncoding
        {
            get
            {
                if (null == _dataHelper)
                {
                    _dataHelper = _sharedMethods.InitializeDataHelper(_nso);
                }
                if (_dataHelper.IsIEDCommandSupported)
                {
                    return Convert.ToBoolean(_dsStaticData.Tables["UMTStaticData"].Rows[0]["HonorPasswordEncoding"].ToString());
                }

                return false;
            }
        }
        /// <summary>
        /// Indicates the honorance of PasswordMaxLength for an swapped IED
        /// </summary>
        /// <returns>Returns true or false based on honorance PasswordMaxLength </returns>
        /// <remarks>If allowChangeSinglePassword is true only any change in PasswordMaxLength happens reflecting in IED.</remarks>
        /// POSTCONDITION:Type file is read if initialize is already done else does nothing
        /// INV:Returns property PasswordMaxLength of 
        /// DRAVEVIO/PCM/PCVTT/UMT/Integration/IUMTTypeData.cs
        public bool HonorPasswordMaxLength
        {
            get
            {
                if (null == _dataHelper)
                {
                    _dataHelper = _sharedMethods.InitializeDataHelper(_nso);
                }
                if (_dataHelper.IsIEDCommandSupported)
                {
                    return Convert.ToBoolean(_dsStaticData.Tables["UMTStaticData"].Rows[0]["HonorPasswordMaxLength"].ToString());
                }

                return false;
            }
        }
        /// <summary>
        /// Indicates the honorance of PasswordMinLength for an swapped IED
        /// </summary>
        /// <returns>Returns true or false based on honorance PasswordMinLength </returns>
        /// <remarks>If allowChangeSinglePassword is true only any change in PasswordMinLength happens reflecting in IED.</remarks>
        /// POSTCONDITION:Type file is read if initialize is already done else does nothing
        /// INV:Returns property PasswordMinLength of 
        /// DRAVEVIO/PCM/PCVTT/UMT/Integration/IUMTTypeData.cs
        public bool HonorPasswordMinLength
        {
            get
            {
                if (null == _dataHelper)
                {
                    _dataHelper = _sharedMethods.InitializeDataHelper(_nso);
                }
                if (_dataHelper.IsIEDCommandSupported)
                {
                    return Convert.ToBoolean(_dsStaticData.Tables["UMTStaticData"].Rows[0]["HonorPasswordMinLength"].ToString());
                }

                return false;
            }
        }
        /// <summary>
        /// Returns password lifetime supported of end user mode for an swapped IED else returns false 
        /// </summary>
        /// <returns>Returns true or false based on password lifetime supported of end user mode 
        /// for an swapped IED else returns false </returns>        
        /// POSTCONDITION:Type file is read if initialize is already done else does nothing
        /// INV:None
        public bool PasswordLifetimeSupported
        {
            get
            {
                if (null == _dataHelper)
                {
                    _dataHelper = _sharedMethods.InitializeDataHelper(_nso);
                }
                if (_dataHelper.IsIEDCommandSupported)
                {
                    return Convert.ToBoolean(_dsStaticData.Tables["UMTStaticData"].Rows[0]["PasswordLifetimeSupported"].ToString());
                }

                return false;
            }
        }

        /// <summary>
        /// Checks whether CM command supported 
        /// </summary>
        /// <returns>Returns true if not supported else false </returns>
        /// POSTCONDITION:Type file is read if initialize is already done else does nothing
        public bool HashedPasswords
        {
            get
            {
                if (null == _dataHelper)
                {
                    _dataHelper = _sharedMethods.InitializeDataHelper(_nso);
                }
                // This is always the inverse of AllowChangeSinglePassword: passwords count as
                // hashed exactly when the command is not supported.
                return !(_dataHelper.IsIEDCommandSupported);
            }
        }
        #endregion IIEDUMTypeDataBroker_v3
    }
}
