/*
 * Stand-in for the Microsoft Access ODBC driver, which can't be had here. Registered with unixODBC
 * as "Microsoft Access Driver (*.mdb, *.accdb)", it hands every call to Debian's SQLite ODBC
 * driver: this file only rewrites the connection string, adding ";Database=" with the Dbq= file
 * (backslashes turned into slashes), so an .mdb file here is an SQLite file; it also decodes
 * the UTF-8 column names that the SQLite driver gives (SQLColAttributeW). Every other entry point
 * is the SQLite driver's own, found through the link against libsqlite3odbc.so. See README,
 * "Stand-ins".
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <string.h>
#include <strings.h>
#include <stdlib.h>
#include <sql.h>
#include <sqlext.h>

typedef SQLRETURN (*driver_connect_fn)(SQLHDBC, SQLHWND, SQLCHAR *, SQLSMALLINT, SQLCHAR *,
                                       SQLSMALLINT, SQLSMALLINT *, SQLUSMALLINT);

SQLRETURN SQL_API SQLDriverConnect(SQLHDBC hdbc, SQLHWND hwnd, SQLCHAR *in, SQLSMALLINT in_len,
                                   SQLCHAR *out, SQLSMALLINT out_max, SQLSMALLINT *out_len,
                                   SQLUSMALLINT completion)
{
    driver_connect_fn next = (driver_connect_fn)dlsym(RTLD_NEXT, "SQLDriverConnect");
    size_t len = in_len == SQL_NTS ? strlen((char *)in) : (size_t)in_len;
    char *conn = malloc(2 * len + 16);
    const char *dbq = NULL;
    size_t i, n;
    SQLRETURN rc;

    memcpy(conn, in, len);
    conn[len] = '\0';
    for (i = 0; i + 4 <= len; i++) {
        if ((i == 0 || conn[i - 1] == ';' || conn[i - 1] == ' ') && strncasecmp(conn + i, "dbq=", 4) == 0) {
            dbq = conn + i + 4;
            break;
        }
    }
    if (dbq != NULL) {
        n = strcspn(dbq, ";");
        strcat(conn, ";Database=");
        strncat(conn, dbq, n);
        for (i = strlen(conn) - n; conn[i] != '\0'; i++) {
            if (conn[i] == '\\')
                conn[i] = '/';
        }
    }
    rc = next(hdbc, hwnd, (SQLCHAR *)conn, SQL_NTS, out, out_max, out_len, completion);
    free(conn);
    return rc;
}

typedef SQLRETURN (*col_attribute_fn)(SQLHSTMT, SQLUSMALLINT, SQLUSMALLINT, SQLPOINTER, SQLSMALLINT,
                                      SQLSMALLINT *, SQLLEN *);

/* A column's name and the other text attributes, which the driver gives in UTF-8: the driver
 * manager would widen them byte by byte, so they are decoded here, with the length in bytes of
 * UTF-16 as the wide call gives it. Numeric attributes pass through. */
SQLRETURN SQL_API SQLColAttributeW(SQLHSTMT stmt, SQLUSMALLINT column, SQLUSMALLINT field, SQLPOINTER text,
                                   SQLSMALLINT text_max, SQLSMALLINT *text_len, SQLLEN *number)
{
    col_attribute_fn next = (col_attribute_fn)dlsym(RTLD_NEXT, "SQLColAttribute");
    unsigned char utf8[1024] = "";
    const unsigned char *p = utf8;
    SQLWCHAR *wide = (SQLWCHAR *)text;
    int max = text_max / (int)sizeof(SQLWCHAR), n = 0;
    SQLSMALLINT len = 0;
    unsigned long c;
    SQLRETURN rc;

    switch (field) {
    case SQL_COLUMN_NAME: case SQL_DESC_NAME: case SQL_DESC_LABEL: case SQL_DESC_BASE_COLUMN_NAME:
    case SQL_DESC_BASE_TABLE_NAME: case SQL_DESC_TABLE_NAME: case SQL_DESC_SCHEMA_NAME:
    case SQL_DESC_CATALOG_NAME: case SQL_DESC_TYPE_NAME: case SQL_DESC_LOCAL_TYPE_NAME:
    case SQL_DESC_LITERAL_PREFIX: case SQL_DESC_LITERAL_SUFFIX:
        break;
    default:
        return next(stmt, column, field, text, text_max, text_len, number);
    }
    rc = next(stmt, column, field, utf8, sizeof utf8, &len, number);
    if (!SQL_SUCCEEDED(rc))
        return rc;
    while (*p != '\0') {
        if (*p < 0x80) {
            c = *p++;
        } else if (*p < 0xE0) {
            c = (p[0] & 0x1Ful) << 6 | (p[1] & 0x3Ful);
            p += 2;
        } else if (*p < 0xF0) {
            c = (p[0] & 0x0Ful) << 12 | (p[1] & 0x3Ful) << 6 | (p[2] & 0x3Ful);
            p += 3;
        } else {
            c = (p[0] & 0x07ul) << 18 | (p[1] & 0x3Ful) << 12 | (p[2] & 0x3Ful) << 6 | (p[3] & 0x3Ful);
            p += 4;
        }
        if (c >= 0x10000) {
            if (wide != NULL && n + 2 < max) {
                wide[n] = (SQLWCHAR)(0xD800 + ((c - 0x10000) >> 10));
                wide[n + 1] = (SQLWCHAR)(0xDC00 + ((c - 0x10000) & 0x3FF));
            }
            n += 2;
        } else {
            if (wide != NULL && n + 1 < max)
                wide[n] = (SQLWCHAR)c;
            n++;
        }
    }
    if (wide != NULL && max > 0)
        wide[n < max ? n : max - 1] = 0;
    if (text_len != NULL)
        *text_len = (SQLSMALLINT)(n * sizeof(SQLWCHAR));
    return rc;
}
