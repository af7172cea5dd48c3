/*
 * Stand-in for kmxcommon.dll, the product's native messaging client library (P/Invoked by
 * src/Data/CoreManager.cs). Built as an ELF shared object named kmxcommon.dll next to the exe.
 * It talks to the stand-in server (stubs/server) over TCP (KMX_SERVER=host:port, default
 * 127.0.0.1:7100) with a line protocol (README, "Line protocol"): each call goes out as one JSON
 * line {"fn":...,"args":[...]}; one reader thread parses the server's lines (LOGIN, LOGOUT,
 * EVENT, UPLOADED, DLCHUNK, DOWNLOADED) and calls the registered callbacks from that thread.
 * Handled here: initialize/release, callbacks, connection state, audio length and play, file
 * upload (worker thread, base64 chunks), download chunks, cancel flags.
 */
#include <netdb.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

typedef const char *S;
typedef void (*CodeCb)(int result);
typedef void (*CommonCb)(int evt, int result, S data, int size);
typedef void (*PercentCb)(int progress, int total, uint16_t isDownload, S ci, S mi);
typedef void (*UploadCb)(S url, S ci, S mi);
typedef void (*DownloadCb)(uint16_t ok, S ci, S mi);

static CodeCb loginCb, logoutCb;
static CommonCb commonCb;
static PercentCb percentCb;
static UploadCb uploadCb;
static DownloadCb downloadCb;

static int sock = -1, online;                  /* both guarded by wlock */
static pthread_mutex_t wlock = PTHREAD_MUTEX_INITIALIZER;
static volatile int upGen, dlGen;               /* bumped by KmxCancelUpload / KmxCancelDownload */

typedef struct Download { struct Download *next; char *mi, *ci, *path; FILE *f; int gen; } Download;
static Download *downloads;
static pthread_mutex_t dlock = PTHREAD_MUTEX_INITIALIZER;

/* ---- growing text buffer, JSON lines ---- */
typedef struct { char *p; size_t n, cap; } Buf;

static void put(Buf *b, const char *s, size_t len)
{
    if (b->n + len + 2 > b->cap)
    {
        b->cap = (b->n + len + 2) * 2;
        b->p = realloc(b->p, b->cap);
    }
    memcpy(b->p + b->n, s, len);
    b->n += len;
    b->p[b->n] = 0;
}
#define PUTS(b, s) put(b, s, strlen(s))

static void putJsonString(Buf *b, S s)
{
    char esc[8];
    PUTS(b, "\"");
    for (s = s ? s : ""; *s; s++)
    {
        unsigned char c = (unsigned char)*s;
        if (c == '"' || c == '\\') { esc[0] = '\\'; esc[1] = c; put(b, esc, 2); }
        else if (c == '\n') PUTS(b, "\\n");
        else if (c == '\r') PUTS(b, "\\r");
        else if (c == '\t') PUTS(b, "\\t");
        else if (c < 0x20) { snprintf(esc, sizeof esc, "\\u%04x", c); PUTS(b, esc); }
        else put(b, s, 1);
    }
    PUTS(b, "\"");
}

/* {"fn":"<fn>","args":[...]  (no closing brace); kinds: s = string, i = int, b = bool */
static void head(Buf *b, S fn, S kinds, va_list ap)
{
    char num[16];
    PUTS(b, "{\"fn\":\"");
    PUTS(b, fn);
    PUTS(b, "\",\"args\":[");
    for (S k = kinds; *k; k++)
    {
        if (k != kinds) PUTS(b, ",");
        if (*k == 's') putJsonString(b, va_arg(ap, S));
        else if (*k == 'b') { int v = va_arg(ap, int); PUTS(b, v ? "true" : "false"); }
        else { snprintf(num, sizeof num, "%d", va_arg(ap, int)); PUTS(b, num); }
    }
    PUTS(b, "]");
}

