/* Stand-in for the maker's SNMP library kmbd.dll (Mono loads it as libkmbd.so): the calls the
 * code reaches, Bdc3GetSystem, Bdc3GetAuthCapability and the editor's installed-option read
 * (Bdc3GetOptionInfo, Bdc3GetFinisherInfo, Bdc3GetHrStorage), answered from the device data
 * file, with the layouts of Utility/Snmp (BDC3_COMM.cs, BDC3_STRUCTURES.cs, KmbdDllWrapper.cs). */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include "devicedata.h"

#define BDC3_ERROR 1

typedef struct {
    uint32_t Ver;
    int32_t SnmpVersion;
    char Host[64];
    uint32_t Port;
    char ContextName[256];
    int32_t SecurityLevel;
    char SecurityName[256];
    int32_t Authentication;
    char AuthPassword[256];
    int32_t Privacy;
    char PrivPassword[256];
} BDC3_COMM;

typedef struct {
    uint32_t Ver;
    uint16_t sysObjectID[256];
} BDC3_SYSTEM;

typedef struct {
    uint16_t Index;
    char ServerName[64];
} BDC3_SERVER_INFO;

typedef struct {
    uint32_t Ver;
    int32_t AuthType;
    int32_t PublicUser;
    int32_t TrackType;
    uint32_t MiddleServerRenewalFlag;
    struct {
        uint16_t ArraySize;
        BDC3_SERVER_INFO ServerList[20];
    } ServerInfoList;
} BDC3_AUTH_CAPABILITY;

typedef struct {
    uint32_t Ver;
    int32_t OptionType;
    char OptionName[64];
    int32_t OptionStatus;
} BDC3_OPTION;

typedef struct {
    uint32_t Ver;
    uint32_t FinisherIndex;
    char FinisherName[128];
    int32_t Functions;
} BDC3_FINISHER;

typedef struct {
    uint32_t Ver;
    char Descr[64];
    uint32_t Size;
} BDC3_HR_STORAGE2;

static int reachable(const BDC3_COMM *comm)
{
    return comm != NULL && dd_is_device(comm->Host) && comm->Port == (uint32_t)dd_num("snmp.port", 161);
}

/* Member value of a name in a list "NAME=value,..." (the enums BDC3_AUTH_TYPE and so on). */
static int lookup(const char *names, const char *name)
{
    char upper[64];
    const char *p;
    size_t i;

    for (i = 0; name != NULL && name[i] != '\0' && i < sizeof upper - 1; i++)
        upper[i] = (name[i] >= 'a' && name[i] <= 'z') ? name[i] - 32 : name[i];
    upper[i] = '\0';
    for (p = names; p != NULL; p = strchr(p, ',')) {
        if (*p == ',')
            p++;
        if (strncmp(p, upper, i) == 0 && p[i] == '=')
            return (int)strtol(p + i + 1, NULL, 0);
    }
    return 0;
}

int Bdc3GetSystem(BDC3_COMM *comm, uint32_t level, uint32_t *ver, BDC3_SYSTEM *system)
{
    const char *oid = dd_get("sysObjectID");
    char *end;
    int n = 0;

    (void)level;
    if (!reachable(comm) || oid == NULL)
        return BDC3_ERROR;
    memset(system, 0, sizeof *system);
    system->Ver = *ver;
    while (n < 255 && *oid != '\0') {
        system->sysObjectID[n++] = (uint16_t)strtoul(oid, &end, 10);
        oid = (*end == '.') ? end + 1 : end;
    }
    return 0;
}

int Bdc3GetAuthCapability(BDC3_COMM *comm, uint32_t *ver, BDC3_AUTH_CAPABILITY *cap)
{
    char buf[DD_LINE];
    char *f[2];
    const char *server;
    int i;

    if (!reachable(comm))
        return BDC3_ERROR;
    memset(cap, 0, sizeof *cap);
    cap->Ver = *ver;
    cap->AuthType = lookup("NONE=0x1,SERVER=0x2,DEVICE=0x4,MIDDLESERVER=0x8,DEVICEANDSERVER=0x10,DEVICEANDEXTSERVER=0x20",
                           dd_get("auth.type"));
    cap->PublicUser = lookup("TRUE=1,FALSE=2", dd_get("auth.publicUser"));
    cap->TrackType = lookup("NONE=0x1,ACCOUNTPASSWORD=0x2,PASSWORD=0x4,ONWITHUSERAUTHENTICATION=0x8,USERSELECTION=0x10",
                            dd_get("auth.trackType"));
    cap->MiddleServerRenewalFlag = (uint32_t)dd_num("auth.renewal", 0);
    for (i = 0; i < 20 && (server = dd_item("server", i)) != NULL; i++) {
        dd_split(server, buf, f, 2);
        cap->ServerInfoList.ServerList[i].Index = (uint16_t)atoi(f[0]);
        dd_copy(cap->ServerInfoList.ServerList[i].ServerName, 64, f[1]);
    }
    cap->ServerInfoList.ArraySize = (uint16_t)i;
    return 0;
}

