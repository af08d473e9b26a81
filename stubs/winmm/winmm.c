/*
 * Stand-in for winmm.dll (Windows multimedia, MCI command strings) on Linux.
 * Built into libwinmm.so, which Mono loads for DllImport("winmm.dll").
 * Only what frmNarration sends is understood, through mciSendStringA:
 *   open new type waveaudio alias <a>   - a new, empty waveaudio recording device
 *   record <a>                          - start recording (the clock runs)
 *   save <a> "<file>" | <file>          - write what was recorded so far as a PCM WAV file
 *   close <a> | close all               - release the device
 * There is no sound card here: the recorded samples are silence, as many as the recording
 * lasted (11025 Hz, 8 bit, mono: the waveaudio default of a new device).
 * Windows paths are mapped to this machine: '\' becomes '/'.
 */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

#define MCIERR_BASE                 256
#define MCIERR_UNRECOGNIZED_KEYWORD (MCIERR_BASE + 3)
#define MCIERR_UNRECOGNIZED_COMMAND (MCIERR_BASE + 5)
#define MCIERR_INVALID_DEVICE_NAME  (MCIERR_BASE + 7)
#define MCIERR_OUT_OF_MEMORY        (MCIERR_BASE + 8)
#define MCIERR_MISSING_PARAMETER    (MCIERR_BASE + 17)
#define MCIERR_FILE_NOT_SAVED       (MCIERR_BASE + 30)
#define MCIERR_DUPLICATE_ALIAS      (MCIERR_BASE + 33)

#define SAMPLE_RATE 11025
#define MAX_TOKENS  16

struct device {
    char alias[128];
    int recording;          /* 1 while the clock runs */
    double start;           /* when the current recording run began */
    double recorded;        /* seconds recorded in finished runs */
    struct device *next;
};

static struct device *devices = NULL;

static double now(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec + ts.tv_nsec / 1e9;
}

static struct device *find(const char *alias)
{
    struct device *d;
    for (d = devices; d; d = d->next)
        if (strcasecmp(d->alias, alias) == 0)
            return d;
    return NULL;
}

static void release(struct device *dev)
{
    struct device **p;
    for (p = &devices; *p; p = &(*p)->next)
        if (*p == dev) {
            *p = dev->next;
            free(dev);
            return;
        }
}

/* Splits the command into words; a "quoted part" is one word without its quotes. */
static int tokenize(char *s, char *tok[])
{
    int n = 0;
    while (*s && n < MAX_TOKENS) {
        while (isspace((unsigned char)*s))
            s++;
        if (!*s)
            break;
        if (*s == '"') {
            tok[n++] = ++s;
            while (*s && *s != '"')
                s++;
        } else {
            tok[n++] = s;
            while (*s && !isspace((unsigned char)*s))
                s++;
        }
        if (*s)
            *s++ = '\0';
    }
    return n;
}

static void put32(unsigned char *p, uint32_t v) { p[0] = v; p[1] = v >> 8; p[2] = v >> 16; p[3] = v >> 24; }
static void put16(unsigned char *p, uint16_t v) { p[0] = v; p[1] = v >> 8; }

