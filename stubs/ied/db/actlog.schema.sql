-- Relay stand-in (stubs/ied): stands in for the relay's "actlog" database (user activity / audit
-- log). Columns as CPDataAccess CPDADebugFacade (SELECT * FROM SecurityLog) and MTEVT UAL
-- UALDispatcher.FillAuditLogEvents read them. Time is text whose first four characters the
-- package drops before parsing the date.

CREATE TABLE SecurityLog (
    SeqNr      integer PRIMARY KEY,
    EventId    integer,
    UserName   text,
    Severity   integer,
    Service    text,
    Action     text,
    Time       text,
    State      text,
    ExtraInfo  text
);
