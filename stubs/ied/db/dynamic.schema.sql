-- Relay stand-in (stubs/ied): stands in for the relay's "dynamic" database (signal monitoring and
-- forcing, system events). Columns as CPDataAccess CPDADebugFacade uses them:
-- INSERT INTO ObjAttrMonitor (ClientKey,Object,Attribute,Action,UserTag[,ClientInfo]) ...;
-- SELECT (Object+'~'+Attribute) as "Key",Result,Data FROM ObjAttrMonitor WHERE ClientKey=..
-- A client key is reserved with a row (key,'0','0'); a second insert of it must fail.

CREATE TABLE ObjAttrMonitor (
    ClientKey   integer,
    Object      text,
    Attribute   text,
    Action      text,
    UserTag     integer,
    ClientInfo  text,
    Result      integer,
    Data        text,
    PRIMARY KEY (ClientKey, Object, Attribute)
);

-- The relay's present signal values, from which it answers a monitoring request (the stand-in's
-- own state; the package never reads this table).
CREATE TABLE LiveValues (
    Object     text,
    Attribute  text,
    Data       text,
    PRIMARY KEY (Object, Attribute)
);

-- On each monitoring request the relay fills Result (0 = value present, 1 = unknown signal)
-- and Data with the signal's present value.
CREATE FUNCTION objattrmonitor_answer() RETURNS trigger LANGUAGE plpgsql AS $$
DECLARE
    v text;
BEGIN
    SELECT l.Data INTO v FROM LiveValues l WHERE l.Object = NEW.Object AND l.Attribute = NEW.Attribute;
    IF FOUND THEN
        NEW.Result := 0;
        NEW.Data := v;
    ELSE
        NEW.Result := 1;
    END IF;
    RETURN NEW;
END $$;

CREATE TRIGGER objattrmonitor_answer BEFORE INSERT ON ObjAttrMonitor
    FOR EACH ROW EXECUTE FUNCTION objattrmonitor_answer();
