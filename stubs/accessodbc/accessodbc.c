/*
 * Stand-in for the Microsoft Access ODBC driver, which can't be had here. Registered with unixODBC
 * as "Microsoft Access Driver (*.mdb, *.accdb)", it hands every call to Debian's SQLite ODBC
 * driver: this file only rewrites the connection string, adding ";Database=" with the Dbq= file
 * (backslashes turned into slashes), so an .mdb file here is an SQLite file. Every other entry
 * point is the SQLite driver's own, found through the link against libsqlite3odbc.so. See
 * README, "Stand-ins".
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