/* Writes the line and frees it: 0 (KmxErrorNone) when written, 1 (KmxErrorNetwork) when not connected. */
static int sendLine(Buf *b)
{
    int rst = 1;
    PUTS(b, "\n");
    pthread_mutex_lock(&wlock);
    if (sock >= 0)
    {
        size_t off = 0;
        ssize_t w = 0;
        while (off < b->n && (w = send(sock, b->p + off, b->n - off, MSG_NOSIGNAL)) > 0) off += w;
        rst = off < b->n;
    }
    pthread_mutex_unlock(&wlock);
    free(b->p);
    return rst;
}

static int forward(S fn, S kinds, ...)
{
    Buf b = { 0 };
    va_list ap;
    va_start(ap, kinds);
    head(&b, fn, kinds, ap);
    va_end(ap);
    PUTS(&b, "}");
    return sendLine(&b);
}

/* forward() with one more member after "args": ,"size":<size> */
static int forwardSized(long size, S fn, S kinds, ...)
{
    Buf b = { 0 };
    char tail[32];
    va_list ap;
    va_start(ap, kinds);
    head(&b, fn, kinds, ap);
    va_end(ap);
    snprintf(tail, sizeof tail, ",\"size\":%ld}", size);
    PUTS(&b, tail);
    return sendLine(&b);
}

