/* Stand-in helper (not a Windows header): pairs of Winsock error codes (WSAE*) and Linux errno
   values, shared by stubs/Ws2_32.c (errno -> WSAGetLastError) and stubs/kernel32.c (FormatMessage). */
#include <errno.h>

static const int wsa_errno_pairs[][2] = {
    {10004, EINTR}, {10009, EBADF}, {10013, EACCES}, {10014, EFAULT}, {10022, EINVAL},
    {10024, EMFILE}, {10035, EWOULDBLOCK}, {10035, EINPROGRESS}, {10036, EINPROGRESS},
    {10037, EALREADY}, {10038, ENOTSOCK}, {10039, EDESTADDRREQ}, {10040, EMSGSIZE},
    {10041, EPROTOTYPE}, {10042, ENOPROTOOPT}, {10043, EPROTONOSUPPORT}, {10045, EOPNOTSUPP},
    {10047, EAFNOSUPPORT}, {10048, EADDRINUSE}, {10049, EADDRNOTAVAIL}, {10050, ENETDOWN},
    {10051, ENETUNREACH}, {10052, ENETRESET}, {10053, ECONNABORTED}, {10054, ECONNRESET},
    {10054, EPIPE}, {10055, ENOBUFS}, {10056, EISCONN}, {10057, ENOTCONN}, {10058, ESHUTDOWN},
    {10060, ETIMEDOUT}, {10061, ECONNREFUSED}, {10064, EHOSTDOWN}, {10065, EHOSTUNREACH},
};
#define WSA_PAIRS ((int)(sizeof(wsa_errno_pairs) / sizeof(wsa_errno_pairs[0])))
