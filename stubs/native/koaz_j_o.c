/* Stand-in for the maker's OpenAPI library KOAZ_J_O.dll (Mono loads it as libKOAZ_J_O.so): the
 * calls the code reaches (configuration check, session, auth capability, middle-server screen,
 * login, tint block / overlay / ICC profile lists, header/footer formats), answered from the
 * device data file, with the layouts of Utility/OpenApi. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "devicedata.h"

enum { kOAPINoErr = 0, kOAPIUnknownErr, kOAPIOpenAPIOff, kOAPIInvalidVersion, kOAPIOpenAPIErr,
       kOAPIIllegalRequest, kOAPIInternetTimeout, kOAPIInternetNameNotResolved, kOAPIInternetCannotConnect };
enum { kReqItemHeaderFooter = 5, kReqItemTintBlock = 6, kReqItemIccProfile = 8, kReqItemOverlay = 9 };

typedef struct { int32_t major, minor; } Version;

typedef struct {
    uint16_t portNo;
    uint8_t ssl, needPassword;
    Version oapiVersion;
    int32_t mode;
    char serviceName[64];
    char hostName[256];
    int32_t networkType;
} OAPIConfiguration;

typedef struct {
    int32_t type;
    struct { uint32_t start, length; } offsetRange;
    struct { uint32_t start, end; } indexRange;
    uint32_t specifiedNo;
    struct { int32_t condition, order; } sortInfo;
} ObtainCondition;

typedef struct {
    uint8_t entryEnable;
    int32_t maxEntry, maxAuth, maxTrack;
    char authType[32];
    struct {
        int16_t arraySize;
        struct { int16_t index; char serverName[33]; } authenticationServerInfo[20];
    } authenticationServerInfoList;
    char trackType[32];
    uint8_t publicUser, boxAdmin;
    int32_t middleServerRenewalFlag;
} AuthCapability;

typedef struct { uint8_t no[8]; } Icon;
typedef struct { uint8_t id[32]; uint8_t name[64]; Icon icon; } Selection;
typedef struct { uint8_t arraySize; Selection selection[20]; } SelectionList;
typedef struct { uint8_t id[32]; uint8_t name[64]; } ListButton;

typedef struct {
    uint8_t name, customName[64], message[256], id[32], meaningType, usageType, editType;
    Icon icon;
    uint8_t type;
    struct { uint8_t value[256], displayType, keyBoardType, min, max; } stringControl;
    struct { int32_t value; uint8_t displayType, inputType; int32_t min, max; } numericControl;
    struct { uint8_t trueButtonName[64], falseButtonName[64], value; } toggleControl;
    struct {
        struct { int16_t year; uint8_t month[4], day[4], hour[4], minute[4]; struct { uint8_t hour[4], minute[4]; } timeZone; } value;
        uint8_t displayType, defaultType;
    } dateAndTimeControl;
    struct { uint8_t value[256]; } textControl;
    struct { uint8_t value[32], listType; SelectionList selectionList; } staticSelectionControl;
    struct { struct { uint8_t arraySize; uint8_t value[20][32]; } valueList; uint8_t listType; SelectionList selectionList; } staticMultipleSelectionControl;
    struct { uint8_t value[256], listType; ListButton listButton; uint8_t keyBoardType, min, max; } stringSelectionControl;
    struct { uint8_t value[256], listType; ListButton listButton; uint8_t keyBoardType, min, max; } searchStringControl;
} Control;

typedef struct {
    struct { char id[32]; } screen;
    struct { int16_t arraySize; Control control[100]; } controlList;
} MiddleServerSetting;

typedef struct { uint8_t entry; uint32_t downloadFileID; char name[64]; } TintBlock;
typedef struct { int16_t arraySize; TintBlock tintBlock[8]; } TintBlockList;

typedef struct {
    uint8_t entry;
    uint32_t downloadFileID;
    char name[64], feedDirection[8], overlayColor[16], resolution[16], sizeCode[16];
    struct { int16_t year, month, day; } registeredDate;
} Overlay;
typedef struct { int16_t arraySize; Overlay overlay[100]; } OverlayList;

typedef struct { char filename[64], name[64], source[16], colorSpace[8]; } IccProfile;
typedef struct { int16_t arraySize; IccProfile iccProfile[20]; } IccProfileList;

typedef struct { char enable[8]; } EnableSetting;
typedef struct { char stringCharacter[64]; EnableSetting dateTime, serialNumber, jobNumber, userTrackName; } HeaderFooterContent;
typedef struct {
    char enable[8];
    int16_t headerFooterID;
    char headerFooterName[64];
    HeaderFooterContent header, footer;
    struct { char dateType[8], timeType[8]; } dateTime;
} HeaderFooterStamp;
typedef struct { struct { int16_t arraySize; HeaderFooterStamp headerFooterStamp[20]; } headerFooterStampList; } HeaderFooter;

enum { kUser = 0, kAdmin, kPublic, kBoxAdmin, kDriverUser };

/* OperatorInfoInternal: the strings are UTF-8, never NULL. */
typedef struct {
    int32_t userType;
    const char *userName, *password, *trackName, *trackPassword;
    int16_t serverIndex;
    const char *directServerName;
} OperatorInfo;