/* ---- base64 ---- */
static const char B64[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";

static void b64encode(const unsigned char *in, size_t n, char *out)
{
    for (size_t i = 0; i < n; i += 3)
    {
        uint32_t v = in[i] << 16 | (i + 1 < n ? in[i + 1] << 8 : 0) | (i + 2 < n ? in[i + 2] : 0);
        *out++ = B64[v >> 18];
        *out++ = B64[v >> 12 & 63];
        *out++ = i + 1 < n ? B64[v >> 6 & 63] : '=';
        *out++ = i + 2 < n ? B64[v & 63] : '=';
    }
    *out = 0;
}

/* Decodes in place; returns the byte count. Stops at '=' or anything else not base64. */
static size_t b64decode(char *s)
{
    size_t n = 0;
    uint32_t v = 0;
    int bits = 0;
    for (const char *p = s, *q; *p && (q = strchr(B64, *p)); p++)
    {
        v = v << 6 | (uint32_t)(q - B64);
        if ((bits += 6) >= 8) s[n++] = (char)(v >> (bits -= 8));
    }
    return n;
}

/* ---- downloads (list, found by message id) ---- */
static Download *findDownload(S mi)
{
    pthread_mutex_lock(&dlock);
    Download *d = downloads;
    while (d && strcmp(d->mi, mi)) d = d->next;
    pthread_mutex_unlock(&dlock);
    return d;
}

static void endDownload(Download *d, int ok)
{
    pthread_mutex_lock(&dlock);
    Download **pp = &downloads;
    while (*pp != d) pp = &(*pp)->next;
    *pp = d->next;
    pthread_mutex_unlock(&dlock);
    if (d->f && ferror(d->f)) ok = 0;
    if (d->f && fclose(d->f)) ok = 0;
    if (ok >= 0 && downloadCb) downloadCb(ok ? '1' : '0', d->ci, d->mi);
    free(d->mi); free(d->ci); free(d->path); free(d);
}

/* Returns 1 when KmxCancelDownload was called since the download began; the download is then ended. */
static int downloadCancelled(Download *d)
{
    if (d->gen == dlGen) return 0;
    forward("KmxDownloadCancel", "s", d->mi);
    if (d->f) { fclose(d->f); d->f = NULL; }
    remove(d->path);
    endDownload(d, 0);
    return 1;
}

/* ---- reader thread ---- */
/* Splits s at spaces into n fields, the last one taking the rest of the line; missing fields are "". */
static void split(char *s, char **f, int n)
{
    int i = 0;
    for (; i < n - 1 && s; i++)
    {
        f[i] = s;
        if ((s = strchr(s, ' '))) *s++ = 0;
    }
    if (s) f[i++] = s;
    while (i < n) f[i++] = "";
}

static void handleLine(char *line, int fd)
{
    char *f[5];
    Download *d;
    if (!strncmp(line, "EVENT ", 6))
    {
        split(line, f, 4);
        if (commonCb) commonCb(atoi(f[1]), atoi(f[2]), f[3], (int)strlen(f[3]));
    }
    else if (!strncmp(line, "LOGIN ", 6))
    {
        split(line, f, 2);
        pthread_mutex_lock(&wlock);
        online = atoi(f[1]) == 0;
        pthread_mutex_unlock(&wlock);
        if (loginCb) loginCb(atoi(f[1]));
    }
    else if (!strncmp(line, "LOGOUT ", 7))
    {
        split(line, f, 2);
        pthread_mutex_lock(&wlock);
        if (sock == fd) { sock = -1; online = 0; }
        pthread_mutex_unlock(&wlock);
        shutdown(fd, SHUT_RDWR);                    /* the read loop then ends and closes */
        if (logoutCb) logoutCb(atoi(f[1]));
    }
    else if (!strncmp(line, "UPLOADED ", 9))
    {
        split(line, f, 4);                          /* UPLOADED ci mi url */
        if (uploadCb) uploadCb(f[3], f[1], f[2]);
    }
    else if (!strncmp(line, "DLCHUNK ", 8))
    {
        split(line, f, 5);                          /* DLCHUNK mi done total base64 */
        if (!(d = findDownload(f[1])) || downloadCancelled(d)) return;
        if (!d->f) d->f = fopen(d->path, "wb");
        if (d->f) fwrite(f[4], 1, b64decode(f[4]), d->f);
        if (percentCb) percentCb(atoi(f[2]), atoi(f[3]), '1', d->ci, d->mi);
    }
    else if (!strncmp(line, "DOWNLOADED ", 11))
    {
        split(line, f, 4);                          /* DOWNLOADED ok ci mi */
        if (!(d = findDownload(f[3])) || downloadCancelled(d)) return;
        int ok = atoi(f[1]) == 1;
        if (ok && !d->f) d->f = fopen(d->path, "wb"); /* empty file: no chunk came */
        endDownload(d, ok && d->f);
    }
}

static void *reader(void *arg)
{
    int fd = (int)(intptr_t)arg;
    Buf b = { 0 };
    char chunk[65536], *nl;
    ssize_t r;
    while ((r = recv(fd, chunk, sizeof chunk, 0)) > 0)
    {
        put(&b, chunk, r);
        size_t start = 0;
        while ((nl = memchr(b.p + start, '\n', b.n - start)))
        {
            *nl = 0;
            if (nl > b.p + start && nl[-1] == '\r') nl[-1] = 0;
            handleLine(b.p + start, fd);
            start = nl + 1 - b.p;
        }
        memmove(b.p, b.p + start, b.n -= start);
    }
    free(b.p);
    pthread_mutex_lock(&wlock);
    if (sock == fd) { sock = -1; online = 0; }
    pthread_mutex_unlock(&wlock);
    close(fd);
    return NULL;
}

/* Connects to KMX_SERVER and starts the reader thread unless connected: 0 ok, 1 (KmxErrorNetwork) failed. */
static int connectServer(void)
{
    pthread_mutex_lock(&wlock);
    if (sock < 0)
    {
        char host[256] = "127.0.0.1", *port = "7100";
        S env = getenv("KMX_SERVER");
        if (env && *env)
        {
            snprintf(host, sizeof host, "%s", env);
            char *colon = strrchr(host, ':');
            if (colon) { *colon = 0; port = colon + 1; }
        }
        struct addrinfo hints = { .ai_socktype = SOCK_STREAM }, *ai, *a;
        if (getaddrinfo(host, port, &hints, &ai) == 0)
        {
            for (a = ai; a && sock < 0; a = a->ai_next)
            {
                if ((sock = socket(a->ai_family, a->ai_socktype, a->ai_protocol)) >= 0 && connect(sock, a->ai_addr, a->ai_addrlen))
                {
                    close(sock);
                    sock = -1;
                }
            }
            freeaddrinfo(ai);
        }
        pthread_t t;
        if (sock >= 0 && pthread_create(&t, NULL, reader, (void *)(intptr_t)sock) == 0) pthread_detach(t);
        else if (sock >= 0) { close(sock); sock = -1; }
    }
    int rst = sock < 0;
    pthread_mutex_unlock(&wlock);
    return rst;
}

/* ---- upload worker ---- */
typedef struct { char *name, *path, *ci, *mi; int gen; } Upload;

static void *uploader(void *arg)
{
    Upload *u = arg;
    FILE *f = fopen(u->path, "rb");
    long size = f && fseek(f, 0, SEEK_END) == 0 ? ftell(f) : -1;
    int failed = size < 0;
    if (!failed)
    {
        rewind(f);
        failed = forwardSized(size, "KmxAttachFileUpload", "ssss", u->name, u->path, u->ci, u->mi);
    }
    enum { CHUNK = 32768 };
    unsigned char *data = malloc(CHUNK);
    char *text = malloc(CHUNK / 3 * 4 + 8);
    size_t n;
    long sent = 0;
    while (!failed && u->gen == upGen && (n = fread(data, 1, CHUNK, f)) > 0)
    {
        b64encode(data, n, text);
        failed = forward("KmxUploadChunk", "ss", u->mi, text);
        sent += n;
        if (!failed && percentCb) percentCb((int)sent, (int)size, '0', u->ci, u->mi);
    }
    free(data);
    free(text);
    if (f) fclose(f);
    if (failed) { if (uploadCb) uploadCb("", u->ci, u->mi); }
    else forward(u->gen == upGen ? "KmxUploadEnd" : "KmxUploadCancel", "s", u->mi);
    free(u->name); free(u->path); free(u->ci); free(u->mi); free(u);
    return NULL;
}

/* ---- exports: handled locally ---- */
int KmxCoreInitialize(S path) { (void)path; return 0; }

int KmxCoreRelease(void)
{
    pthread_mutex_lock(&wlock);
    if (sock >= 0) shutdown(sock, SHUT_RDWR);
    pthread_mutex_unlock(&wlock);
    return 0;
}

void KmxSetNotifyLogin(CodeCb cb) { loginCb = cb; }
void KmxSetNotifyLogout(CodeCb cb) { logoutCb = cb; }
void KmxSetNotifyCommonUM(CommonCb cb) { commonCb = cb; }
void KmxSetNotifyPercenDoneUM(PercentCb cb) { percentCb = cb; }
void KmxSetNotifyUploadCompleteUM(UploadCb cb) { uploadCb = cb; }
void KmxSetNotifyDownloadCompleteUM(DownloadCb cb) { downloadCb = cb; }

int KmxGetConnectionState(void) { return online ? 3 : 0; }  /* KmxOnline : KmxOffline */
int KmxGetMaxAudioMsgLen(void) { return 180; }
int KmxAudioPlay(S mi) { (void)mi; return 0; }
int KmxCancelUpload(void) { __sync_fetch_and_add(&upGen, 1); return 0; }
int KmxCancelDownload(void) { __sync_fetch_and_add(&dlGen, 1); return 0; }

int KmxLogInServer(S id, S pw, S pin, int passwordType, int serverType)
{
    return connectServer() || forward("KmxLogInServer", "sssii", id, pw, pin, passwordType, serverType);
}

int KmxLogInServerUM(S id, S pw, S pin, S version, int passwordType, int serverType)
{
    return connectServer() || forward("KmxLogInServerUM", "ssssii", id, pw, pin, version, passwordType, serverType);
}

int KmxAttachFileUpload(S name, S path, S ci, S mi)
{
    Upload *u = malloc(sizeof *u);
    *u = (Upload){ strdup(name ? name : ""), strdup(path ? path : ""), strdup(ci ? ci : ""), strdup(mi ? mi : ""), upGen };
    pthread_t t;
    if (pthread_create(&t, NULL, uploader, u)) return 1;
    pthread_detach(t);
    return 0;
}

int KmxAttachFileDownLoad(S url, S path, S ci, S mi)
{
    Download *d = calloc(1, sizeof *d);
    d->mi = strdup(mi ? mi : "");
    d->ci = strdup(ci ? ci : "");
    d->path = strdup(path ? path : "");
    d->gen = dlGen;
    pthread_mutex_lock(&dlock);
    d->next = downloads;
    downloads = d;
    pthread_mutex_unlock(&dlock);
    if (!forward("KmxAttachFileDownLoad", "ssss", url, path, ci, mi)) return 0;
    endDownload(d, -1);                             /* not connected: no callback */
    return 1;
}

/* ---- exports: forwarded as one line each, arguments in CoreManager's DllImport order ---- */
#define FWD(name, kinds, params, ...) int name params { return forward(#name, kinds, ##__VA_ARGS__); }
#define FWDBOOL(name, kinds, params, ...) int name params { return !forward(#name, kinds, ##__VA_ARGS__); }

/* Once the logout is sent the connection is done with: a login after it connects afresh. */
int KmxLogout(void)
{
    int rst = forward("KmxLogout", "");
    pthread_mutex_lock(&wlock);
    sock = -1;
    online = 0;
    pthread_mutex_unlock(&wlock);
    return rst;
}

FWD(KmxSendOrganizationList, "s", (S a), a)
FWD(KmxSendGroupList, "s", (S a), a)
FWD(KmxSendGroupAdd, "s", (S a), a)
FWD(KmxSendGroupUpdate, "ss", (S a, S b), a, b)
FWD(KmxSendGroupDelete, "s", (S a), a)
FWD(KmxSendGroupUserUpdate, "ssssi", (S a, S b, S c, S d, int e), a, b, c, d, e)
FWD(KmxSendGroupUserList, "ss", (S a, S b), a, b)
FWD(KmxSendChatRoomList, "i", (int a), a)
FWD(KmxSendSafList, "sssiii", (S a, S b, S c, int d, int e, int f), a, b, c, d, e, f)
FWD(KmxSendSaveList, "sisssiiiii", (S a, int b, S c, S d, S e, int f, int g, int h, int i, int j), a, b, c, d, e, f, g, h, i, j)
FWD(KmxSendAudioSAFQuery, "s", (S a), a)
FWD(KmxSendInviteChatRoom, "ssi", (S a, S b, int c), a, b, c)
FWD(KmxSendLeaveChatRoom, "si", (S a, int b), a, b)
FWD(KmxSendForwardAudioMessage, "sssi", (S a, S b, S c, int d), a, b, c, d)
FWD(KmxSendUserProfileUpdate, "ssi", (S a, S b, int c), a, b, c)
FWD(KmxSendUserProfile, "s", (S a), a)
FWD(KmxSendChangeMessageStatus, "sss", (S a, S b, S c), a, b, c)
FWD(KmxSendMessageReadRecipient, "ss", (S a, S b), a, b)
FWD(KmxSendMessageRecipient, "s", (S a), a)
FWD(KmxSendPresenceUpdate, "i", (int a), a)
FWD(KmxSendAllPresence, "", (void))
FWD(KmxSendExportChatRoom, "s", (S a), a)
FWD(KmxSendParticipantList, "s", (S a), a)
FWD(KmxSendTextMessageUM, "sssssiii", (S a, S b, S c, S d, S e, int f, int g, int h), a, b, c, d, e, f, g, h)
FWD(KmxAttachFileSendMessageUM, "sssisssiii", (S a, S b, S c, int d, S e, S f, S g, int h, int i, int j), a, b, c, d, e, f, g, h, i, j)
FWD(KmxSendCallMessage, "sssi", (S a, S b, S c, int d), a, b, c, d)
FWD(KmxSendCheckMessage, "sss", (S a, S b, S c), a, b, c)
FWDBOOL(KmxStartAudioRecord, "sssib", (S a, S b, S c, int d, int e), a, b, c, d, e)
FWDBOOL(KmxStopRecording, "", (void))
FWD(KmxSendCheckMessageChatRoom, "ss", (S a, S b), a, b)
FWD(KmxSendCreateChatRoom, "si", (S a, int b), a, b)
FWD(KmxSendUnReadMessageCount, "", (void))
FWD(KmxSendSessionList, "", (void))
FWD(KmxSendSessionDisconnect, "i", (int a), a)
FWD(KmxSendChatRoomNameUpdate, "ss", (S a, S b), a, b)
