/* Stand-in for the maker's SNMP library kmbd.dll (Mono loads it as libkmbd.so): the two calls
 * the code reaches, Bdc3GetSystem and Bdc3GetAuthCapability, answered from the device data
 * file, with the layouts of Utility/Snmp (BDC3_COMM.cs, BDC3_STRUCTURES.cs). */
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
