/* Stand-in for the native Dorsavel.Base.Toggles.dll (feature toggles).
 * InitAndCheckFeatureToggle(name) reads the stand-in settings file and answers whether the toggle
 * is listed there as enabled. The file holds one toggle name per line ('#' starts a comment).
 * File: $DORSAVEL_TOGGLES_FILE if set, else $HOME/.config/DORSAVEL/FeatureToggles.txt.
 * No file, or a name not listed: the toggle is off (none is on by default). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <ctype.h>

static void toggles_file(char *buf, size_t size)
{
    const char *env = getenv("DORSAVEL_TOGGLES_FILE");
    const char *home = getenv("HOME");
    if (env && *env)
        snprintf(buf, size, "%s", env);
    else
        snprintf(buf, size, "%s/.config/DORSAVEL/FeatureToggles.txt", home ? home : ".");
}

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s)) s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1])) *--end = '\0';
    return s;
}

int InitAndCheckFeatureToggle(const char *toggle)
{
    char path[4096], line[1024];
    int enabled = 0;
    FILE *f;
    if (toggle == NULL)
        return 0;
    toggles_file(path, sizeof path);
    f = fopen(path, "r");
    if (f == NULL)
        return 0;
    while (!enabled && fgets(line, sizeof line, f))
    {
        char *hash = strchr(line, '#');
        if (hash) *hash = '\0';
        if (strcmp(trim(line), toggle) == 0)
            enabled = 1;
    }
    fclose(f);
    return enabled;
}
