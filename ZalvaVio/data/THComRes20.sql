-- The THComRes20.mdb catalog that THComResModal reads, in its plainest working form.
-- Here an .mdb file is an SQLite file (see the Access ODBC driver stand-in):
--     sqlite3 FOLDER/THComRes20.mdb < ZalvaVio/data/THComRes20.sql
-- ResDBPrptys: where a resource's data lives. TheType 2 = SQL Server, 3 = Oracle, other = ODBC
-- (DBLink is the connection string; DBName, DBUser and DBPWD rebuild an Access one on failure).
CREATE TABLE ResDBPrptys (ResID INTEGER PRIMARY KEY, DBLink TEXT, TheType INTEGER, DBName TEXT, DBUser TEXT, DBPWD TEXT);
-- ResTablePrptys: a resource. Fields "*" reads the table Name, any other value is the whole
-- select; OrderFields ("" or "*" for none) and PicField ("0" for none) are field names.
CREATE TABLE ResTablePrptys (ResID INTEGER PRIMARY KEY, DBID INTEGER REFERENCES ResDBPrptys (ResID), TableType INTEGER, SourceFilterID INTEGER, Name TEXT, LinkTable TEXT, Fields TEXT, OrderFields TEXT, PicField TEXT);
-- Filter: a whole select, or a condition spliced into the resource's select, run on SelDBLink
-- (DBType as TheType).
CREATE TABLE Filter (ID INTEGER PRIMARY KEY, SQLStatement TEXT, SelDBLink TEXT, DBType INTEGER);
