/* Stand-in for the Windows calls of the setup (kernel32, user32, advapi32, msi.dll) on Linux.
 * Windows Installer is a host that is not rebuilt: MsiInstallProductA reads the package (a text file of
 * key=value lines: ProductCode, UpgradeCode, ProductVersion, ProductName, Features, ReturnCode) and records
 * the product as "<ProductCode>.product" in the product database folder (MSI_STANDIN_DB, else ~/.mono/msi);
 * remove deletes the record, repair counts it. The DTF stand-in (ProductInstallation) reads the records.
 * A return code 3010 or 1641 (success, restart needed) still records the product.
 * A restart (InitiateSystemShutdownExW) is not done: its time is recorded as "restart" in the same folder, and
 * GetTickCount64 counts from it, as Windows counts from its start. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <ctype.h>
#include <sys/stat.h>
#include <sys/utsname.h>
#include <unistd.h>
#include <stdint.h>
#include <time.h>

static void db_folder(char *out, size_t n)
{
    const char *db = getenv("MSI_STANDIN_DB");
    if (db && *db) { snprintf(out, n, "%s", db); }
    else { snprintf(out, n, "%s/.mono/msi", getenv("HOME") ? getenv("HOME") : "/tmp"); }
    char tmp[1024]; snprintf(tmp, sizeof tmp, "%s", out);
    for (char *p = tmp + 1; *p; p++) { if (*p == '/') { *p = 0; mkdir(tmp, 0755); *p = '/'; } }
    mkdir(tmp, 0755);
}

static void record_file(const char *code, char *out, size_t n)
{
    char db[1024]; db_folder(db, sizeof db);
    char upper[256]; size_t i = 0;
    for (; code && code[i] && i < sizeof upper - 1; i++) upper[i] = (char)toupper((unsigned char)code[i]);
    upper[i] = 0;
    snprintf(out, n, "%s/%s.product", db, upper);
}

static void unix_path(const char *in, char *out, size_t n)
{
    snprintf(out, n, "%s", in);
    for (char *p = out; *p; p++) if (*p == '\\') *p = '/';
}

static int read_value(const char *file, const char *key, char *out, size_t n)
{
    FILE *f = fopen(file, "r"); if (!f) return 0;
    char line[2048]; size_t kl = strlen(key); int found = 0;
    while (fgets(line, sizeof line, f)) {
        if (strncmp(line, key, kl) == 0 && line[kl] == '=') {
            snprintf(out, n, "%s", line + kl + 1);
            out[strcspn(out, "\r\n")] = 0; found = 1;
        }
    }
    fclose(f); return found;
}

unsigned int MsiInstallProductA(const char *packagePath, const char *commandLine)
{
    char path[1024], code[256], rec[1200], value[2048];
    unix_path(packagePath ? packagePath : "", path, sizeof path);
    FILE *pkg = fopen(path, "r");
    if (!pkg) return 1619; /* ERROR_INSTALL_PACKAGE_OPEN_FAILED */
    fclose(pkg);
    unsigned int result = read_value(path, "ReturnCode", value, sizeof value) ? (unsigned)atoi(value) : 0;
    if (result != 0 && result != 3010 && result != 1641) return result;
    if (!read_value(path, "ProductCode", code, sizeof code)) return 1620; /* ERROR_INSTALL_PACKAGE_INVALID */
    record_file(code, rec, sizeof rec);
    FILE *in = fopen(path, "r"), *out = fopen(rec, "w");
    if (!out) { if (in) fclose(in); return 1603; }
    char line[2048];
    while (in && fgets(line, sizeof line, in)) fputs(line, out);
    if (in) fclose(in);
    fprintf(out, "\nPackage=%s\nCommandLine=%s\n", path, commandLine ? commandLine : "");
    const char *add = commandLine ? strstr(commandLine, "ADDLOCAL=") : NULL;
    if (add) { char feats[1024]; sscanf(add + 9, "%1023s", feats); fprintf(out, "Features=%s\n", feats); }
    fclose(out);
    return result;
}

unsigned int MsiConfigureProductExA(const char *productCode, int installLevel, int installState, const char *commandLine)
{
    char rec[1200]; record_file(productCode, rec, sizeof rec);
    if (access(rec, F_OK) != 0) return 1605; /* ERROR_UNKNOWN_PRODUCT */
    if (installState == 2 /* INSTALLSTATE_ABSENT */) return unlink(rec) == 0 ? 0 : 1603;
    return 0;
}

unsigned int MsiReinstallProductA(const char *productCode, unsigned int reinstallMode)
{
    char rec[1200], value[64]; record_file(productCode, rec, sizeof rec);
    if (access(rec, F_OK) != 0) return 1605;
    int count = read_value(rec, "RepairCount", value, sizeof value) ? atoi(value) : 0;
    FILE *f = fopen(rec, "a"); if (!f) return 1603;
    fprintf(f, "RepairCount=%d\n", count + 1); fclose(f);
    return 0;
}

/* kernel32 */
typedef struct { uint16_t arch; uint16_t reserved; uint32_t pageSize; void *minAddr; void *maxAddr; uintptr_t mask;
                 uint32_t count; uint32_t type; uint32_t granularity; uint16_t level; uint16_t revision; } SYSTEM_INFO;

