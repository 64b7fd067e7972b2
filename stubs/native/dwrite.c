/* Stand-in for Windows' DirectWrite, dwrite.dll (Mono loads it as libdwrite.so): the font families
 * installed on this machine, as Util/InstalledFont.cs lists them through SharpDX.DirectWrite
 * (DWriteCreateFactory, then the COM calls IDWriteFactory::GetSystemFontCollection,
 * IDWriteFontCollection::GetFontFamilyCount/GetFontFamily, IDWriteFontFamily::GetFamilyNames and
 * IDWriteLocalizedStrings::FindLocaleName/GetStringLength/GetString, in their vtable order).
 * Every name answers for any locale; the objects live for the whole process. */
#include <stdint.h>
#include <string.h>

#define S_OK 0
#define E_NOTIMPL ((int32_t)0x80004001)

static const char *fonts[] = { "Arial", "Courier New", "Times New Roman" };
#define FONT_COUNT (sizeof(fonts) / sizeof(fonts[0]))

typedef struct { void **vtbl; uint32_t index; } object;

static int32_t QueryInterface(object *self, const void *iid, void **out) { *out = self; return S_OK; }
static uint32_t AddRef(object *self) { return 1; }
static uint32_t Release(object *self) { return 1; }
static int32_t NotImplemented(void) { return E_NOTIMPL; }

/* IDWriteLocalizedStrings of one family: one string, the family's name. */
static uint32_t GetCount(object *self) { return 1; }
static int32_t FindLocaleName(object *self, const uint16_t *locale, uint32_t *index, int32_t *exists)
{
    *index = 0;
    *exists = 1;
    return S_OK;
}
static int32_t GetStringLength(object *self, uint32_t index, uint32_t *length)
{
    *length = (uint32_t)strlen(fonts[self->index]);
    return S_OK;
}
static int32_t GetString(object *self, uint32_t index, uint16_t *buffer, uint32_t size)
{
    const char *name = fonts[self->index];
    uint32_t i;
    for (i = 0; name[i] && i + 1 < size; i++)
        buffer[i] = (uint16_t)name[i];
    buffer[i] = 0;
    return S_OK;
}
static void *names_vtbl[] = { QueryInterface, AddRef, Release, GetCount, FindLocaleName,
    NotImplemented, NotImplemented, GetStringLength, GetString };
static object names[FONT_COUNT];

/* IDWriteFontFamily (after IDWriteFontList's GetFontCollection, GetFontCount, GetFont). */
static int32_t GetFamilyNames(object *self, object **out)
{
    *out = &names[self->index];
    return S_OK;
}
static void *family_vtbl[] = { QueryInterface, AddRef, Release, NotImplemented, NotImplemented,
    NotImplemented, GetFamilyNames };
static object families[FONT_COUNT];

/* IDWriteFontCollection. */
static uint32_t GetFontFamilyCount(object *self) { return FONT_COUNT; }
static int32_t GetFontFamily(object *self, uint32_t index, object **out)
{
    if (index >= FONT_COUNT)
        return E_NOTIMPL;
    *out = &families[index];
    return S_OK;
}
static void *collection_vtbl[] = { QueryInterface, AddRef, Release, GetFontFamilyCount, GetFontFamily };
static object collection = { collection_vtbl, 0 };

/* IDWriteFactory. */
static int32_t GetSystemFontCollection(object *self, object **out, int32_t checkForUpdates)
{
    *out = &collection;
    return S_OK;
}
static void *factory_vtbl[] = { QueryInterface, AddRef, Release, GetSystemFontCollection };
static object factory = { factory_vtbl, 0 };

int32_t DWriteCreateFactory(int32_t factoryType, const void *iid, object **out)
{
    uint32_t i;
    for (i = 0; i < FONT_COUNT; i++)
    {
        names[i].vtbl = names_vtbl;
        names[i].index = i;
        families[i].vtbl = family_vtbl;
        families[i].index = i;
    }
    *out = &factory;
    return S_OK;
}
