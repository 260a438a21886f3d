-- Relay stand-in (stubs/ied): SEED of the relay's "dynamic" database: present signal values the
-- relay answers monitoring requests with. ALIGN WITH ConnPack: Object/Attribute as the package
-- sends them (function block OID and signal attribute OID from the type data).
INSERT INTO LiveValues (Object, Attribute, Data) VALUES
    ('Prot.PTOC.1', 'OUT.1.Value', '0'),
    ('Prot.PTOC.1', 'OUT.2.Value', '1'),
    ('Meas.MMXU.1', 'OUT.1.Value', '230.5');
