/* Stand-in support: reads the printer device's data file for the native library stand-ins.
 * The file is VALLANOR_DEVICE_DATA when set, else device-data.txt beside the library. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "devicedata.h"

#define DD_MAX 256

static char lines[DD_MAX][DD_LINE];
static int count = -1;

static void load(void)
{
    char path[1024];
    const char *env = getenv("VALLANOR_DEVICE_DATA");
    Dl_info info;
    FILE *f;

    count = 0;
    if (env != NULL) {
        snprintf(path, sizeof path, "%s", env);
    } else if (dladdr((void *)load, &info) && info.dli_fname != NULL) {
        const char *slash = strrchr(info.dli_fname, '/');
        int dir = slash ? (int)(slash - info.dli_fname) : 1;
        snprintf(path, sizeof path, "%.*s/device-data.txt", dir, slash ? info.dli_fname : ".");
    } else {
        return;
    }
    f = fopen(path, "r");
    if (f == NULL)
        return;
    while (count < DD_MAX && fgets(lines[count], DD_LINE, f) != NULL) {
        lines[count][strcspn(lines[count], "\r\n")] = '\0';
        if (lines[count][0] != '#' && strchr(lines[count], '=') != NULL)
            count++;
    }
    fclose(f);
}

const char *dd_item(const char *key, int index)
{
    size_t len = strlen(key);
    int i;

    if (count < 0)
        load();
    for (i = 0; i < count; i++) {
        if (strncmp(lines[i], key, len) == 0 && lines[i][len] == '=' && index-- == 0)
            return lines[i] + len + 1;
    }
    return NULL;
}

const char *dd_get(const char *key)
{
    return dd_item(key, 0);
}

long dd_num(const char *key, long def)
{
    const char *v = dd_get(key);
    return v ? strtol(v, NULL, 10) : def;
}

int dd_split(const char *value, char *buf, char **fields, int max)
{
    int n = 0;
    char *p;

    snprintf(buf, DD_LINE, "%s", value);
    for (p = buf; n < max; p++) {
        fields[n++] = p;
        p = strchr(p, '|');
        if (p == NULL)
            break;
        *p = '\0';
    }
    /* fields past the last one point at an empty string */
    for (p = buf + strlen(buf); max > n; max--)
        fields[max - 1] = p;
    return n;
}

void dd_copy(void *dst, int n, const char *src)
{
    memset(dst, 0, n);
    if (src != NULL)
        strncpy((char *)dst, src, n - 1);
}

int dd_is_device(const char *host)
{
    const char *address = dd_get("address");
    return host != NULL && address != NULL && strcmp(host, address) == 0;
}