static void fill_system_info(SYSTEM_INFO *info)
{
    struct utsname u; uname(&u);
    memset(info, 0, sizeof *info);
    info->arch = (strstr(u.machine, "64") != NULL) ? 9 /* AMD64 */ : 0 /* INTEL */;
    info->pageSize = (uint32_t)sysconf(_SC_PAGESIZE);
    info->count = (uint32_t)sysconf(_SC_NPROCESSORS_ONLN);
    info->granularity = 65536;
}

void GetNativeSystemInfo(SYSTEM_INFO *info) { fill_system_info(info); }
void GetSystemInfo(SYSTEM_INFO *info) { fill_system_info(info); }

typedef struct { int32_t size, major, minor, build, platform; uint16_t csd[128]; int16_t spMajor, spMinor, suite; uint8_t productType, reserved; } OSVERSIONINFOEXW;

int GetVersionExW(OSVERSIONINFOEXW *info)
{
    info->major = 10; info->minor = 0; info->build = 19045; info->platform = 2;
    info->productType = 1; /* VER_NT_WORKSTATION */
    return 1;
}
int GetVersionEx(OSVERSIONINFOEXW *info) { return GetVersionExW(info); }

static unsigned int last_error;
unsigned int GetLastError(void) { return last_error; }

/* Named pipes of the setup are not available here: the calls fail as Windows does for a missing pipe. */
intptr_t CreateNamedPipeW(const uint16_t *name, unsigned a, unsigned b, unsigned c, unsigned d, unsigned e, unsigned f, void *g) { last_error = 2; return -1; }
intptr_t CreateNamedPipe(const uint16_t *name, unsigned a, unsigned b, unsigned c, unsigned d, unsigned e, unsigned f, void *g) { last_error = 2; return -1; }
int ConnectNamedPipe(intptr_t h, void *o) { last_error = 6; return 0; }
int WaitNamedPipeW(const uint16_t *name, int timeout) { last_error = 2; return 0; }
int WaitNamedPipe(const uint16_t *name, int timeout) { last_error = 2; return 0; }
int CloseHandle(intptr_t h) { return 1; }
int ReadFile(intptr_t h, void *b, unsigned n, void *r, void *o) { last_error = 6; return 0; }
int WriteFile(intptr_t h, const void *b, unsigned n, void *w, unsigned o) { last_error = 6; return 0; }
int FlushFileBuffers(intptr_t h) { return 1; }
intptr_t CreateFileW(const uint16_t *name, unsigned access_, unsigned share, void *sa, unsigned disp, unsigned flags, intptr_t tmpl) { last_error = 2; return -1; }
intptr_t CreateFile(const uint16_t *name, unsigned access_, unsigned share, void *sa, unsigned disp, unsigned flags, intptr_t tmpl) { last_error = 2; return -1; }
unsigned GetFinalPathNameByHandleW(intptr_t h, uint16_t *path, unsigned n, unsigned flags) { if (n) path[0] = 0; return 0; }

/* advapi32 */
int InitializeSecurityDescriptor(void *sd, unsigned revision) { memset(sd, 0, 20); ((uint8_t *)sd)[0] = (uint8_t)revision; return 1; }
int SetSecurityDescriptorDacl(void *sd, int present, void *dacl, int defaulted) { return 1; }

/* user32: the system menu of the setup window (close box greyed while installing) */
intptr_t GetSystemMenu(intptr_t hwnd, int revert) { return 0; }
int EnableMenuItem(intptr_t menu, int id, int enable) { return 0; }

/* Restart and uptime: the system of the stand-in "starts" when a restart is asked for (after its timeout). */
static uint64_t now_ms(clockid_t clock) { struct timespec t; clock_gettime(clock, &t); return (uint64_t)t.tv_sec * 1000 + t.tv_nsec / 1000000; }

int OpenProcessToken(intptr_t process, unsigned access_, intptr_t *token) { *token = 1; return 1; }
int LookupPrivilegeValueW(const uint16_t *system, const uint16_t *name, int64_t *luid) { *luid = 19; /* SE_SHUTDOWN_PRIVILEGE */ return 1; }
int AdjustTokenPrivileges(intptr_t token, int disableAll, void *newState, unsigned length, void *previous, void *returnLength) { return 1; }

int InitiateSystemShutdownExW(const uint16_t *machine, const uint16_t *message, unsigned timeout, int force, int reboot, unsigned reason)
{
    char db[1024], file[1100]; db_folder(db, sizeof db);
    snprintf(file, sizeof file, "%s/restart", db);
    FILE *f = fopen(file, "w"); if (!f) { last_error = 5; return 0; }
    fprintf(f, "%llu\n", (unsigned long long)(now_ms(CLOCK_REALTIME) + (uint64_t)timeout * 1000)); fclose(f);
    return 1;
}

uint64_t GetTickCount64(void)
{
    char db[1024], file[1100], value[64]; db_folder(db, sizeof db);
    snprintf(file, sizeof file, "%s/restart", db);
    FILE *f = fopen(file, "r");
    if (!f) return now_ms(CLOCK_BOOTTIME);
    unsigned long long started = 0;
    if (fgets(value, sizeof value, f)) started = strtoull(value, NULL, 10);
    fclose(f);
    uint64_t now = now_ms(CLOCK_REALTIME);
    return now > started ? now - started : 0;
}
