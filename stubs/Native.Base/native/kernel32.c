/* Stand-in for the kernel32.dll INI profile functions (GetPrivateProfileInt,
 * GetPrivateProfileString, WritePrivateProfileString), on plain text files in the Windows INI
 * layout: "[section]" lines and "key=value" lines, names compared without case. Strings arrive
 * as 8-bit (ANSI/UTF-8) text. A missing user data folder (LocalApplicationData) is created, as
 * Windows always has it. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <sys/stat.h>

typedef struct { char **v; int n; int cap; } lines_t;

/* Windows paths: backslashes become '/', and a drive letter is dropped as MONO_IOMAP does
 * ("C:\\ProgramData\\x.ini" is /ProgramData/x.ini). */
static void norm_path(const char *in, char *out, size_t size)
{
    size_t i;
    if (((in[0] >= 'A' && in[0] <= 'Z') || (in[0] >= 'a' && in[0] <= 'z')) && in[1] == ':')
        in += 2;
    for (i = 0; in[i] && i + 1 < size; i++)
        out[i] = in[i] == '\\' ? '/' : in[i];
    out[i] = '\0';
}

static void add_line(lines_t *l, const char *s, int at)
{
    if (l->n == l->cap)
    {
        l->cap = l->cap ? l->cap * 2 : 32;
        l->v = realloc(l->v, l->cap * sizeof(char *));
    }
    if (at < 0 || at > l->n) at = l->n;
    memmove(l->v + at + 1, l->v + at, (l->n - at) * sizeof(char *));
    l->v[at] = strdup(s);
    l->n++;
}

static void del_line(lines_t *l, int at)
{
    free(l->v[at]);
    memmove(l->v + at, l->v + at + 1, (l->n - at - 1) * sizeof(char *));
    l->n--;
}

static void free_lines(lines_t *l)
{
    int i;
    for (i = 0; i < l->n; i++) free(l->v[i]);
    free(l->v);
}

static int read_lines(const char *file, lines_t *l)
{
    char path[4096], buf[8192];
    FILE *f;
    memset(l, 0, sizeof *l);
    norm_path(file, path, sizeof path);
    f = fopen(path, "r");
    if (!f) return 0;
    while (fgets(buf, sizeof buf, f))
    {
        size_t n = strlen(buf);
        while (n > 0 && (buf[n - 1] == '\n' || buf[n - 1] == '\r')) buf[--n] = '\0';
        add_line(l, buf, -1);
    }
    fclose(f);
    return 1;
}

/* Windows always has the user's local application data folder (LocalApplicationData, under Mono
 * $XDG_DATA_HOME or ~/.local/share); a new home may lack it, so it is made for a file in it. */
static void local_data_folder(const char *path)
{
    char dir[4096], *p;
    const char *x = getenv("XDG_DATA_HOME"), *h = getenv("HOME");
    if (x && *x) snprintf(dir, sizeof dir, "%s", x);
    else snprintf(dir, sizeof dir, "%s/.local/share", h ? h : "");
    if (strncmp(path, dir, strlen(dir)) != 0 || path[strlen(dir)] != '/') return;
    for (p = dir + 1; *p; p++)
        if (*p == '/') { *p = '\0'; mkdir(dir, 0755); *p = '/'; }
    mkdir(dir, 0755);
}

static int write_lines(const char *file, lines_t *l)
{
    char path[4096];
    FILE *f;
    int i;
    norm_path(file, path, sizeof path);
    local_data_folder(path);
    f = fopen(path, "w");
    if (!f) return 0;
    for (i = 0; i < l->n; i++) fprintf(f, "%s\r\n", l->v[i]);
    fclose(f);
    return 1;
}

/* Copies s[0..n) trimmed into out. */
static void trimmed(const char *s, size_t n, char *out, size_t size)
{
    while (n > 0 && isspace((unsigned char)*s)) { s++; n--; }
    while (n > 0 && isspace((unsigned char)s[n - 1])) n--;
    if (n >= size) n = size - 1;
    memcpy(out, s, n);
    out[n] = '\0';
}

/* Section name of a "[name]" line into out; returns 0 for other lines. */
static int section_of(const char *line, char *out, size_t size)
{
    const char *p = line, *e;
    while (isspace((unsigned char)*p)) p++;
    if (*p != '[') return 0;
    e = strchr(p, ']');
    if (!e) return 0;
    trimmed(p + 1, e - p - 1, out, size);
    return 1;
}

/* Key and value of a "key=value" line; returns 0 for other lines. */
static int key_of(const char *line, char *key, size_t ksize, char *val, size_t vsize)
{
    const char *eq = strchr(line, '=');
    const char *p = line;
    while (isspace((unsigned char)*p)) p++;
    if (!eq || *p == ';' || *p == '[') return 0;
    trimmed(line, eq - line, key, ksize);
    if (val) trimmed(eq + 1, strlen(eq + 1), val, vsize);
    return 1;
}

/* Index of the section line, or -1. */
static int find_section(lines_t *l, const char *section)
{
    char name[1024];
    int i;
    for (i = 0; i < l->n; i++)
        if (section_of(l->v[i], name, sizeof name) && strcasecmp(name, section) == 0)
            return i;
    return -1;
}

