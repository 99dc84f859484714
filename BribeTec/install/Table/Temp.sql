-- Table\Temp.mdb, the parts list that Lsp_SortTargetTable orders by part number (件号) and
-- renumbers (THID, 序号). An .mdb file is an SQLite file here: sqlite3 Temp.mdb < Temp.sql
CREATE TABLE TargetTable (
    THID INTEGER,
    序号 INTEGER,
    件号 VARCHAR(20),
    原始序号 INTEGER,
    所属代码 VARCHAR(40),
    名称 VARCHAR(100),
    按类字段合并 VARCHAR(100),
    临时组合页号 VARCHAR(20)
);
