-- Relay stand-in (stubs/ied): SEED of the relay's "vardata" database: one small, consistent relay.
-- ============================================================================================
-- ALIGN WITH ConnPack: the IED description file's //ConnPack/Element rows name the OIDs below
-- (Name -> Value). The values here must match what the package holds for the relay type:
--   IED.Name                -> Sys.TermId.1.PARAM.9.Value     'FDR'     (relay type, //IEDVersion/IED/@Name)
--   IED.Version             -> Sys.TermId.1.PARAM.1.Value     '1.2'     (relay version, @TerminalVersion)
--   IED.Revision            -> Sys.ProdInfo.1.PARAM.3.Value   'A'
--   IED.TechnicalKey        -> Conf.IEC61850.1.PARAM.1.Value  'RLY_A1'  (= Dso SCLTechnicalKey,
--                                                          and the .cid name in IEC61850.zip)
--   IED.DefaultTechnicalKey    (a value, no OID)             'TEMPLATE'
--   IED.SerialNumber        -> Sys.ProdInfo.1.Param.0.Value   '1000001'
--   IED.OrderCode           -> Sys.ProdInfo.1.Param.1.Value   'FDRA01S1LNNNNNNNNN' (variant list's OrderCode)
--   IED.FirmwareVersion     -> SYS.IEDVersions.1.SW.3.1       '1.0.0.1'
--   IED.TemplateIdentifier  -> Sys.CfgIdent.1.PARAM.1.Value   'RLY_A_TEMPLATE_1'
--   AppConfig.ModificationTimeParam -> Conf.AppConfig.1.PARAM.1.Value  '2026-12-01 08:00:00'
--   61850.ProtocolEdition   -> Conf.IEC61850.1.PARAM.2.Value  '2'
--   IEC61850.CheckSumParam  -> Conf.SAFEFILECOPY.1.PARAM.1.Value
--   ACT.CheckSumParam       -> Conf.SAFEFILECOPY.1.PARAM.0.Value  (the package's default)
--   ACT.GraphicalFileName   -> Conf.SAFEFILECOPY.1.PARAM.3.Value  'actgraphical.zip' (default;
--                                                          the file is ftp/Active/actgraphical.zip)
--   //IEDCommands/IEDCommand @AttrOID = <ObjOid>.<AttrOid> of an IEDCommand row below, e.g.
--     DeleteRec  Sys.DRCmd.1.PARAM.1.Value   ClearLED   Sys.DRCmd.1.PARAM.2.Value
--     ManualTrig Sys.DRCmd.1.PARAM.3.Value   ClearAllSystemEvents Sys.EvtCmd.1.PARAM.1.Value
-- The other OIDs below are fixed in the package's code (CPDataAccess CPDALCTFacade, CPDAPSTInstanceData-
-- Facade, CPDAGDEFacade). OIDs are compared case-insensitively by the package's DataTable
-- filters, so no two OIDs here may differ only in case.
-- ============================================================================================

INSERT INTO ObjParams (ObjAttrOid, ParamValue) VALUES
    ('Sys.TermId.1.PARAM.9.Value',        'FDR'),
    ('Sys.TermId.1.PARAM.1.Value',        '1.2'),
    ('Sys.ProdInfo.1.PARAM.3.Value',      'A'),
    ('Conf.IEC61850.1.PARAM.1.Value',     'RLY_A1'),
    ('Sys.ProdInfo.1.Param.0.Value',      '1000001'),
    ('Sys.ProdInfo.1.Param.1.Value',      'FDRA01S1LNNNNNNNNN'),
    ('Sys.ProdInfo.1.Param.2.Value',      '2026-01-15'),
    ('Sys.ProdInfo.1.Param.5.Value',      'A'),
    ('SYS.IEDVersions.1.SW.3.1',          '1.0.0.1'),
    ('SYS.IEDVersions.1.SW.3.2',          '2026-01-10'),
    ('Sys.CfgIdent.1.PARAM.1.Value',      'RLY_A_TEMPLATE_1'),
    ('Conf.AppConfig.1.PARAM.1.Value',    '2026-12-01 08:00:00'),
    ('Conf.IEC61850.1.PARAM.2.Value',     '2'),
    ('Conf.SAFEFILECOPY.1.PARAM.0.Value', ''),
    ('Conf.SAFEFILECOPY.1.PARAM.1.Value', ''),
    ('Conf.SAFEFILECOPY.1.PARAM.3.Value', 'actgraphical.zip'),
    ('Sys.SGC.1.PARAM.1.Value',           '6'),
    ('Conf.HMI.1.Param.14.Value',         '0'),
    ('Sys.HWCFG.1.Housing.Value',         '1'),
    ('Sys.HWCFG.1.Display.Value',         '1'),
    ('Sys.CustomerInfo.1.Param.0.Value',  ''),
    ('Sys.CustomerInfo.1.Param.1.Value',  ''),
    ('Sys.CustomerInfo.1.Param.2.Value',  ''),
    ('Sys.CustomerInfo.1.Param.3.Value',  ''),
    ('Sys.CustomerInfo.1.Param.4.Value',  ''),
    ('Sys.CustomerInfo.1.Param.5.Value',  ''),
    ('Sys.CustomerInfo.1.Param.6.Value',  ''),
    ('Prot.PTOC.1.PARAM.1.Value',         '1.50'),
    ('Prot.PTOC.1.PARAM.2.Value',         '0.20');

-- A setting-group dependent parameter (ObjOid.<attr>.<LineId>) in groups 1 and 2
INSERT INTO ObjSettings (ObjOid, SettingGroup, LineId, SetValue) VALUES
    ('Prot.PTOC.1', 1, 1, '1.50'),
    ('Prot.PTOC.1', 2, 1, '2.00');

INSERT INTO WorksheetInfo (WorksheetId, WorksheetGuid, Name) VALUES
    (0, '00000000-0000-0000-0000-000000000001', 'Default');

-- Relay stand-in (application configuration, VALBERIX): the relay's application 1 places OCB 1 and 2 on
-- the default worksheet, visible (POU 2); OCB 1's OP (OUT.1.Value) drives OCB 2's BLOCK input (line 1,
-- IN.1.Source): RTConnections holds the receiving object and line, and the source's address.
INSERT INTO WorksheetObjects (WorksheetId, ObjOid, TypeIndex) VALUES
    (0, '1.OCB.1', 0),
    (0, '1.OCB.2', 0);
INSERT INTO POUInfo (AppId, TypeIndex, POUId, ObjOid) VALUES
    ('1', 0, 2, '1.OCB.1'),
    ('1', 0, 2, '1.OCB.2');
INSERT INTO VisibilityInfo (Oid, FlagBits, TypeIndex) VALUES
    ('1.OCB.1', 1, 0),
    ('1.OCB.2', 1, 0);
INSERT INTO RTConnections (ObjOid, LineId, SourceOid) VALUES
    ('1.OCB.2', 1, '1.OCB.1.OUT.1.Value');

INSERT INTO Users (UID, Account, FullName, Description, Password) VALUES
    (1, 'Administrator', 'Administrator', 'Relay administrator', 'Administrator');

INSERT INTO CategoriesPerUser (UID, CID) VALUES (1, 1);

INSERT INTO CategoryDefinitions (CID, PID) VALUES (1, 1);

INSERT INTO IEDCommand (ObjOid, AttrOid, Data, Result) VALUES
    ('Sys.DRCmd.1',  'PARAM.1.Value', '0', 0),
    ('Sys.DRCmd.1',  'PARAM.2.Value', '0', 0),
    ('Sys.DRCmd.1',  'PARAM.3.Value', '0', 0),
    ('Sys.EvtCmd.1', 'PARAM.1.Value', '0', 0);

-- Relay stand-in: forcing in test mode (MTEVT monitoring): the value attribute and the force
-- attribute (ForceAttribOID of ConnPack/TypeDefinitions) of the forceable signal OCB.OP of function
-- block 1.OCB.1.
INSERT INTO IEDCommand (ObjOid, AttrOid, Data, Result) VALUES
    ('1.OCB.1', 'OUT.1.Value', '0', 0),
    ('1.OCB.1', 'OCB.OP.Force', '0', 0);

-- Relay stand-in: licence flags of the relay (IED compare, IEDCompare): software flags Sys.FLAGS.* and
-- installed hardware Sys.HWCFG.*.FSEL.* as the IED description's OrderOptions name them.
INSERT INTO ObjParams (ObjAttrOid, ParamValue) VALUES
    ('Sys.FLAGS.1.PARAM.1.Value', '1'),
    ('Sys.FLAGS.1.PARAM.2.Value', '1'),
    ('Sys.HWCFG.100.FSEL.0.Value', '1'),
    -- the installed module's slot (the housing's slot name, the slot after the 'p') and its option link
    -- (the slot's internal number = 3rd part)
    ('Sys.HWCFG.100.PARAM.0.Value', 'ap100'),
    ('Sys.HWCFG.100.CFG.1.LINK', 'IO8.V.100');

-- Relay stand-in (display configuration, VALBERIX): the local HMI's one page with one container holding a
-- measurand symbol (OCB 1 output OP) linked by a line to a second symbol; captions in SldStringTab.
INSERT INTO PageTab (PageId, PageType, CaptionStrId) VALUES (1, 0, 10);
INSERT INTO ContTab (ContId, PageId, SortIdx, XPos, YPos, Width, Height, CaptionStrId) VALUES (1, 1, 0, 0, 0, 128, 64, 11);
INSERT INTO SymTab (SymId, ContId, SortIdx, XPos, YPos, SymType, SymOrientation, SymSize, LabelStrId, LabelXPos, LabelYPos, AttrGrpId) VALUES
    (1, 1, 0, 10, 10, 1, 0, 16, 12, 10, 2, 1),
    (2, 1, 1, 60, 10, 0, 1, 16, 15, 60, 2, 0);
INSERT INTO MeasurandTab (SymId, ValueXPos, ValueYPos, FormatStrId, UnitStrId, ScaleFactorStr) VALUES (1, 40, 10, 13, 14, '1.0');
INSERT INTO SymLineTab (FromSymId, FromXPos, FromYPos, ToSymId, ToXPos, ToYPos, Width) VALUES (1, 26, 18, 2, 60, 18, 1);
INSERT INTO SldStringTab (StrId, FontId, Str) VALUES
    (10, 0, 'Main'), (11, 0, 'Feeder'), (12, 0, 'Trip'), (13, 0, '%5.1f'), (14, 0, 'A'), (15, 0, 'Breaker');
INSERT INTO AttrGrpTab (AttrGrpId, AttrIdx, CompOidStr, AttrOidStr) VALUES (1, 0, '1.OCB.1', 'out.OP');
