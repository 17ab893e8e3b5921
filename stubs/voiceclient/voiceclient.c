/* Stand-in for the phone's native voice library libvoiceclient.so, the functions that
 * src/GenesisAndroid/NativeVoiceClient.cs imports. No audio: it logs in to the server stand-in
 * (stubs/server) over TCP and carries chat messages and call signalling as text lines.
 * Build: gcc -shared -fPIC -pthread -O2 -o libvoiceclient.so voiceclient.c
 *
 * Protocol (shared with stubs/server/Server.cs): UTF-8, one command per line, fields separated
 * by one space. The last field of a line may hold spaces and is escaped: backslash as "\\",
 * newline as "\n", carriage return as "\r".
 *   client -> server: LOGIN user pass | MSG tojid state text | CALL id jid tracker | ACCEPT id |
 *                     DECLINE id busy(0/1) | END id | HOLD id 0/1 | MUTE id 0/1 |
 *                     DTMF id ev(0-9, 10='*', 11='#') | PING | LOGOUT
 *   server -> client: OK | FAIL reason | MSG fromjid state text | STATE id state jid | PONG
 * Outgoing call ids are chosen here (1, 2, ...); incoming ones by the server (100000 and up).
 * Every callback runs on the library's dispatcher thread, never on the caller's.
 * Env VOICECLIENT_PORT, if set, replaces the port passed to VoiceClientLogin (tests only).
 */
#define _GNU_SOURCE
#include <netdb.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

typedef void (*cb_callstate)(int, const char *, unsigned int);
typedef void (*cb_void)(void);
typedef void (*cb_callerror)(int, unsigned int);
typedef void (*cb_int)(int);
typedef void (*cb_str)(const char *);
typedef void (*cb_tracker)(unsigned int, const char *);
typedef void (*cb_msg)(const char *, int, const char *);

static struct {
    cb_callstate call_state; cb_void audio; cb_callerror call_error; cb_int xmpp_error;
    cb_int sock_close; cb_int xmpp_state; cb_str stats; cb_tracker tracker; cb_msg message;
} cb;

enum { XMPP_OPENING = 2, XMPP_OPEN = 3, XMPP_CLOSED = 4 };
enum { ST_SENTINITIATE = 1, ST_RECEIVEDINITIATE = 2, ST_SENTBUSY = 10, ST_SENTREJECT = 11,
       ST_RECEIVEDBUSY = 12, ST_RECEIVEDREJECT = 13, ST_SENTTERMINATE = 15,
       ST_RECEIVEDTERMINATE = 16, ST_INPROGRESS = 17, ST_DEINIT = 18 };
enum { EV_XMPP, EV_SOCKCLOSE, EV_CALL, EV_TRACKER, EV_MSG, EV_AUDIO, EV_QUIT };

typedef struct ev { int type, a; unsigned id; char *s1, *s2; struct ev *next; } ev;
typedef struct session { int fd, open, closing, quiet; char *user, *pass, *host; int port; } session;
typedef struct call { unsigned id; char *jid; session *s; struct call *next; } call;

static pthread_mutex_t mu = PTHREAD_MUTEX_INITIALIZER;   /* guards everything below */
static pthread_cond_t qcond = PTHREAD_COND_INITIALIZER, rcond = PTHREAD_COND_INITIALIZER;
static ev *qhead, *qtail;
static pthread_t dispatcher;
static int dispatcher_running, readers;
static session *cur;
static call *calls;
static unsigned next_call_id = 1;
static char *turn_server;
static __thread int lib_thread;   /* 1 on the dispatcher, 2 on a reader */

static char *dup0(const char *s) { return strdup(s ? s : ""); }

/* Queue an event for the dispatcher; caller holds mu. Events of a muted session are dropped. */
static void post(session *s, int type, int a, unsigned id, const char *s1, const char *s2)
{
    if (s && s->quiet) return;
    ev *e = calloc(1, sizeof *e);
    e->type = type; e->a = a; e->id = id;
    e->s1 = s1 ? strdup(s1) : NULL; e->s2 = s2 ? strdup(s2) : NULL;
    if (qtail) qtail->next = e; else qhead = e;
    qtail = e;
    pthread_cond_signal(&qcond);
}