/* Index just past the last line of the section starting at s. */
static int section_end(lines_t *l, int s)
{
    char name[1024];
    int i = s + 1;
    while (i < l->n && !section_of(l->v[i], name, sizeof name)) i++;
    return i;
}

static int find_key(lines_t *l, int s, const char *key, char *val, size_t vsize)
{
    char k[1024];
    int i, end = section_end(l, s);
    for (i = s + 1; i < end; i++)
        if (key_of(l->v[i], k, sizeof k, val, vsize) && strcasecmp(k, key) == 0)
            return i;
    return -1;
}

/* Copies a list of strings, each ending in '\0', with a final '\0'. */
static unsigned int copy_list(char **items, int count, char *out, unsigned int size)
{
    unsigned int pos = 0;
    int i;
    if (size < 2) { if (size) out[0] = '\0'; return 0; }
    for (i = 0; i < count; i++)
    {
        size_t n = strlen(items[i]);
        if (pos + n + 2 > size)
        {
            n = size - pos - 2;
            memcpy(out + pos, items[i], n);
            pos += n;
            out[pos] = '\0';
            out[pos + 1] = '\0';
            return size - 2;
        }
        memcpy(out + pos, items[i], n + 1);
        pos += n + 1;
    }
    out[pos] = '\0';
    return pos;
}

unsigned int GetPrivateProfileString(const char *section, const char *key, const char *def,
                                     char *out, unsigned int size, const char *file)
{
    lines_t l;
    char val[8192], name[1024];
    const char *result = NULL;
    unsigned int n;
    int s, i;

    if (out == NULL || size == 0) return 0;
    read_lines(file ? file : "", &l);

    if (section == NULL || key == NULL)
    {
        char **items = malloc((l.n + 1) * sizeof(char *));
        int count = 0;
        if (section == NULL)
        {
            for (i = 0; i < l.n; i++)
                if (section_of(l.v[i], name, sizeof name)) items[count++] = strdup(name);
        }
        else if ((s = find_section(&l, section)) >= 0)
        {
            int end = section_end(&l, s);
            for (i = s + 1; i < end; i++)
                if (key_of(l.v[i], name, sizeof name, NULL, 0)) items[count++] = strdup(name);
        }
        n = copy_list(items, count, out, size);
        for (i = 0; i < count; i++) free(items[i]);
        free(items);
        free_lines(&l);
        return n;
    }

    s = find_section(&l, section);
    if (s >= 0 && find_key(&l, s, key, val, sizeof val) >= 0)
    {
        size_t len = strlen(val);
        /* Surrounding quotes are removed, as Windows does. */
        if (len >= 2 && ((val[0] == '"' && val[len - 1] == '"') || (val[0] == '\'' && val[len - 1] == '\'')))
        {
            memmove(val, val + 1, len - 2);
            val[len - 2] = '\0';
        }
        result = val;
    }
    else
    {
        trimmed(def ? def : "", strlen(def ? def : ""), val, sizeof val);
        result = val;
    }
    n = (unsigned int)strlen(result);
    if (n > size - 1) n = size - 1;
    memcpy(out, result, n);
    out[n] = '\0';
    free_lines(&l);
    return n;
}

unsigned int GetPrivateProfileInt(const char *section, const char *key, int def, const char *file)
{
    char buf[256], *end;
    long v;
    if (GetPrivateProfileString(section, key, "", buf, sizeof buf, file) == 0)
        return (unsigned int)def;
    v = strtol(buf, &end, 10);
    if (end == buf)
        return (unsigned int)def;
    return (unsigned int)v;
}

int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    lines_t l;
    char line[8192];
    int s, k, ok;

    if (section == NULL || file == NULL) return 0;
    read_lines(file, &l);
    s = find_section(&l, section);

    if (key == NULL)
    {
        /* Deletes the whole section. */
        if (s >= 0)
        {
            int end = section_end(&l, s);
            while (end-- > s) del_line(&l, s);
        }
    }
    else
    {
        k = s >= 0 ? find_key(&l, s, key, NULL, 0) : -1;
        if (value == NULL)
        {
            if (k >= 0) del_line(&l, k);
        }
        else
        {
            snprintf(line, sizeof line, "%s=%s", key, value);
            if (k >= 0)
            {
                free(l.v[k]);
                l.v[k] = strdup(line);
            }
            else
            {
                if (s < 0)
                {
                    char head[1024];
                    snprintf(head, sizeof head, "[%s]", section);
                    add_line(&l, head, -1);
                    s = l.n - 1;
                }
                /* New keys go after the last key line of the section. */
                {
                    int end = section_end(&l, s);
                    while (end > s + 1 && l.v[end - 1][strspn(l.v[end - 1], " \t")] == '\0') end--;
                    add_line(&l, line, end);
                }
            }
        }
    }
    ok = write_lines(file, &l);
    free_lines(&l);
    return ok;
}

unsigned int GetPrivateProfileStringA(const char *a, const char *b, const char *c, char *d, unsigned int e, const char *f)
{ return GetPrivateProfileString(a, b, c, d, e, f); }
unsigned int GetPrivateProfileIntA(const char *a, const char *b, int c, const char *d)
{ return GetPrivateProfileInt(a, b, c, d); }
int WritePrivateProfileStringA(const char *a, const char *b, const char *c, const char *d)
{ return WritePrivateProfileString(a, b, c, d); }
