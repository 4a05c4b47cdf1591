/* Stand-in for Windows' Ws2_32.dll (Winsock 2), loaded by Mono as libWs2_32.so.
   Only the functions that WS2.ws2 (001_ZalsaRen/src/WS2/ws2.cs) declares and VSock /
   VSockAsync call, done on real Linux sockets (a SOCKET is the file descriptor).
   WSAAsyncSelect works as in Winsock: the socket becomes non-blocking, and a watcher thread posts
   the window message (wParam = socket, lParam = event | error << 16) for FD_CONNECT (once, when
   connect ends), FD_READ (again only after the next recv/recvfrom) and FD_CLOSE (peer closed, no
   data left). A message is posted as Mono's X11 WinForms driver posts its own: an X ClientMessage
   of type "_SWF_PostMessageAtom" (ptr1..ptr4 = hwnd, message, wParam, lParam) sent to the window. */
// LIBS: -lX11
#include <X11/Xlib.h>
#include <arpa/inet.h>
#include <fcntl.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/syscall.h>
#include <unistd.h>
#include "wsaerr.h"

#define FD_READ 0x01
#define FD_CONNECT 0x10
#define FD_CLOSE 0x20
#define MAX_SEL 256

typedef intptr_t SOCKET;

/* The Winsock names are exported under their own symbols (send, recv, ...); inside, the kernel is
   called directly (sys_*) so that no call lands on libc's functions of the same name, or on these. */
SOCKET ws_socket(int, int, int) __asm__("socket");
int ws_connect(SOCKET, const struct sockaddr *, int) __asm__("connect");
int ws_recv(SOCKET, char *, int, int) __asm__("recv");
int ws_recvfrom(SOCKET, char *, int, int, struct sockaddr *, int *) __asm__("recvfrom");
int ws_send(SOCKET, const char *, int, int) __asm__("send");
int ws_sendto(SOCKET, const char *, int, int, const struct sockaddr *, int) __asm__("sendto");
int ws_bind(SOCKET, const struct sockaddr *, int) __asm__("bind");
int ws_listen(SOCKET, int) __asm__("listen");
SOCKET ws_accept(SOCKET, struct sockaddr *, int *) __asm__("accept");
int ws_shutdown(SOCKET, int) __asm__("shutdown");
uint32_t ws_inet_addr(const char *) __asm__("inet_addr");
uint16_t ws_htons(uint16_t) __asm__("htons");

#define sys_socket(a, b, c) syscall(SYS_socket, a, b, c)
#define sys_connect(a, b, c) syscall(SYS_connect, a, b, c)
#define sys_recvfrom(a, b, c, d, e, f) syscall(SYS_recvfrom, a, b, c, d, e, f)
#define sys_sendto(a, b, c, d, e, f) syscall(SYS_sendto, a, b, c, d, e, f)
#define sys_bind(a, b, c) syscall(SYS_bind, a, b, c)
#define sys_listen(a, b) syscall(SYS_listen, a, b)
#define sys_accept(a, b, c) syscall(SYS_accept, a, b, c)
#define sys_shutdown(a, b) syscall(SYS_shutdown, a, b)

static __thread int last_error;

/* a SOCKET closed here stays invalid (WSAENOTSOCK) as in Winsock, even when Linux has given its fd
   number to a file since; sockets made elsewhere in the process (RemoteShare stand-in) are taken as they are */
#define MAX_FD 65536
static unsigned char closed[MAX_FD];
#define CHECK(s) if ((s) < 0 || (s) >= MAX_FD || closed[(s)]) return set_error(ENOTSOCK)

static int set_error(int e)
{
    int i;
    last_error = 10022; /* WSAEINVAL */
    for (i = 0; i < WSA_PAIRS; i++)
        if (wsa_errno_pairs[i][1] == e) { last_error = wsa_errno_pairs[i][0]; break; }
    return -1;
}