static void *dispatch_main(void *arg)
{
    (void)arg; lib_thread = 1;
    for (;;) {
        pthread_mutex_lock(&mu);
        while (!qhead) pthread_cond_wait(&qcond, &mu);
        ev *e = qhead; qhead = e->next; if (!qhead) qtail = NULL;
        pthread_mutex_unlock(&mu);
        int quit = e->type == EV_QUIT;
        switch (e->type) {
        case EV_XMPP: if (cb.xmpp_state) cb.xmpp_state(e->a); break;
        case EV_SOCKCLOSE: if (cb.sock_close) cb.sock_close(e->a); break;
        case EV_CALL: if (cb.call_state) cb.call_state(e->a, e->s1 ? e->s1 : "", e->id); break;
        case EV_TRACKER: if (cb.tracker) cb.tracker(e->id, e->s1); break;
        case EV_MSG: if (cb.message) cb.message(e->s1, e->a, e->s2); break;
        case EV_AUDIO: if (cb.audio) cb.audio(); break;
        }
        free(e->s1); free(e->s2); free(e);
        if (quit) return NULL;
    }
}

static void ensure_dispatcher(void)   /* caller holds mu */
{
    if (dispatcher_running) return;
    dispatcher_running = 1;
    pthread_create(&dispatcher, NULL, dispatch_main, NULL);
}

/* Calls table: id -> remote jid, so locally made state reports carry the jid. */
static call *find_call(unsigned id)
{
    for (call *c = calls; c; c = c->next) if (c->id == id) return c;
    return NULL;
}
static call *add_call(unsigned id, const char *jid, session *s)
{
    call *c = calloc(1, sizeof *c);
    c->id = id; c->jid = dup0(jid); c->s = s; c->next = calls; calls = c;
    return c;
}
static void remove_call(unsigned id)
{
    for (call **p = &calls; *p; p = &(*p)->next)
        if ((*p)->id == id) { call *c = *p; *p = c->next; free(c->jid); free(c); return; }
}

/* Escape the last field of a line. */
static char *escape(const char *s)
{
    s = s ? s : "";
    char *o = malloc(strlen(s) * 2 + 1), *p = o;
    for (; *s; s++) {
        if (*s == '\\') { *p++ = '\\'; *p++ = '\\'; }
        else if (*s == '\n') { *p++ = '\\'; *p++ = 'n'; }
        else if (*s == '\r') { *p++ = '\\'; *p++ = 'r'; }
        else *p++ = *s;
    }
    *p = 0;
    return o;
}
static void unescape(char *s)
{
    char *o = s;
    for (; *s; s++) {
        if (*s == '\\' && s[1]) { s++; *o++ = *s == 'n' ? '\n' : *s == 'r' ? '\r' : *s; }
        else *o++ = *s;
    }
    *o = 0;
}

/* Send one line on a session's socket; caller holds mu. */
static void send_line(session *s, const char *fmt, ...)
{
    if (!s || s->fd < 0) return;
    va_list ap; char *line = NULL;
    va_start(ap, fmt);
    int n = vasprintf(&line, fmt, ap);
    va_end(ap);
    for (int off = 0; n > 0 && off < n;) {
        ssize_t w = send(s->fd, line + off, n - off, MSG_NOSIGNAL);
        if (w <= 0) break;
        off += w;
    }
    free(line);
}
static session *live(void) { return cur && cur->open && !cur->closing ? cur : NULL; }

static char *next_field(char **p)
{
    char *f = *p, *sp = strchr(f, ' ');
    if (sp) { *sp = 0; *p = sp + 1; } else *p = f + strlen(f);
    return f;
}

static int handle_line(session *s, char *line)   /* caller holds mu; returns 0 to stop */
{
    char *p = line, *cmd = next_field(&p);
    if (!strcmp(cmd, "OK")) { s->open = 1; post(s, EV_XMPP, XMPP_OPEN, 0, NULL, NULL); }
    else if (!strcmp(cmd, "FAIL")) return 0;
    else if (!strcmp(cmd, "MSG")) {
        char *jid = next_field(&p); int st = atoi(next_field(&p));
        unescape(p);
        post(s, EV_MSG, st, 0, jid, p);
    } else if (!strcmp(cmd, "STATE")) {
        unsigned id = (unsigned)strtoul(next_field(&p), NULL, 10);
        int st = atoi(next_field(&p));
        unescape(p);
        call *c = find_call(id);
        if (!c && st == ST_RECEIVEDINITIATE) c = add_call(id, p, s);
        if (!c) return 1;   /* already ended here */
        post(s, EV_CALL, st, id, c->jid, NULL);
        if (st == ST_INPROGRESS) post(s, EV_AUDIO, 0, 0, NULL, NULL);
        if (st == ST_RECEIVEDBUSY || st == ST_RECEIVEDREJECT || st == ST_RECEIVEDTERMINATE) {
            post(s, EV_CALL, ST_DEINIT, id, c->jid, NULL);
            remove_call(id);
        }
    }
    return 1;   /* PONG and anything unknown: nothing to report */
}

