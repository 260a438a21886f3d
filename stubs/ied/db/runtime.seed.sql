-- Relay stand-in (stubs/ied): SEED of the relay's "runtime" database: three process events.
-- EventListInfo gives the ring of keys: the first stored key and the key the next event gets.
INSERT INTO EventList ("Key", Channel, InputSignal, Value, Time) VALUES
    (1, 1, 'PTOC1_START', '1', 'UTC 2026-12-01 08:15:30.125'),
    (2, 1, 'PTOC1_TRIP',  '1', 'UTC 2026-12-01 08:15:30.325'),
    (3, 1, 'PTOC1_START', '0', 'UTC 2026-12-01 08:15:31.010');

INSERT INTO EventListInfo (StartEventListKey, NextEventListKey) VALUES (1, 4);