/* WSAAsyncSelect registrations */
typedef struct {
    int fd, msg, events, used;
    unsigned long hwnd;
    int connecting;     /* connect() in progress: FD_CONNECT pending */
    int connect_err;    /* connect() failed at once: FD_CONNECT with this error */
    int read_posted;    /* FD_READ posted, not re-enabled by recv yet */
    int closed;         /* FD_CLOSE posted (or end of stream seen) */
    int dgram;          /* UDP: no end of stream; an error (ICMP) is read by the next recv */
} sel_t;

static sel_t sels[MAX_SEL];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_t watcher;
static int watcher_on;
static Display *dpy;
static Atom post_atom;

static sel_t *find_sel(int fd)
{
    int i;
    for (i = 0; i < MAX_SEL; i++)
        if (sels[i].used && sels[i].fd == fd) return &sels[i];
    return NULL;
}

static void post(sel_t *s, int evt, int err)
{
    XEvent ev;
    if (!dpy) {
        dpy = XOpenDisplay(NULL);
        if (!dpy) { fprintf(stderr, "Ws2_32 stand-in: no X display, event %d lost\n", evt); return; }
        post_atom = XInternAtom(dpy, "_SWF_PostMessageAtom", False);
    }
    memset(&ev, 0, sizeof(ev));
    ev.xclient.type = ClientMessage;
    ev.xclient.window = s->hwnd;
    ev.xclient.message_type = post_atom;
    ev.xclient.format = 32;
    ev.xclient.data.l[0] = (long)s->hwnd;
    ev.xclient.data.l[1] = s->msg;
    ev.xclient.data.l[2] = s->fd;
    ev.xclient.data.l[3] = (evt & 0xffff) | ((err & 0xffff) << 16);
    XSendEvent(dpy, s->hwnd, False, NoEventMask, &ev);
    XFlush(dpy);
}

static int wsa_of(int e)
{
    set_error(e);
    return last_error;
}

static void *watch(void *arg)
{
    struct pollfd pfd[MAX_SEL];
    int idx[MAX_SEL];
    (void)arg;
    for (;;) {
        int i, n = 0;
        pthread_mutex_lock(&lock);
        for (i = 0; i < MAX_SEL; i++) {
            sel_t *s = &sels[i];
            if (!s->used) continue;
            if (s->connect_err && (s->events & FD_CONNECT)) {
                post(s, FD_CONNECT, wsa_of(s->connect_err));
                s->connect_err = 0;
                s->connecting = 0;
                continue;
            }
            if (s->connecting) {
                if (s->events & FD_CONNECT) { pfd[n].fd = s->fd; pfd[n].events = POLLOUT; idx[n++] = i; }
            } else if (!s->closed && (((s->events & FD_READ) && !s->read_posted) || (s->events & FD_CLOSE))) {
                pfd[n].fd = s->fd; pfd[n].events = POLLIN; idx[n++] = i;
            }
        }
        pthread_mutex_unlock(&lock);

        if (poll(pfd, n, 20) <= 0) { if (n == 0) usleep(20000); continue; }

        pthread_mutex_lock(&lock);
        for (i = 0; i < n; i++) {
            sel_t *s = &sels[idx[i]];
            if (!pfd[i].revents || !s->used || s->fd != pfd[i].fd) continue;
            if (s->connecting) {
                int err = 0;
                socklen_t len = sizeof(err);
                getsockopt(s->fd, SOL_SOCKET, SO_ERROR, &err, &len);
                s->connecting = 0;
                post(s, FD_CONNECT, err ? wsa_of(err) : 0);
            } else {
                char c;
                ssize_t r = sys_recvfrom(s->fd, &c, 1, MSG_PEEK | MSG_DONTWAIT, NULL, NULL);
                if (r > 0 || s->dgram) {
                    if ((s->events & FD_READ) && !s->read_posted) { s->read_posted = 1; post(s, FD_READ, 0); }
                } else if (r == 0 || (errno != EAGAIN && errno != EWOULDBLOCK)) {
                    s->closed = 1;
                    if (s->events & FD_CLOSE) post(s, FD_CLOSE, r == 0 ? 0 : wsa_of(errno));
                }
            }
        }
        pthread_mutex_unlock(&lock);
    }
    return NULL;
}