static void *reader_main(void *arg)
{
    session *s = arg;
    lib_thread = 2;
    char port[16], buf[65536];
    snprintf(port, sizeof port, "%d", s->port);
    pthread_mutex_lock(&mu);
    post(s, EV_XMPP, XMPP_OPENING, 0, NULL, NULL);
    pthread_mutex_unlock(&mu);

    int fd = -1;
    struct addrinfo hints = { .ai_family = AF_UNSPEC, .ai_socktype = SOCK_STREAM }, *res = NULL;
    if (getaddrinfo(s->host, port, &hints, &res) == 0) {
        for (struct addrinfo *ai = res; ai && fd < 0; ai = ai->ai_next) {
            fd = socket(ai->ai_family, ai->ai_socktype, ai->ai_protocol);
            if (fd >= 0 && connect(fd, ai->ai_addr, ai->ai_addrlen) != 0) { close(fd); fd = -1; }
        }
        freeaddrinfo(res);
    }
    pthread_mutex_lock(&mu);
    int was_open = 0;
    if (fd >= 0 && !s->closing) {
        s->fd = fd;
        char *pass = escape(s->pass);
        send_line(s, "LOGIN %s %s\n", s->user, pass);
        free(pass);
        size_t len = 0;
        for (int go = 1; go;) {
            pthread_mutex_unlock(&mu);
            ssize_t n = recv(fd, buf + len, sizeof buf - 1 - len, 0);
            pthread_mutex_lock(&mu);
            if (n <= 0) break;
            len += n; buf[len] = 0;
            char *start = buf, *nl;
            while (go && (nl = strchr(start, '\n'))) {
                *nl = 0;
                if (nl > start && nl[-1] == '\r') nl[-1] = 0;
                go = handle_line(s, start);
                start = nl + 1;
            }
            len -= start - buf;
            memmove(buf, start, len);
            if (len >= sizeof buf - 1) len = 0;   /* an over-long line is dropped */
        }
        was_open = s->open;
        s->fd = -1;
    }
    if (fd >= 0) close(fd);
    if (cur == s) cur = NULL;
    /* Calls of this connection die with it. */
    for (call *c = calls, *n; c; c = n) {
        n = c->next;
        if (c->s != s) continue;
        post(s, EV_CALL, ST_RECEIVEDTERMINATE, c->id, c->jid, NULL);
        post(s, EV_CALL, ST_DEINIT, c->id, c->jid, NULL);
        remove_call(c->id);
    }
    if (was_open) { post(s, EV_SOCKCLOSE, 0, 0, NULL, NULL); post(s, EV_XMPP, XMPP_CLOSED, 0, NULL, NULL); }
    else { post(s, EV_XMPP, XMPP_CLOSED, 0, NULL, NULL); post(s, EV_SOCKCLOSE, 0, 0, NULL, NULL); }
    free(s->user); free(s->pass); free(s->host); free(s);
    readers--;
    pthread_cond_broadcast(&rcond);
    pthread_mutex_unlock(&mu);
    return NULL;
}

/* Ends the current session; quiet sessions report nothing more. Caller holds mu. */
static void close_session(int quiet, int logout)
{
    session *s = cur;
    if (!s) return;
    cur = NULL;
    s->closing = 1;
    if (quiet) s->quiet = 1;
    if (logout) send_line(s, "LOGOUT\n");
    if (s->fd >= 0) shutdown(s->fd, SHUT_RDWR);
}

void VoiceClientInit(cb_callstate callState, cb_void audioPlayout, cb_callerror callError,
                     cb_int xmppError, cb_int socketClose, cb_int xmppState, cb_str statsUpdate,
                     cb_tracker trackerId, cb_msg message)
{
    pthread_mutex_lock(&mu);
    cb.call_state = callState; cb.audio = audioPlayout; cb.call_error = callError;
    cb.xmpp_error = xmppError; cb.sock_close = socketClose; cb.xmpp_state = xmppState;
    cb.stats = statsUpdate; cb.tracker = trackerId; cb.message = message;
    ensure_dispatcher();
    pthread_mutex_unlock(&mu);
}

void VoiceClientLogin(const char *username, const char *password, const char *stun,
                      const char *turn, const char *turnUsername, const char *turnPassword,
                      const char *xmppHost, int xmppPort, int portAllocatorFilter,
                      int useRandomResource)
{
    (void)stun; (void)turnUsername; (void)turnPassword; (void)portAllocatorFilter;
    (void)useRandomResource;
    const char *env = getenv("VOICECLIENT_PORT");
    session *s = calloc(1, sizeof *s);
    s->fd = -1;
    s->user = dup0(username); s->pass = dup0(password); s->host = dup0(xmppHost);
    s->port = env && *env ? atoi(env) : xmppPort;
    pthread_t t;
    pthread_mutex_lock(&mu);
    free(turn_server); turn_server = dup0(turn);
    close_session(1, 1);   /* a new login replaces the old one silently */
    cur = s;
    readers++;
    ensure_dispatcher();
    pthread_create(&t, NULL, reader_main, s);
    pthread_detach(t);
    pthread_mutex_unlock(&mu);
}

