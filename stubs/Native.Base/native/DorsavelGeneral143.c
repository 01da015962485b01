/* Stand-in for the native DorsavelGeneral143.dll (general DORSAVEL product information).
 * An application registers with RegisterApp(name, path); the other calls answer for it:
 *   app data   $HOME/.local/share/DORSAVEL/<app>          log   $HOME/.local/share/DORSAVEL/Log
 *   temp       $HOME/.cache/DORSAVEL/Temp                 shared $HOME/.local/share/DORSAVEL/Shared
 * (folders are created when asked for). Version and language are kept per application in the
 * stand-in settings file $HOME/.config/DORSAVEL/General143.ini, section [<app>], keys Version
 * and Language (Language defaults to EnglishUS, Version to 1.0.0.0 until set there); the
 * registration (name and path) is written there too. Registry key names are the ones the
 * product uses under HKEY_LOCAL_MACHINE. Returned strings stay valid until the next call. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <errno.h>

unsigned int GetPrivateProfileString(const char *, const char *, const char *, char *, unsigned int, const char *);
int WritePrivateProfileString(const char *, const char *, const char *, const char *);

static char g_appName[256] = "";
static char g_appPath[4096] = "";
static char g_result[4096];

static const char *home(void)
{
    const char *h = getenv("HOME");
    return h && *h ? h : ".";
}

static void mkdirs(const char *path)
{
    char tmp[4096];
    char *p;
    snprintf(tmp, sizeof tmp, "%s", path);
    for (p = tmp + 1; *p; p++)
        if (*p == '/') { *p = '\0'; mkdir(tmp, 0755); *p = '/'; }
    mkdir(tmp, 0755);
}

static const char *settings_file(void)
{
    static char path[4096];
    char dir[4096];
    snprintf(dir, sizeof dir, "%s/.config/DORSAVEL", home());
    mkdirs(dir);
    snprintf(path, sizeof path, "%s/General143.ini", dir);
    return path;
}

static const char *app(void)
{
    return g_appName[0] ? g_appName : "DORSAVEL";
}

static const char *folder(const char *fmt, const char *arg)
{
    snprintf(g_result, sizeof g_result, fmt, home(), arg);
    mkdirs(g_result);
    return g_result;
}

static const char *setting(const char *key, const char *def)
{
    GetPrivateProfileString(app(), key, def, g_result, sizeof g_result, settings_file());
    return g_result;
}

int RegisterApp(const char *appName, const char *appPath)
{
    if (appName == NULL || *appName == '\0')
        return 0;
    snprintf(g_appName, sizeof g_appName, "%s", appName);
    snprintf(g_appPath, sizeof g_appPath, "%s", appPath ? appPath : "");
    WritePrivateProfileString(g_appName, "Path", g_appPath, settings_file());
    return 1;
}

const char *getAppDataPath(void) { return folder("%s/.local/share/DORSAVEL/%s/", app()); }
const char *getDORSAVELLogFilePath(void) { return folder("%s/.local/share/DORSAVEL/%s/", "Log"); }
const char *getDORSAVELTempFilePath(void) { return folder("%s/.cache/DORSAVEL/%s/", "Temp"); }
const char *getDORSAVELSharedFilePath(void) { return folder("%s/.local/share/DORSAVEL/%s/", "Shared"); }

const char *GetAppPathFromRegistry(void)
{
    if (g_appPath[0])
    {
        snprintf(g_result, sizeof g_result, "%s", g_appPath);
        return g_result;
    }
    return setting("Path", "");
}

const char *getAppOnlineHelpPath(void)
{
    char base[4096];
    snprintf(base, sizeof base, "%s", GetAppPathFromRegistry());
    snprintf(g_result, sizeof g_result, "%s/Help", base);
    return g_result;
}

const char *GetAppRegKeyName(void)
{
    snprintf(g_result, sizeof g_result, "SOFTWARE\\DORSAVEL\\%s", app());
    return g_result;
}

const char *GetDORSAVELSharedRegKeyName(const char *dllName)
{
    snprintf(g_result, sizeof g_result, "SOFTWARE\\DORSAVEL\\Shared\\%s", dllName ? dllName : "");
    return g_result;
}

const char *GetSharedDllPathFromRegistry(const char *dllName)
{
    char dir[4096];
    snprintf(dir, sizeof dir, "%s", getDORSAVELSharedFilePath());
    if (dllName && *dllName)
        snprintf(g_result, sizeof g_result, "%s/%s", dir, dllName);
    else
        snprintf(g_result, sizeof g_result, "%s", dir);
    return g_result;
}

const char *getAppVersion(void) { return setting("Version", "1.0.0.0"); }

/* The short version: major.minor of the full version. */
const char *GetAppVersionFromRegistry(void)
{
    char *dot;
    setting("Version", "1.0.0.0");
    dot = strchr(g_result, '.');
    if (dot && (dot = strchr(dot + 1, '.')) != NULL)
        *dot = '\0';
    return g_result;
}

void GetRegisteredAppName(char *buf, int max)
{
    if (buf && max > 0)
        snprintf(buf, (size_t)max, "%s", g_appName);
}

void GetLanguageForApp(char *buf, unsigned int max)
{
    if (buf && max > 0)
        snprintf(buf, max, "%s", setting("Language", "EnglishUS"));
}

void SetLanguageForApp(const char *language)
{
    WritePrivateProfileString(app(), "Language", language, settings_file());
}