/* The rows of a repeated key, each starting with its Ver: without a table, *num is set to how
 * many there are; with one, at most *num rows of size bytes are filled by fill and *num is set
 * to how many were. */
static int rows(const BDC3_COMM *comm, const char *key, uint32_t *num, uint32_t ver, void *table, size_t size,
                int nfields, void (*fill)(void *row, char **f))
{
    char buf[DD_LINE];
    char *f[4];
    const char *line;
    uint32_t n;

    if (!reachable(comm))
        return BDC3_ERROR;
    for (n = 0; (table == NULL || n < *num) && (line = dd_item(key, (int)n)) != NULL; n++) {
        if (table != NULL) {
            char *row = (char *)table + n * size;
            memset(row, 0, size);
            *(uint32_t *)row = ver;
            dd_split(line, buf, f, nfields);
            fill(row, f);
        }
    }
    *num = n;
    return 0;
}

static void fill_option(void *row, char **f)
{
    BDC3_OPTION *o = row;
    o->OptionType = lookup("OTHER=1,UNKNOWN=2,INPUTTRAY=3,DRAWERBASE=4,FINISHER=5,FINISHEROPTION=6,DUPLEX=7,ADF=8,"
                           "ACCELERATORPRINT=9,TPM=10,FUNCTION=1000", f[0]);
    dd_copy(o->OptionName, 64, f[1]);
    o->OptionStatus = lookup("NOTPRESENT=1,AVAILABLE=2,DISABLE=3", f[2]);
}

static void fill_finisher(void *row, char **f)
{
    BDC3_FINISHER *fin = row;
    char *name;

    fin->FinisherIndex = (uint32_t)atoi(f[0]);
    dd_copy(fin->FinisherName, 128, f[1]);
    for (name = strtok(f[2], "+"); name != NULL; name = strtok(NULL, "+"))
        fin->Functions |= lookup("SHIFT=0x1,MAILBIN=0x2,CSTAPLE=0x4,SSTAPLE=0x8,PUNCH2=0x10,PUNCH3=0x20,PUNCH4=0x40,"
                                 "HFOLD=0x80,MHFOLD=0x100,ZFOLD=0x200,ZGFOLD=0x400,TFOLD=0x800,MTFOLD=0x1000,"
                                 "DPFOLD=0x2000,GFOLD=0x4000,HFCS=0x8000,PBIND=0x10000,COVER=0x20000,"
                                 "TRIMMING=0x40000,PUNCHSWE4=0x100000", name);
}

static void fill_storage(void *row, char **f)
{
    BDC3_HR_STORAGE2 *s = row;
    dd_copy(s->Descr, 64, f[0]);
    s->Size = (uint32_t)strtoul(f[1], NULL, 10);
}

int Bdc3GetOptionInfo(BDC3_COMM *comm, uint32_t *num, uint32_t *ver, BDC3_OPTION *options)
{
    return rows(comm, "option", num, *ver, options, sizeof *options, 3, fill_option);
}

int Bdc3GetFinisherInfo(BDC3_COMM *comm, uint32_t *num, uint32_t *ver, BDC3_FINISHER *finishers)
{
    return rows(comm, "finisher", num, *ver, finishers, sizeof *finishers, 3, fill_finisher);
}

/* Answers in the BDC3_HR_STORAGE2 layout (version 2) and says so in *ver. */
int Bdc3GetHrStorage(BDC3_COMM *comm, uint32_t *num, uint32_t level, uint32_t *ver, BDC3_HR_STORAGE2 *storage)
{
    (void)level;
    *ver = 2;
    return rows(comm, "hrstorage", num, *ver, storage, sizeof *storage, 2, fill_storage);
}
