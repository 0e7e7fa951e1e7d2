/* Stands in for the maker's CheckFileHandleLib.dll under Linux (torvenex.exe.config maps it here).
 * FindFileHandle(path): 1 when some process holds the file open (looked up in /proc/<pid>/fd), 0 when
 * none does, -1 on an error, whose text is then left in <temp>/CFH<4 random>.tmp. The path comes as
 * UTF-16; backslashes count as separators. */
#include <dirent.h>
#include <errno.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

static int fail(const char *what, const char *path)
{
    const char *tmp = getenv("TMPDIR");
    char name[PATH_MAX];
    srand((unsigned)time(NULL) ^ (unsigned)getpid());
    snprintf(name, sizeof name, "%s/CFH%04x.tmp", tmp && *tmp ? tmp : "/tmp", rand() & 0xffff);
    FILE *f = fopen(name, "w");
    if (f) {
        fprintf(f, "%s %s: %s\n", what, path, strerror(errno));
        fclose(f);
    }
    return -1;
}

/* UTF-16 to UTF-8, '\' to '/'. */
static void to_utf8(const uint16_t *s, char *out, size_t size)
{
    size_t n = 0;
    for (; *s && n + 4 < size; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000) c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
        if (c == '\\') c = '/';
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = 0xC0 | c >> 6; out[n++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { out[n++] = 0xE0 | c >> 12; out[n++] = 0x80 | (c >> 6 & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
        else { out[n++] = 0xF0 | c >> 18; out[n++] = 0x80 | (c >> 12 & 0x3F); out[n++] = 0x80 | (c >> 6 & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
    }
    out[n] = 0;
}

int FindFileHandle(const uint16_t *filePath)
{
    char path[PATH_MAX], real[PATH_MAX], fd[PATH_MAX], link[PATH_MAX];
    if (!filePath) return -1;
    to_utf8(filePath, path, sizeof path);
    if (!realpath(path, real)) return errno == ENOENT ? 0 : fail("realpath", path);
    DIR *proc = opendir("/proc");
    if (!proc) return fail("opendir /proc", path);
    int found = 0;
    struct dirent *p, *e;
    while (!found && (p = readdir(proc))) {
        if (p->d_name[0] < '0' || p->d_name[0] > '9') continue;
        snprintf(fd, sizeof fd, "/proc/%s/fd", p->d_name);
        DIR *fds = opendir(fd);
        if (!fds) continue; /* another user's process, or gone */
        while (!found && (e = readdir(fds))) {
            snprintf(fd, sizeof fd, "/proc/%s/fd/%s", p->d_name, e->d_name);
            ssize_t len = readlink(fd, link, sizeof link - 1);
            if (len > 0) {
                link[len] = 0;
                found = strcmp(link, real) == 0;
            }
        }
        closedir(fds);
    }
    closedir(proc);
    return found;
}
