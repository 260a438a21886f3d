-- Relay stand-in (stubs/ied): stands in for the relay's "vardata" database (configuration and
-- parameter data). Tables, columns and keys as the package uses them: keys from 006
-- ProtocolTypes/IEDMetaData.cs, columns from the SQL text and AutoSQLGen row calls in 010
-- (CPDA*Facade, CPCMTFacade, CPCommonHelperFacade, ...), CMT.Dispatcher, CommonRW.Dispatcher, InstanceData, LCT, MTEVT, SCLDS, VALBERIX, 027.
-- Names are unquoted (folded to lower case), so the package's mixed-case SQL finds them; result
-- columns come back in the case declared here through db/case_proxy.py.
-- Column order matters where the package inserts rows by position (InsertOneRow).
-- Every table has a primary key: OdbcCommandBuilder needs one to build its UPDATE/DELETE.

-- Parameters by object attribute OID (the relay's identity, settings, site info, checksums ...)
CREATE TABLE ObjParams (
    ObjAttrOid  text PRIMARY KEY,
    ParamValue  text
);

-- Setting-group dependent parameters (CPDataAccess CPDAPSTInstanceDataFacade)
CREATE TABLE ObjSettings (
    ObjOid        text,
    SettingGroup  integer,
    LineId        integer,
    SetValue      text,
    PRIMARY KEY (ObjOid, SettingGroup, LineId)
);

-- Application objects (CPDataAccess CPDAInstanceFacade: INSERT INTO RTObjects(AppId,ObjType,InstId,ExecOrder))
CREATE TABLE RTObjects (
    AppId      text,
    ObjType    text,
    InstId     integer,
    ExecOrder  integer,
    PRIMARY KEY (AppId, ObjType, InstId)
);

-- Signal connections (CPDataAccess CPDAAppConfigFacade.WriteConnections(objOid, lineID, sourceID))
CREATE TABLE RTConnections (
    ObjOid     text,
    LineId     integer,
    SourceOid  text,
    PRIMARY KEY (ObjOid, LineId)
);

-- Program organisation units (CPDAAppConfigFacade.WritePOUInfo: appId, type, pouId, objOid)
CREATE TABLE POUInfo (
    AppId      text,
    TypeIndex  integer,
    POUId      integer,
    ObjOid     text,
    PRIMARY KEY (AppId, TypeIndex, POUId, ObjOid)
);

-- Visibility flags (CPDAAppConfigFacade.WriteVisibility: oid, flagBits, typeIndex)
CREATE TABLE VisibilityInfo (
    Oid        text,
    FlagBits   integer,
    TypeIndex  integer,
    PRIMARY KEY (Oid, TypeIndex)
);

-- Worksheets (CPDAAppConfigFacade.WriteWorkSheetInfo: worksheetId, worksheetGuid, name)
CREATE TABLE WorksheetInfo (
    WorksheetId    integer PRIMARY KEY,
    WorksheetGuid  text,
    Name           text
);

-- Objects per worksheet (CPDAAppConfigFacade.WriteWorkSheetObject: worksheetId, objOid, type)
CREATE TABLE WorksheetObjects (
    WorksheetId  integer,
    ObjOid       text,
    TypeIndex    integer,
    PRIMARY KEY (WorksheetId, ObjOid, TypeIndex)
);

-- DNP3 point list (CPDataAccess CPCMTFacade.AddSignalPointList: pointListKey, pointType, attribOID, 0)
CREATE TABLE Dnp3PointList (
    SignalKey         integer PRIMARY KEY,
    PointType         integer,
    ObjAttrOid        text,
    OidToHandleRowId  integer
);

-- DNP3 points per master (CPCMTFacade.AddMasterPointList, 13 values by position)
CREATE TABLE Dnp3MasterPointList (
    MasterId          integer,
    PointListKey      integer,
    PointIndex        integer,
    Class             integer,
    Equation          integer,
    DestRegSize       integer,
    Justification     integer,
    ByteSwap          integer,
    MinSourceVal      double precision,
    MaxSourceVal      double precision,
    MinDestVal        integer,
    MaxDestVal        integer,
    OidToHandleRowId  integer,
    PRIMARY KEY (MasterId, PointListKey)
);

-- Relay users (CPDataAccess CPDAUMTInstanceDataFacade.WriteUsers: uid, account, fullname, description, password)
CREATE TABLE Users (
    UID          integer PRIMARY KEY,
    Account      text,
    FullName     text,
    Description  text,
    Password     text
);

-- Categories of each user (CPDAUMTInstanceDataFacade.WriteCategoriesPerUser: uid, cid)
CREATE TABLE CategoriesPerUser (
    UID  integer,
    CID  integer,
    PRIMARY KEY (UID, CID)
);

-- Privileges of each category (CPDataAccess CPDAAuthorityFacade.GetCategoryDefinitions: CID, PID)
CREATE TABLE CategoryDefinitions (
    CID  integer,
    PID  integer,
    PRIMARY KEY (CID, PID)
);

-- Display (single-line diagram) pages and their parts (CPDataAccess CPDAGDEFacade, read in VALBERIX)
CREATE TABLE PageTab (
    PageId        bigint PRIMARY KEY,
    PageType      integer,
    CaptionStrId  bigint
);

CREATE TABLE ContTab (
    ContId        bigint PRIMARY KEY,
    PageId        bigint,
    SortIdx       bigint,
    XPos          integer,
    YPos          integer,
    Width         integer,
    Height        integer,
    CaptionStrId  bigint
);

CREATE TABLE SymTab (
    SymId           bigint PRIMARY KEY,
    ContId          bigint,
    SortIdx         bigint,
    XPos            integer,
    YPos            integer,
    SymType         integer,
    SymOrientation  integer,
    SymSize         integer,
    LabelStrId      bigint,
    LabelXPos       integer,
    LabelYPos       integer,
    AttrGrpId       bigint
);

CREATE TABLE SymLineTab (
    FromSymId  bigint,
    FromXPos   integer,
    FromYPos   integer,
    ToSymId    bigint,
    ToXPos     integer,
    ToYPos     integer,
    Width      integer,
    PRIMARY KEY (FromSymId, FromXPos, FromYPos, ToSymId, ToXPos, ToYPos)
);

CREATE TABLE MeasurandTab (
    SymId           bigint PRIMARY KEY,
    ValueXPos       integer,
    ValueYPos       integer,
    FormatStrId     bigint,
    UnitStrId       bigint,
    ScaleFactorStr  text
);

CREATE TABLE SldStringTab (
    StrId   bigint PRIMARY KEY,
    FontId  bigint,
    Str     text
);

-- Attribute groups of display symbols (VALBERIX reads attrGrpId, compOidStr, attrOidStr)
CREATE TABLE AttrGrpTab (
    AttrGrpId   bigint,
    AttrIdx     bigint,
    CompOidStr  text,
    AttrOidStr  text,
    PRIMARY KEY (AttrGrpId, AttrIdx)
);

-- Commands to the relay (CPDataAccess CPDADebugFacade: UPDATE IEDCommand SET Data = .. WHERE ObjOid = ..
-- AND AttrOid = ..; then polls Result until it reads 0). ObjOid/AttrOid are the first and last
-- three parts of an //IEDCommands/IEDCommand/@AttrOID of the IED description file.
CREATE TABLE IEDCommand (
    ObjOid   text,
    AttrOid  text,
    Data     text,
    Result   integer,
    PRIMARY KEY (ObjOid, AttrOid)
);

-- The relay carries out a command written to IEDCommand and reports it done (Result 0).
CREATE FUNCTION iedcommand_done() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
    NEW.Result := 0;
    RETURN NEW;
END $$;

CREATE TRIGGER iedcommand_done BEFORE UPDATE OF Data ON IEDCommand
    FOR EACH ROW EXECUTE FUNCTION iedcommand_done();
