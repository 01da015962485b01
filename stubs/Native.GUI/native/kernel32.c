/* Stand-in for the kernel32.dll user interface language calls of the standard dialogs
 * (GetSystemPreferredUILanguages, GetSystemDefaultLCID): the language comes from the locale
 * environment (LC_ALL, LC_MESSAGES, LANG, e.g. "de_DE.UTF-8"), mapped to its Windows language ID;
 * without one, or for a language not in the table, it is English (United States), 0x0409. */
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct { const char *locale; int lcid; } lang_t;

/* Most specific entries (language_COUNTRY) first, then the plain languages. */
static const lang_t s_langs[] = {
    { "pt_BR", 0x0416 }, { "pt_PT", 0x0816 }, { "zh_TW", 0x0404 }, { "zh_HK", 0x0404 }, { "zh_CN", 0x0804 },
    { "en_US", 0x0409 }, { "en_GB", 0x0809 },
    { "ar", 0x0401 }, { "be", 0x0423 }, { "bg", 0x0402 }, { "cs", 0x0405 }, { "da", 0x0406 }, { "de", 0x0407 },
    { "el", 0x0408 }, { "en", 0x0409 }, { "es", 0x0C0A }, { "et", 0x0425 }, { "fi", 0x040B }, { "fr", 0x040C },
    { "he", 0x040D }, { "hi", 0x0439 }, { "hr", 0x041A }, { "hu", 0x040E }, { "id", 0x0421 }, { "it", 0x0410 },
    { "ja", 0x0411 }, { "ko", 0x0412 }, { "lt", 0x0427 }, { "lv", 0x0426 }, { "nl", 0x0413 }, { "nb", 0x0414 },
    { "no", 0x0414 }, { "pl", 0x0415 }, { "pt", 0x0816 }, { "ro", 0x0418 }, { "ru", 0x0419 }, { "sk", 0x041B },
    { "sl", 0x0424 }, { "sr", 0x081A }, { "sv", 0x041D }, { "th", 0x041E }, { "tr", 0x041F }, { "uk", 0x0422 },
    { "vi", 0x042A }, { "zh", 0x0804 },
};

static const char *locale_name(void)
{
    const char *names[] = { "LC_ALL", "LC_MESSAGES", "LANG" };
    size_t i;
    for (i = 0; i < sizeof(names) / sizeof(names[0]); i++) {
        const char *value = getenv(names[i]);
        if (value != NULL && value[0] != '\0')
            return value;
    }
    return "";
}

int GetSystemDefaultLCID(void)
{
    const char *name = locale_name();
    size_t i;
    for (i = 0; i < sizeof(s_langs) / sizeof(s_langs[0]); i++) {
        size_t n = strlen(s_langs[i].locale);
        if (strncasecmp(name, s_langs[i].locale, n) == 0 && !(name[n] >= 'a' && name[n] <= 'z'))
            return s_langs[i].lcid;
    }
    return 0x0409;
}

/* MUI_LANGUAGE_ID: the list holds the language ID as four hex digits in UTF-16, ended by two
 * zero characters ("0407\0\0"). Counts are in characters; a too small buffer fails. */
int GetSystemPreferredUILanguages(unsigned int flags, unsigned int *numLanguages, unsigned short *buffer, unsigned int *bufferSize)
{
    static const char hex[] = "0123456789ABCDEF";
    int lcid = GetSystemDefaultLCID();
    int i;
    (void)flags;
    if (buffer == NULL || *bufferSize < 6) {
        *bufferSize = 6;
        return 0;
    }
    for (i = 0; i < 4; i++)
        buffer[i] = (unsigned short)hex[(lcid >> (12 - 4 * i)) & 0xF];
    buffer[4] = 0;
    buffer[5] = 0;
    *numLanguages = 1;
    *bufferSize = 6;
    return 1;
}
