-- Relay stand-in (stubs/ied): SEED of the relay's "actlog" database: two audit-log entries.
INSERT INTO SecurityLog (SeqNr, EventId, UserName, Severity, Service, Action, Time, State, ExtraInfo) VALUES
    (1, 1110, 'Administrator', 6, 'FTP',  'Login',  'UTC 2026-12-01 08:00:00.000', 'Success', ''),
    (2, 1120, 'Administrator', 6, 'FTP',  'Logout', 'UTC 2026-12-01 08:05:00.000', 'Success', '');
