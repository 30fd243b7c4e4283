-- The schema the report forms' SQL needs on PostgreSQL.
CREATE SCHEMA lab;

CREATE TABLE lab.SONUC (
    PK_SONUC  numeric PRIMARY KEY,
    PRINTED   integer NOT NULL DEFAULT 0,
    PRINTDATE timestamp,
    PRINTKUL  numeric,
    PRINTTIME varchar(20)
);

CREATE TABLE lab.LANGUAGE (
    ADI       varchar(250) PRIMARY KEY,
    INGILIZCE varchar(250)
);

-- The forms' SQL is SQL Server's and calls GETDATE().
CREATE FUNCTION getdate() RETURNS timestamp AS 'SELECT localtimestamp' LANGUAGE sql;