/* CustomSetting: the login screen's id and, per control, its id and values (ValueList_in_Login). */
typedef struct {
    const char *Id;
    int16_t arraySize;
    const char *value[20];
} ValueList;
typedef struct {
    const char *Id;
    struct { int16_t arraySize; ValueList valueList[6]; } valueListList;
} CustomSetting;

typedef struct { int32_t eEnum; } BoxInfoFlag;
typedef struct { uint32_t securityContextId; struct { int16_t tokenSize; char tokenData[24000]; } micToken; } SSOForBoxInfo;

/* A session: the address it was opened for and the detail of its last error. */
typedef struct { char error[256]; } Session;

static char no_session_error[256] = "";

static int fail(Session *s, int err, const char *detail)
{
    dd_copy(s ? s->error : no_session_error, 256, detail);
    return err;
}

int OAPIConfigurationCheck(Version version, Version libVersion, const char *ip, OAPIConfiguration *conf,
                           int32_t ipFlg, void *accessType)
{
    (void)version; (void)libVersion; (void)ipFlg; (void)accessType;
    if (!dd_is_device(ip))
        return fail(NULL, kOAPIInternetCannotConnect, "InternetCannotConnect");
    memset(conf, 0, sizeof *conf);
    conf->portNo = (uint16_t)dd_num("oapi.port", 0);
    conf->ssl = strcmp(dd_get("oapi.ssl") ? dd_get("oapi.ssl") : "", "true") == 0;
    conf->oapiVersion.major = (int32_t)dd_num("oapi.major", 0);
    conf->oapiVersion.minor = (int32_t)dd_num("oapi.minor", 0);
    dd_copy(conf->hostName, 256, ip);
    return kOAPINoErr;
}

void *OAPIAccessInit(Version version, const char *user, const char *password, const char *ip, uint16_t port,
                     int32_t ssl, int32_t ipFlg, void *accessType)
{
    (void)version; (void)user; (void)password; (void)ssl; (void)ipFlg; (void)accessType;
    if (!dd_is_device(ip) || port != (uint16_t)dd_num("oapi.port", 0))
        return NULL;
    return calloc(1, sizeof(Session));
}

void *OAPIAccessEnd(void *session)
{
    free(session);
    return NULL;
}

void OAPILogout(void *session)
{
    (void)session;
}

const char *OAPIGetErrorDetail(void *session)
{
    return session ? ((Session *)session)->error : no_session_error;
}

int OAPIGetAuthCapability(void *session, AuthCapability *cap)
{
    char buf[DD_LINE];
    char *f[2];
    const char *server;
    int i;

    memset(cap, 0, sizeof *cap);
    if (session == NULL)
        return kOAPIIllegalRequest;
    cap->entryEnable = 1;
    dd_copy(cap->authType, 32, dd_get("auth.type"));
    dd_copy(cap->trackType, 32, dd_get("auth.trackType"));
    cap->publicUser = strcmp(dd_get("auth.publicUser") ? dd_get("auth.publicUser") : "", "true") == 0;
    cap->middleServerRenewalFlag = (int32_t)dd_num("auth.renewal", 0);
    for (i = 0; i < 20 && (server = dd_item("server", i)) != NULL; i++) {
        dd_split(server, buf, f, 2);
        cap->authenticationServerInfoList.authenticationServerInfo[i].index = (int16_t)atoi(f[0]);
        dd_copy(cap->authenticationServerInfoList.authenticationServerInfo[i].serverName, 33, f[1]);
    }
    cap->authenticationServerInfoList.arraySize = (int16_t)i;
    return kOAPINoErr;
}

/* The selections "id:name:icon,..." of a selection control. */
static void selections(SelectionList *list, char *text)
{
    char *item, *name, *icon;

    for (item = strtok(text, ","); item != NULL && list->arraySize < 20; item = strtok(NULL, ",")) {
        Selection *s = &list->selection[list->arraySize++];
        name = strchr(item, ':');
        icon = name ? strchr(name + 1, ':') : NULL;
        if (name) *name++ = '\0';
        if (icon) *icon++ = '\0';
        dd_copy(s->id, 32, item);
        dd_copy(s->name, 64, name);
        dd_copy(s->icon.no, 8, icon);
    }
}

