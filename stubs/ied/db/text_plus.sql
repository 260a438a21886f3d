-- Relay stand-in (stubs/ied): stands in for the relay's database engine, which joins strings
-- with '+' (the package sends e.g. SELECT (Object+'~'+Attribute) AS "Key" ...).
-- Loaded into each of the four databases before its schema.
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
