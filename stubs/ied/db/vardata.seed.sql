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
--   IED.OrderCode           -> Sys.ProdInfo.1.Param.1.Value   'RLY_A-1000'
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
-- The other OIDs below are fixed in the package's code (010 CPDALCTFacade, CPDAPSTInstanceData-
-- Facade, CPDAGDEFacade). OIDs are compared case-insensitively by the package's DataTable
-- filters, so no two OIDs here may differ only in case.
-- ============================================================================================

INSERT INTO ObjParams (ObjAttrOid, ParamValue) VALUES
    ('Sys.TermId.1.PARAM.9.Value',        'FDR'),
    ('Sys.TermId.1.PARAM.1.Value',        '1.2'),
    ('Sys.ProdInfo.1.PARAM.3.Value',      'A'),
    ('Conf.IEC61850.1.PARAM.1.Value',     'RLY_A1'),
    ('Sys.ProdInfo.1.Param.0.Value',      '1000001'),
    ('Sys.ProdInfo.1.Param.1.Value',      'RLY_A-1000'),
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

INSERT INTO Users (UID, Account, FullName, Description, Password) VALUES
    (1, 'Administrator', 'Administrator', 'Relay administrator', 'Administrator');

INSERT INTO CategoriesPerUser (UID, CID) VALUES (1, 1);

INSERT INTO CategoryDefinitions (CID, PID) VALUES (1, 1);

INSERT INTO IEDCommand (ObjOid, AttrOid, Data, Result) VALUES
    ('Sys.DRCmd.1',  'PARAM.1.Value', '0', 0),
    ('Sys.DRCmd.1',  'PARAM.2.Value', '0', 0),
    ('Sys.DRCmd.1',  'PARAM.3.Value', '0', 0),
    ('Sys.EvtCmd.1', 'PARAM.1.Value', '0', 0);

-- Relay stand-in: forcing in test mode (020 monitoring): the value attribute and the force
-- attribute (ForceAttribOID of ConnPack/TypeDefinitions) of the forceable signal OCB.OP of function
-- block 1.OCB.1.
INSERT INTO IEDCommand (ObjOid, AttrOid, Data, Result) VALUES
    ('1.OCB.1', 'OCB.OP', '0', 0),
    ('1.OCB.1', 'OCB.OP.Force', '0', 0);

-- Relay stand-in: licence flags of the relay (IED compare, 014): software flags Sys.FLAGS.* and
-- installed hardware Sys.HWCFG.*.FSEL.* as the IED description's OrderOptions name them.
INSERT INTO ObjParams (ObjAttrOid, ParamValue) VALUES
    ('Sys.FLAGS.1.PARAM.1.Value', '1'),
    ('Sys.FLAGS.1.PARAM.2.Value', '1'),
    ('Sys.HWCFG.1.FSEL.1.Value', '1');
