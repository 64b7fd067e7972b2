/* Stand-in support: reads the printer device's data file (stubs/device-data.txt) for the
 * native library stand-ins libkmbd.so and libKOAZ_J_O.so. */
#ifndef DEVICEDATA_H
#define DEVICEDATA_H

#define DD_LINE 512

/* First value of key, or NULL. */
const char *dd_get(const char *key);
/* First value of key as a number, or def. */
long dd_num(const char *key, long def);
/* The index-th value of a repeated key, or NULL past the last one. */
const char *dd_item(const char *key, int index);
/* Splits a copy of value at '|' into at most max fields of buf; returns the count. */
int dd_split(const char *value, char *buf, char **fields, int max);
/* Copies src into a zero-filled dst of size n, cut to n-1 bytes. */
void dd_copy(void *dst, int n, const char *src);
/* 1 when host is the device's address. */
int dd_is_device(const char *host);

#endif