void VoiceClientLogout(void)
{
    pthread_mutex_lock(&mu);
    close_session(0, 1);
    pthread_mutex_unlock(&mu);
}

void VoiceClientRelease(void)
{
    pthread_mutex_lock(&mu);
    close_session(1, 1);
    if (!lib_thread) while (readers > 0) pthread_cond_wait(&rcond, &mu);
    int joined = dispatcher_running;
    if (dispatcher_running) { post(NULL, EV_QUIT, 0, 0, NULL, NULL); dispatcher_running = 0; }
    while (calls) remove_call(calls->id);
    free(turn_server); turn_server = NULL;
    pthread_mutex_unlock(&mu);
    if (joined) {
        if (lib_thread == 1) pthread_detach(dispatcher); else pthread_join(dispatcher, NULL);
    }
    pthread_mutex_lock(&mu);
    memset(&cb, 0, sizeof cb);
    pthread_mutex_unlock(&mu);
}

void VoiceClientSendMessage(const char *remoteJid, int state, const char *message)
{
    pthread_mutex_lock(&mu);
    char *m = escape(message);
    send_line(live(), "MSG %s %d %s\n", remoteJid ? remoteJid : "", state, m);
    free(m);
    pthread_mutex_unlock(&mu);
}

void VoiceClientPing(void)
{
    pthread_mutex_lock(&mu);
    send_line(live(), "PING\n");
    pthread_mutex_unlock(&mu);
}

void VoiceClientReplaceTurn(const char *turn)
{
    pthread_mutex_lock(&mu);
    free(turn_server); turn_server = dup0(turn);
    pthread_mutex_unlock(&mu);
}

void VoiceClientCallWithTrackerId(const char *remoteJid, const char *trackerId)
{
    pthread_mutex_lock(&mu);
    ensure_dispatcher();
    session *s = live();
    unsigned id = next_call_id++;
    call *c = add_call(id, remoteJid, s);
    post(NULL, EV_CALL, ST_SENTINITIATE, id, c->jid, NULL);
    if (trackerId && *trackerId) post(NULL, EV_TRACKER, 0, id, trackerId, NULL);
    if (s) {
        char *t = escape(trackerId);
        send_line(s, "CALL %u %s %s\n", id, c->jid, t);
        free(t);
    } else {   /* not connected: the call fails at once */
        post(NULL, EV_CALL, ST_RECEIVEDTERMINATE, id, c->jid, NULL);
        post(NULL, EV_CALL, ST_DEINIT, id, c->jid, NULL);
        remove_call(id);
    }
    pthread_mutex_unlock(&mu);
}

void VoiceClientCall(const char *remoteJid) { VoiceClientCallWithTrackerId(remoteJid, NULL); }

void VoiceClientAcceptCall(unsigned int callId)
{
    pthread_mutex_lock(&mu);
    if (find_call(callId)) send_line(live(), "ACCEPT %u\n", callId);
    pthread_mutex_unlock(&mu);
}

/* Reports a locally ended call (state, then DEINIT) and forgets it. Caller holds mu. */
static void end_local(unsigned id, int state, const char *fmt, int arg)
{
    call *c = find_call(id);
    if (!c) return;
    send_line(live(), fmt, id, arg);
    post(NULL, EV_CALL, state, id, c->jid, NULL);
    post(NULL, EV_CALL, ST_DEINIT, id, c->jid, NULL);
    remove_call(id);
}

void VoiceClientDeclineCall(unsigned int callId, int busy)
{
    pthread_mutex_lock(&mu);
    end_local(callId, busy ? ST_SENTBUSY : ST_SENTREJECT, "DECLINE %u %d\n", busy ? 1 : 0);
    pthread_mutex_unlock(&mu);
}

void VoiceClientEndCall(unsigned int callId)
{
    pthread_mutex_lock(&mu);
    end_local(callId, ST_SENTTERMINATE, "END %u\n", 0);
    pthread_mutex_unlock(&mu);
}

static void send_call_cmd(const char *cmd, unsigned id, int v)
{
    pthread_mutex_lock(&mu);
    if (find_call(id)) send_line(live(), "%s %u %d\n", cmd, id, v);
    pthread_mutex_unlock(&mu);
}
void VoiceClientHoldCall(unsigned int callId, int hold) { send_call_cmd("HOLD", callId, hold ? 1 : 0); }
void VoiceClientMuteCall(unsigned int callId, int mute) { send_call_cmd("MUTE", callId, mute ? 1 : 0); }
void VoiceClientSendDTMF(unsigned int callId, int e) { send_call_cmd("DTMF", callId, e); }