int OAPIGetMiddleServerSetting(void *session, const char *language, MiddleServerSetting *out)
{
    char buf[DD_LINE];
    char *f[12];
    const char *line;
    int i;

    (void)language;
    memset(out, 0, sizeof *out);
    if (session == NULL)
        return kOAPIIllegalRequest;
    dd_copy(out->screen.id, 32, dd_get("middle.screen"));
    for (i = 0; i < 100 && (line = dd_item("control", i)) != NULL; i++) {
        Control *c = &out->controlList.control[i];
        dd_split(line, buf, f, 12);
        c->type = (uint8_t)atoi(f[0]);
        dd_copy(c->id, 32, f[1]);
        dd_copy(c->customName, 64, f[2]);
        dd_copy(c->message, 256, f[3]);
        c->usageType = (uint8_t)atoi(f[4]);
        c->editType = (uint8_t)atoi(f[5]);
        dd_copy(c->icon.no, 8, f[6]);
        switch (c->type) {
        case 1:
            dd_copy(c->stringControl.value, 256, f[7]);
            c->stringControl.displayType = (uint8_t)atoi(f[8]);
            c->stringControl.keyBoardType = (uint8_t)atoi(f[9]);
            c->stringControl.min = (uint8_t)atoi(f[10]);
            c->stringControl.max = (uint8_t)atoi(f[11]);
            break;
        case 2:
            c->numericControl.value = atoi(f[7]);
            c->numericControl.displayType = (uint8_t)atoi(f[8]);
            c->numericControl.inputType = (uint8_t)atoi(f[9]);
            c->numericControl.min = atoi(f[10]);
            c->numericControl.max = atoi(f[11]);
            break;
        case 3:
            c->toggleControl.value = strcmp(f[7], "true") == 0;
            dd_copy(c->toggleControl.trueButtonName, 64, f[8]);
            dd_copy(c->toggleControl.falseButtonName, 64, f[9]);
            break;
        case 6:
            dd_copy(c->staticSelectionControl.value, 32, f[7]);
            c->staticSelectionControl.listType = (uint8_t)atoi(f[8]);
            selections(&c->staticSelectionControl.selectionList, f[9]);
            break;
        }
    }
    out->controlList.arraySize = (int16_t)i;
    return kOAPINoErr;
}

/* The entries of key inside the requested offset range, at most capacity of them; calls fill for
 * each with its fields and slot, and returns how many were filled. */
static int range(const char *key, const ObtainCondition *cond, int capacity, int nfields,
                 void (*fill)(void *out, int slot, char **f), void *out)
{
    char buf[DD_LINE];
    char *f[12];
    const char *line;
    uint32_t start = cond->offsetRange.start ? cond->offsetRange.start : 1;
    int n = 0, i;

    for (i = (int)start - 1; n < capacity && n < (int)cond->offsetRange.length && (line = dd_item(key, i)) != NULL; i++) {
        dd_split(line, buf, f, nfields);
        fill(out, n++, f);
    }
    return n;
}

static void fill_tint(void *out, int slot, char **f)
{
    TintBlock *t = &((TintBlockList *)out)->tintBlock[slot];
    t->entry = 1;
    t->downloadFileID = (uint32_t)atoi(f[0]);
    dd_copy(t->name, 64, f[1]);
}

static void fill_overlay(void *out, int slot, char **f)
{
    Overlay *o = &((OverlayList *)out)->overlay[slot];
    o->entry = 1;
    o->downloadFileID = (uint32_t)atoi(f[0]);
    dd_copy(o->name, 64, f[1]);
    dd_copy(o->feedDirection, 8, f[2]);
    dd_copy(o->overlayColor, 16, f[3]);
    dd_copy(o->resolution, 16, f[4]);
    dd_copy(o->sizeCode, 16, f[5]);
    o->registeredDate.year = (int16_t)atoi(f[6]);
    o->registeredDate.month = (int16_t)atoi(f[7]);
    o->registeredDate.day = (int16_t)atoi(f[8]);
}

static void fill_icc(void *out, int slot, char **f)
{
    IccProfile *p = &((IccProfileList *)out)->iccProfile[slot];
    dd_copy(p->filename, 64, f[0]);
    dd_copy(p->name, 64, f[1]);
    dd_copy(p->source, 16, f[2]);
    dd_copy(p->colorSpace, 8, f[3]);
}