int WSAStartup(uint16_t version, void *data)
{
    /* WSADATA: wVersion, wHighVersion, iMaxSockets, iMaxUdpDg, lpVendorInfo, szDescription[257], szSystemStatus[129] */
    unsigned char *p = data;
    memset(p, 0, 2 * 4 + sizeof(void *) + 257 + 129);
    memcpy(p, &version, 2);
    memcpy(p + 2, &version, 2);
    strcpy((char *)p + 8 + sizeof(void *), "WinSock 2.0 (Linux sockets)");
    strcpy((char *)p + 8 + sizeof(void *) + 257, "Running");
    return 0;
}

int WSACleanup(void) { return 0; }
int WSAGetLastError(void) { return last_error; }
int WSAIsBlocking(void) { return 0; }
int WSACancelBlockingCall(void) { return 0; }

int WSAAsyncSelect(SOCKET s, void *hwnd, int msg, unsigned int events)
{
    CHECK(s);
    sel_t *e;
    int i, type, fl = fcntl((int)s, F_GETFL);
    socklen_t len;
    if (fl < 0) return set_error(ENOTSOCK);
    fcntl((int)s, F_SETFL, fl | O_NONBLOCK);
    pthread_mutex_lock(&lock);
    e = find_sel((int)s);
    if (!e && events) {
        for (i = 0; i < MAX_SEL && sels[i].used; i++) ;
        if (i == MAX_SEL) { pthread_mutex_unlock(&lock); return set_error(ENOBUFS); }
        e = &sels[i];
        memset(e, 0, sizeof(*e));
        e->used = 1;
        e->fd = (int)s;
        len = sizeof(type);
        e->dgram = getsockopt((int)s, SOL_SOCKET, SO_TYPE, &type, &len) == 0 && type == SOCK_DGRAM;
    }
    if (e) {
        /* a new call replaces the previous one; events == 0 ends the notification */
        e->hwnd = (unsigned long)(uintptr_t)hwnd;
        e->msg = msg;
        e->events = (int)events;
        e->read_posted = 0;
        if (!events) e->used = 0;
    }
    if (!watcher_on) { watcher_on = 1; pthread_create(&watcher, NULL, watch, NULL); }
    pthread_mutex_unlock(&lock);
    return 0;
}

/* as in Winsock, a new SOCKET does not take the number of one closed a moment ago (a message for the old one
   may still be queued, and its handler closes it): each gets the next free number above the last one */
static int next_fd = 256;
static int renumber(int fd)
{
    pthread_mutex_lock(&lock);
    int n = fcntl(fd, F_DUPFD, next_fd);
    if (n < 0 || n >= MAX_FD) { if (n >= 0) close(n); n = fcntl(fd, F_DUPFD, next_fd = 256); }
    if (n >= 0) { close(fd); fd = n; next_fd = n + 1; }
    pthread_mutex_unlock(&lock);
    return fd;
}

SOCKET ws_socket(int af, int type, int protocol)
{
    int fd = (int)sys_socket(af, type, protocol);
    if (fd < 0) { set_error(errno); return -1; }
    fd = renumber(fd);
    if (fd < MAX_FD) closed[fd] = 0;
    return fd;
}

int ws_connect(SOCKET s, const struct sockaddr *addr, int len)
{
    CHECK(s);
    sel_t *e;
    if (sys_connect((int)s, addr, (socklen_t)len) == 0) {
        pthread_mutex_lock(&lock);
        if ((e = find_sel((int)s))) e->connect_err = 0, e->connecting = 1; /* posted on writable */
        pthread_mutex_unlock(&lock);
        return 0;
    }
    if (errno == EINPROGRESS || errno == EWOULDBLOCK) {
        pthread_mutex_lock(&lock);
        if ((e = find_sel((int)s))) e->connecting = 1;
        pthread_mutex_unlock(&lock);
        return set_error(EWOULDBLOCK);
    }
    /* an async socket reports the failure through FD_CONNECT, as Winsock does */
    pthread_mutex_lock(&lock);
    if ((e = find_sel((int)s))) {
        e->connect_err = errno;
        pthread_mutex_unlock(&lock);
        return set_error(EWOULDBLOCK);
    }
    pthread_mutex_unlock(&lock);
    return set_error(errno);
}