static int save_wav(struct device *dev, const char *winpath)
{
    char path[4096];
    unsigned char hdr[44], silence[4096];
    double seconds = dev->recorded + (dev->recording ? now() - dev->start : 0);
    uint32_t bytes = (uint32_t)(seconds * SAMPLE_RATE), left;
    size_t i;
    FILE *f;

    for (i = 0; winpath[i] && i < sizeof(path) - 1; i++)
        path[i] = winpath[i] == '\\' ? '/' : winpath[i];
    path[i] = '\0';

    memcpy(hdr, "RIFF", 4);
    put32(hdr + 4, 36 + bytes);
    memcpy(hdr + 8, "WAVEfmt ", 8);
    put32(hdr + 16, 16);            /* fmt chunk size */
    put16(hdr + 20, 1);             /* PCM */
    put16(hdr + 22, 1);             /* mono */
    put32(hdr + 24, SAMPLE_RATE);   /* samples per second */
    put32(hdr + 28, SAMPLE_RATE);   /* bytes per second */
    put16(hdr + 32, 1);             /* block align */
    put16(hdr + 34, 8);             /* bits per sample */
    memcpy(hdr + 36, "data", 4);
    put32(hdr + 40, bytes);

    f = fopen(path, "wb");
    if (!f)
        return MCIERR_FILE_NOT_SAVED;
    memset(silence, 0x80, sizeof(silence));   /* 8-bit PCM silence */
    if (fwrite(hdr, 1, sizeof(hdr), f) != sizeof(hdr)) {
        fclose(f);
        return MCIERR_FILE_NOT_SAVED;
    }
    for (left = bytes; left > 0; ) {
        size_t n = left < sizeof(silence) ? left : sizeof(silence);
        if (fwrite(silence, 1, n, f) != n) {
            fclose(f);
            return MCIERR_FILE_NOT_SAVED;
        }
        left -= n;
    }
    return fclose(f) == 0 ? 0 : MCIERR_FILE_NOT_SAVED;
}

int mciSendStringA(const char *lpstrCommand, char *lpstrReturnString, unsigned int uReturnLength, void *hwndCallback)
{
    char buf[4096];
    char *tok[MAX_TOKENS];
    int n;
    struct device *dev;

    (void)hwndCallback;
    if (lpstrReturnString && uReturnLength > 0)
        lpstrReturnString[0] = '\0';
    if (!lpstrCommand)
        return MCIERR_UNRECOGNIZED_COMMAND;
    strncpy(buf, lpstrCommand, sizeof(buf) - 1);
    buf[sizeof(buf) - 1] = '\0';
    n = tokenize(buf, tok);
    if (n == 0)
        return MCIERR_UNRECOGNIZED_COMMAND;

    if (strcasecmp(tok[0], "open") == 0) {
        /* open new type waveaudio alias <a> */
        const char *type = NULL, *alias = NULL;
        int i, isnew = 0;
        for (i = 1; i < n; i++) {
            if (strcasecmp(tok[i], "new") == 0)
                isnew = 1;
            else if (strcasecmp(tok[i], "type") == 0 && i + 1 < n)
                type = tok[++i];
            else if (strcasecmp(tok[i], "alias") == 0 && i + 1 < n)
                alias = tok[++i];
            else
                return MCIERR_UNRECOGNIZED_KEYWORD;
        }
        if (!isnew || !type || strcasecmp(type, "waveaudio") != 0)
            return MCIERR_INVALID_DEVICE_NAME;
        if (!alias)
            return MCIERR_MISSING_PARAMETER;
        if (find(alias))
            return MCIERR_DUPLICATE_ALIAS;
        dev = calloc(1, sizeof(*dev));
        if (!dev)
            return MCIERR_OUT_OF_MEMORY;
        strncpy(dev->alias, alias, sizeof(dev->alias) - 1);
        dev->next = devices;
        devices = dev;
        return 0;
    }

    if (strcasecmp(tok[0], "close") == 0 && n >= 2 && strcasecmp(tok[1], "all") == 0) {
        while (devices)
            release(devices);
        return 0;
    }

    if (n < 2)
        return MCIERR_MISSING_PARAMETER;
    dev = find(tok[1]);
    if (!dev)
        return MCIERR_INVALID_DEVICE_NAME;

    if (strcasecmp(tok[0], "record") == 0) {
        if (!dev->recording) {
            dev->recording = 1;
            dev->start = now();
        }
        return 0;
    }
    if (strcasecmp(tok[0], "save") == 0) {
        if (n < 3)
            return MCIERR_MISSING_PARAMETER;
        return save_wav(dev, tok[2]);
    }
    if (strcasecmp(tok[0], "close") == 0) {
        release(dev);
        return 0;
    }
    return MCIERR_UNRECOGNIZED_COMMAND;
}