int OAPIGetFileInfoForDriver(void *session, const char *password, int32_t item, ObtainCondition *cond, void *out)
{
    (void)password;
    if (session == NULL)
        return kOAPIIllegalRequest;
    switch (item) {
    case kReqItemTintBlock:
        memset(out, 0, sizeof(TintBlockList));
        ((TintBlockList *)out)->arraySize = (int16_t)range("tint", cond, 8, 2, fill_tint, out);
        return kOAPINoErr;
    case kReqItemOverlay:
        memset(out, 0, sizeof(OverlayList));
        ((OverlayList *)out)->arraySize = (int16_t)range("overlay", cond, 100, 9, fill_overlay, out);
        return kOAPINoErr;
    case kReqItemIccProfile:
        memset(out, 0, sizeof(IccProfileList));
        ((IccProfileList *)out)->arraySize = (int16_t)range("icc", cond, 20, 4, fill_icc, out);
        return kOAPINoErr;
    }
    return fail(session, kOAPIIllegalRequest, "IllegalRequestItem");
}

static void content(HeaderFooterContent *c, const char *text, const char *flags)
{
    EnableSetting *e[4] = { &c->dateTime, &c->serialNumber, &c->jobNumber, &c->userTrackName };
    int i;

    dd_copy(c->stringCharacter, 64, text);
    for (i = 0; i < 4; i++)
        dd_copy(e[i]->enable, 8, flags[i] == '1' ? "On" : "Off");
}

int OAPIGetDevicePermanentSettingForDriver(void *session, const char *password, int32_t item, HeaderFooter *out)
{
    char buf[DD_LINE];
    char *f[9];
    const char *line;
    int i;

    (void)password;
    if (session == NULL)
        return kOAPIIllegalRequest;
    if (item != kReqItemHeaderFooter)
        return fail(session, kOAPIIllegalRequest, "IllegalRequestItem");
    memset(out, 0, sizeof *out);
    for (i = 0; i < 20 && (line = dd_item("headerfooter", i)) != NULL; i++) {
        HeaderFooterStamp *s = &out->headerFooterStampList.headerFooterStamp[i];
        dd_split(line, buf, f, 9);
        s->headerFooterID = (int16_t)atoi(f[0]);
        dd_copy(s->headerFooterName, 64, f[1]);
        dd_copy(s->enable, 8, f[2]);
        content(&s->header, f[3], strlen(f[7]) == 4 ? f[7] : "0000");
        content(&s->footer, f[4], strlen(f[8]) == 4 ? f[8] : "0000");
        dd_copy(s->dateTime.dateType, 8, f[5]);
        dd_copy(s->dateTime.timeType, 8, f[6]);
    }
    out->headerFooterStampList.arraySize = (int16_t)i;
    return kOAPINoErr;
}

/* The first value given to the login screen's control id, or "". */
static const char *custom_value(const CustomSetting *custom, const char *id)
{
    int i;

    for (i = 0; i < custom->valueListList.arraySize && i < 6; i++) {
        const ValueList *v = &custom->valueListList.valueList[i];
        if (v->Id != NULL && strcmp(v->Id, id) == 0 && v->arraySize > 0 && v->value[0] != NULL)
            return v->value[0];
    }
    return "";
}

/* A user the device lists, with the password it lists for them. */
static int check_user(Session *s, const char *name, const char *password)
{
    char buf[DD_LINE];
    char *f[2];
    const char *line;
    int i;

    for (i = 0; (line = dd_item("user", i)) != NULL; i++) {
        dd_split(line, buf, f, 2);
        if (strcmp(f[0], name) == 0)
            return strcmp(f[1], password) == 0 ? kOAPINoErr : fail(s, kOAPIOpenAPIErr, "AuthIllegalPassword");
    }
    return fail(s, kOAPIOpenAPIErr, "AuthIllegalAccount");
}

/* With a custom setting (the enhanced server's login screen), the user and password are the
 * values of the controls that middle.login names; else the operator's, where no operator, the
 * public user type or an empty name is the public user. */
int OAPILogin(void *session, const OperatorInfo *op, const char *language, const CustomSetting *custom,
              const BoxInfoFlag *boxInfoFlag, const SSOForBoxInfo *sso)
{
    char buf[DD_LINE];
    char *f[2];
    const char *login = dd_get("middle.login");
    const char *publicUser = dd_get("auth.publicUser");

    (void)language; (void)boxInfoFlag; (void)sso;
    if (session == NULL)
        return kOAPIIllegalRequest;
    if (custom != NULL) {
        dd_split(login ? login : "", buf, f, 2);
        return check_user(session, custom_value(custom, f[0]), custom_value(custom, f[1]));
    }
    if (op == NULL || op->userType == kPublic || op->userName[0] == '\0')
        return strcmp(publicUser ? publicUser : "", "true") == 0 ? kOAPINoErr : fail(session, kOAPIOpenAPIErr, "AuthIllegalAccount");
    return check_user(session, op->userName, op->password);
}