static void reenable_read(SOCKET s)
{
    sel_t *e;
    pthread_mutex_lock(&lock);
    if ((e = find_sel((int)s))) e->read_posted = 0;
    pthread_mutex_unlock(&lock);
}

int ws_recv(SOCKET s, char *buf, int len, int flags)
{
    CHECK(s);
    ssize_t r = sys_recvfrom((int)s, buf, (size_t)len, flags, NULL, NULL);
    int e = errno;
    reenable_read(s);
    if (r < 0) return set_error(e);
    return (int)r;
}

int ws_recvfrom(SOCKET s, char *buf, int len, int flags, struct sockaddr *from, int *fromlen)
{
    CHECK(s);
    socklen_t fl = fromlen ? (socklen_t)*fromlen : 0;
    ssize_t r = sys_recvfrom((int)s, buf, (size_t)len, flags, from, fromlen ? &fl : NULL);
    int e = errno;
    reenable_read(s);
    if (r < 0) return set_error(e);
    if (fromlen) *fromlen = (int)fl;
    return (int)r;
}

int ws_send(SOCKET s, const char *buf, int len, int flags)
{
    CHECK(s);
    ssize_t r = sys_sendto((int)s, buf, (size_t)len, flags | MSG_NOSIGNAL, NULL, 0);
    if (r < 0) return set_error(errno);
    return (int)r;
}

int ws_sendto(SOCKET s, const char *buf, int len, int flags, const struct sockaddr *to, int tolen)
{
    CHECK(s);
    ssize_t r = sys_sendto((int)s, buf, (size_t)len, flags | MSG_NOSIGNAL, to, (socklen_t)tolen);
    if (r < 0) return set_error(errno);
    return (int)r;
}

int ws_bind(SOCKET s, const struct sockaddr *addr, int len)
{
    CHECK(s);
    if (sys_bind((int)s, addr, (socklen_t)len) < 0) return set_error(errno);
    return 0;
}

int ws_listen(SOCKET s, int backlog)
{
    CHECK(s);
    if (sys_listen((int)s, backlog) < 0) return set_error(errno);
    return 0;
}

SOCKET ws_accept(SOCKET s, struct sockaddr *addr, int *addrlen)
{
    CHECK(s);
    socklen_t l = addrlen ? (socklen_t)*addrlen : 0;
    int fd = (int)sys_accept((int)s, addr, addrlen ? &l : NULL);
    if (fd < 0) { set_error(errno); return -1; }
    fd = renumber(fd);
    if (fd < MAX_FD) closed[fd] = 0;
    if (addrlen) *addrlen = (int)l;
    return fd;
}

int ws_shutdown(SOCKET s, int how)
{
    CHECK(s);
    if (sys_shutdown((int)s, how) < 0) return set_error(errno);
    return 0;
}

int closesocket(SOCKET s)
{
    CHECK(s);
    sel_t *e;
    pthread_mutex_lock(&lock);
    if ((e = find_sel((int)s))) e->used = 0;
    closed[s] = 1;
    pthread_mutex_unlock(&lock);
    if (close((int)s) < 0) return set_error(errno);
    return 0;
}

uint32_t ws_inet_addr(const char *cp)
{
    struct in_addr a;
    if (!cp || inet_aton(cp, &a) == 0) return 0xFFFFFFFFu; /* INADDR_NONE */
    return a.s_addr;
}

uint16_t ws_htons(uint16_t v)
{
    return (uint16_t)((v << 8) | (v >> 8));
}
