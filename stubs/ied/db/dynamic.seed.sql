-- Relay stand-in (stubs/ied): SEED of the relay's "dynamic" database: present signal values the
-- relay answers monitoring requests with. ALIGN WITH ConnPack: Object/Attribute as the package
-- sends them (function block OID and signal attribute OID from the type data).
INSERT INTO LiveValues (Object, Attribute, Data) VALUES
    ('Prot.PTOC.1', 'OUT.1.Value', '0'),
    ('Prot.PTOC.1', 'OUT.2.Value', '1'),
    ('Meas.MMXU.1', 'OUT.1.Value', '230.5');

-- Relay stand-in: the relay's test-mode switch (IED description //IEDInfos/IEDStatuses/IEDStatus
-- TestMode = Sys.TestMode.1.PARAM.1.Value; 1 = test mode on, forcing allowed).
INSERT INTO LiveValues (Object, Attribute, Data) VALUES
    ('Sys.TestMode.1', 'PARAM.1.Value', '1');

-- Relay stand-in: system events in the relay's 40 system-event slots (ConnPack/EventDefinitions/
-- FDR_SystemEvents.xml: Sys.Event.1.PARAM.<n>.Value); slots without a row are empty. Data in the
-- relay's form "yy-MM-dd HH.mm;ss.fff <name> <On|Off|Changed>".
INSERT INTO LiveValues (Object, Attribute, Data) VALUES
    ('Sys.Event.1', 'PARAM.1.Value', '26-12-01 08.00;05.120 Configuration changed Changed'),
    ('Sys.Event.1', 'PARAM.2.Value', '26-12-01 08.14;59.870 Time synchronisation error On'),
    ('Sys.Event.1', 'PARAM.3.Value', '26-12-01 08.16;02.004 Time synchronisation error Off');

-- Relay stand-in: present values of the signals the signal monitoring (MTEVT) asks for: object
-- <AppId>.<FuncOID>.<instance>, attribute = the signal's AttribOID of ConnPack/TypeDefinitions
-- (function block OCB 1 of application 1; the IO8 card in slot 1).
INSERT INTO LiveValues (Object, Attribute, Data) VALUES
    ('1.OCB.1', 'IN.1.Source', '0'),
    ('1.OCB.1', 'OUT.1.Value', '0'),
    ('1.OCB.1', 'OUT.2.Value', '1'),
    ('1.IO8.1', 'IO8.BI1', '1'),
    ('1.IO8.1', 'IO8.BI2', '0'),
    ('1.IO8.1', 'IO8.BO1', '0');
