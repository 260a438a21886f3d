-- Relay stand-in (stubs/ied): stands in for the relay's "runtime" database (process event list).
-- Columns as CPDataAccess CPDADebugFacade and MTEVT EventViewer use them:
-- SELECT * FROM EventList WHERE Channel <>-1; SELECT InputSignal,Value,Time FROM EventList WHERE
-- "Key" between ..; SELECT * FROM EventListInfo (StartEventListKey, NextEventListKey).
-- "Key" is quoted in the package's SQL, so it is created quoted. Time is text whose first four
-- characters the package drops before parsing the date.

CREATE TABLE EventList (
    "Key"        integer PRIMARY KEY,
    Channel      integer,
    InputSignal  text,
    Value        text,
    Time         text
);

CREATE TABLE EventListInfo (
    StartEventListKey  integer,
    NextEventListKey   integer
);
