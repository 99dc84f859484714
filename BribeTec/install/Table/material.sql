-- The material table that the weight, quick-fill and check functions read.
-- PostgreSQL (the Oracle stand-in; the owner HG is a schema):
--     psql -h 127.0.0.1 -p 55432 -U hg orcl -c "create schema if not exists hg"
--     PGOPTIONS=--search_path=hg psql -h 127.0.0.1 -p 55432 -U hg orcl -f material.sql
-- An .mdb file (an SQLite file here): sqlite3 Support/material.mdb < material.sql
-- LBBM is the category (a Board or Tube prefix), LLZL the theory weight (per square metre for
-- a plate, per metre for a tube, per piece otherwise); a code is usable when STATUS and
-- HBC_USABLE start with 1, and valid when STATE is 0.
CREATE TABLE MATERIAL (
    CLDM VARCHAR(40),
    CLMC VARCHAR(100),
    GG VARCHAR(100),
    LBBM VARCHAR(20),
    STATUS VARCHAR(4),
    HBC_USABLE VARCHAR(4),
    STATE VARCHAR(4),
    LLZL NUMERIC(12, 4),
    DMGEN VARCHAR(40)
);
