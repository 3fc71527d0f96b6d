/*
 * Stand-in for the Windows API pieces the project calls: user32 (FindWindow, FindWindowEx,
 * SendMessage, SetForegroundWindow, GetWindowThreadProcessId, GetDesktopWindow) and hhctrl.ocx's
 * HtmlHelp, built by gcc as libuser32.so (Mono probes it for DllImport("user32.dll"); a dllmap
 * maps hhctrl.ocx to it). Not Windows: a window is a record that a process registered.
 *
 * Window registry: folder $SWIFT_USER32_DIR (default /tmp/swift-user32), one file per window,
 * named by its handle in decimal, holding one line "class\ttitle\tpid\tport".
 * RegisterWindow / UnregisterWindow (not Windows API) let stand-in processes register a window:
 * its messages arrive over loopback TCP on a thread of its own, one connection per message:
 * u32 msg, u64 wParam, i64 lParam (little-endian), answered by the i64 result of the proc.
 * Strings are UTF-8 (Mono's CharSet.Auto on Unix).
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <errno.h>
#include <netinet/in.h>
#include <netinet/tcp.h>
#include <arpa/inet.h>
#include <pthread.h>
#include <signal.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/socket.h>
#include <sys/stat.h>
#include <sys/types.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
#define DESKTOP_HWND ((intptr_t)0x10010)
#define FIRST_HWND 0x20000

typedef intptr_t (*WNDPROC_T)(intptr_t hwnd, uint32_t msg, uintptr_t wParam, intptr_t lParam);

typedef struct {
	char cls[1024];
	char title[1024];
	long pid;
	int port;
} WINREC;

typedef struct SERVED {
	intptr_t hwnd;
	int listener;
	WNDPROC_T proc;
	struct SERVED *next;
} SERVED;

typedef struct {
	SERVED *served;
	int conn;
} CONN;

static SERVED *served_list;
static pthread_mutex_t served_lock = PTHREAD_MUTEX_INITIALIZER;

static const char *registry_dir(void)
{
	const char *d = getenv("SWIFT_USER32_DIR");
	return (d && *d) ? d : "/tmp/swift-user32";
}

static void record_path(char *buf, size_t len, intptr_t hwnd)
{
	snprintf(buf, len, "%s/%ld", registry_dir(), (long)hwnd);
}

static int process_alive(long pid)
{
	return pid > 0 && (kill((pid_t)pid, 0) == 0 || errno == EPERM);
}

/* Parses a window's record file; 0 when there is none. */
static int parse_record(intptr_t hwnd, WINREC *rec)
{
	char path[4096], line[1024];
	FILE *f;
	char *tab1, *tab2, *tab3;

	if (hwnd <= 0)
		return 0;
	record_path(path, sizeof path, hwnd);
	f = fopen(path, "r");
	if (!f)
		return 0;
	if (!fgets(line, sizeof line, f)) {
		fclose(f);
		return 0;
	}
	fclose(f);
	line[strcspn(line, "\r\n")] = 0;
	tab1 = strchr(line, '\t');
	tab2 = tab1 ? strchr(tab1 + 1, '\t') : NULL;
	tab3 = tab2 ? strchr(tab2 + 1, '\t') : NULL;
	if (!tab3)
		return 0;
	*tab1 = *tab2 = *tab3 = 0;
	snprintf(rec->cls, sizeof rec->cls, "%s", line);
	snprintf(rec->title, sizeof rec->title, "%s", tab1 + 1);
	rec->pid = strtol(tab2 + 1, NULL, 10);
	rec->port = (int)strtol(tab3 + 1, NULL, 10);
	return 1;
}

/* Reads a window's record; 0 when there is none or its process is gone. */
static int read_record(intptr_t hwnd, WINREC *rec)
{
	return parse_record(hwnd, rec) && process_alive(rec->pid);
}

static int cmp_hwnd(const void *a, const void *b)
{
	intptr_t x = *(const intptr_t *)a, y = *(const intptr_t *)b;
	return x < y ? -1 : x > y;
}

/* The registered handles in ascending order; the caller frees the list. */
static intptr_t *list_windows(size_t *count)
{
	DIR *d = opendir(registry_dir());
	struct dirent *e;
	intptr_t *list = NULL;
	size_t n = 0, cap = 0;

	*count = 0;
	if (!d)
		return NULL;
	while ((e = readdir(d)) != NULL) {
		char *end;
		long h = strtol(e->d_name, &end, 10);
		if (*e->d_name == 0 || *end != 0 || h <= 0)
			continue;
		if (n == cap) {
			cap = cap ? cap * 2 : 16;
			list = realloc(list, cap * sizeof *list);
		}
		list[n++] = (intptr_t)h;
	}
	closedir(d);
	if (n)
		qsort(list, n, sizeof *list, cmp_hwnd);
	*count = n;
	return list;
}

/* Registered windows are all top-level; the callers search the desktop's children (parent 0). */
EXPORT intptr_t FindWindowEx(intptr_t parent, intptr_t after, const char *cls, const char *title)
{
	size_t n, i;
	intptr_t *list = list_windows(&n), found = 0;
	WINREC rec;

	(void)parent;
	for (i = 0; i < n && !found; i++) {
		if (after && list[i] <= after)
			continue;
		if (!read_record(list[i], &rec))
			continue;
		if (cls && strcasecmp(cls, rec.cls) != 0)
			continue;
		if (title && strcmp(title, rec.title) != 0)
			continue;
		found = list[i];
	}
	free(list);
	return found;
}

EXPORT intptr_t FindWindow(const char *cls, const char *title)
{
	return FindWindowEx(0, 0, cls, title);
}

static int write_all(int fd, const void *buf, size_t len)
{
	const char *p = buf;
	while (len > 0) {
		ssize_t w = send(fd, p, len, MSG_NOSIGNAL);
		if (w < 0 && errno == EINTR)
			continue;
		if (w <= 0)
			return 0;
		p += w;
		len -= (size_t)w;
	}
	return 1;
}

static int read_all(int fd, void *buf, size_t len)
{
	char *p = buf;
	while (len > 0) {
		ssize_t r = recv(fd, p, len, 0);
		if (r < 0 && errno == EINTR)
			continue;
		if (r <= 0)
			return 0;
		p += r;
		len -= (size_t)r;
	}
	return 1;
}

static void put_le(unsigned char *p, uint64_t v, int bytes)
{
	int i;
	for (i = 0; i < bytes; i++)
		p[i] = (unsigned char)(v >> (8 * i));
}

static uint64_t get_le(const unsigned char *p, int bytes)
{
	uint64_t v = 0;
	int i;
	for (i = bytes - 1; i >= 0; i--)
		v = (v << 8) | p[i];
	return v;
}

/* Delivers the message to the registering process and waits for its answer; 0 if unreachable. */
EXPORT intptr_t SendMessage(intptr_t hwnd, uint32_t msg, uintptr_t wParam, intptr_t lParam)
{
	WINREC rec;
	struct sockaddr_in addr;
	unsigned char req[20], ans[8];
	int fd, one = 1;
	intptr_t result = 0;

	if (!read_record(hwnd, &rec))
		return 0;
	fd = socket(AF_INET, SOCK_STREAM, 0);
	if (fd < 0)
		return 0;
	setsockopt(fd, IPPROTO_TCP, TCP_NODELAY, &one, sizeof one);
	memset(&addr, 0, sizeof addr);
	addr.sin_family = AF_INET;
	addr.sin_addr.s_addr = htonl(INADDR_LOOPBACK);
	addr.sin_port = htons((uint16_t)rec.port);
	put_le(req, msg, 4);
	put_le(req + 4, (uint64_t)wParam, 8);
	put_le(req + 12, (uint64_t)(int64_t)lParam, 8);
	if (connect(fd, (struct sockaddr *)&addr, sizeof addr) == 0 && write_all(fd, req, sizeof req)
			&& read_all(fd, ans, sizeof ans))
		result = (intptr_t)(int64_t)get_le(ans, 8);
	close(fd);
	return result;
}

EXPORT int SetForegroundWindow(intptr_t hwnd)
{
	WINREC rec;
	return read_record(hwnd, &rec);
}

/* The window's process id through pid; the process id stands for the thread id too. */
EXPORT uint32_t GetWindowThreadProcessId(intptr_t hwnd, uint32_t *pid)
{
	WINREC rec;
	*pid = read_record(hwnd, &rec) ? (uint32_t)rec.pid : 0;
	return *pid;
}

EXPORT intptr_t GetDesktopWindow(void)
{
	return DESKTOP_HWND;
}

/* hhctrl.ocx: shows no help; prints the address it was asked to show and logs it. */
EXPORT intptr_t HtmlHelp(intptr_t hwnd, const char *file, uint32_t cmd, uintptr_t data)
{
	const char *log = getenv("SWIFT_HELP_LOG");
	const char *address = file ? file : "";

	(void)hwnd, (void)cmd, (void)data; /* the callers pass HH_DISPLAY_TOPIC: all is in file */
	printf("HtmlHelp: %s\n", address);
	fflush(stdout);
	if (log && *log) {
		FILE *f = fopen(log, "a");
		if (f) {
			fprintf(f, "%s\n", address);
			fclose(f);
		}
	}
	return file ? DESKTOP_HWND : 0;
}

static void *serve_connection(void *arg)
{
	CONN *c = arg;
	unsigned char req[20], ans[8];

	if (read_all(c->conn, req, sizeof req)) {
		intptr_t r = c->served->proc(c->served->hwnd, (uint32_t)get_le(req, 4),
				(uintptr_t)get_le(req + 4, 8), (intptr_t)(int64_t)get_le(req + 12, 8));
		put_le(ans, (uint64_t)(int64_t)r, 8);
		write_all(c->conn, ans, sizeof ans);
	}
	close(c->conn);
	free(c);
	return NULL;
}

/* Each message runs on a thread of its own, so a window can answer while a long one runs. */
static void *serve_window(void *arg)
{
	SERVED *s = arg;
	for (;;) {
		pthread_t t;
		CONN *c;
		int fd = accept(s->listener, NULL, NULL);
		if (fd < 0) {
			if (errno == EINTR || errno == ECONNABORTED)
				continue;
			break; /* shut down by UnregisterWindow */
		}
		c = malloc(sizeof *c);
		c->served = s;
		c->conn = fd;
		if (pthread_create(&t, NULL, serve_connection, c) == 0)
			pthread_detach(t);
		else {
			close(fd);
			free(c);
		}
	}
	close(s->listener);
	return NULL;
}

static void make_dirs(const char *dir)
{
	char buf[4096], *p;
	snprintf(buf, sizeof buf, "%s", dir);
	for (p = buf + 1; *p; p++) {
		if (*p == '/') {
			*p = 0;
			mkdir(buf, 0777);
			*p = '/';
		}
	}
	mkdir(buf, 0777);
}

/* Forgets the windows of processes that are gone. */
static void remove_stale_records(void)
{
	size_t n, i;
	intptr_t *list = list_windows(&n);
	for (i = 0; i < n; i++) {
		WINREC rec;
		char path[4096];
		if (parse_record(list[i], &rec) && !process_alive(rec.pid)) {
			record_path(path, sizeof path, list[i]);
			unlink(path);
		}
	}
	free(list);
}

/* Not Windows API: registers a top-level window of this process; 0 on failure. */
EXPORT intptr_t RegisterWindow(const char *cls, const char *title, WNDPROC_T proc)
{
	struct sockaddr_in addr;
	socklen_t alen = sizeof addr;
	char tmp[4096], path[4096];
	const char *dir = registry_dir();
	SERVED *s;
	pthread_t t;
	FILE *f;
	long h;
	int fd, tries;

	make_dirs(dir);
	remove_stale_records();
	fd = socket(AF_INET, SOCK_STREAM, 0);
	if (fd < 0)
		return 0;
	memset(&addr, 0, sizeof addr);
	addr.sin_family = AF_INET;
	addr.sin_addr.s_addr = htonl(INADDR_LOOPBACK);
	if (bind(fd, (struct sockaddr *)&addr, sizeof addr) != 0 || listen(fd, 64) != 0
			|| getsockname(fd, (struct sockaddr *)&addr, &alen) != 0) {
		close(fd);
		return 0;
	}
	snprintf(tmp, sizeof tmp, "%s/.new-%ld-%d", dir, (long)getpid(), ntohs(addr.sin_port));
	f = fopen(tmp, "w");
	if (!f) {
		close(fd);
		return 0;
	}
	fprintf(f, "%s\t%s\t%ld\t%d\n", cls, title, (long)getpid(), ntohs(addr.sin_port));
	fclose(f);
	/* link() claims a free handle atomically (remove_stale_records freed those of gone processes). */
	h = FIRST_HWND + (long)(getpid() % 0x10000) * 16;
	for (tries = 0; tries < 100000; tries++, h++) {
		record_path(path, sizeof path, (intptr_t)h);
		if (link(tmp, path) == 0)
			break;
		if (errno != EEXIST) {
			h = 0;
			break;
		}
	}
	unlink(tmp);
	if (h <= 0 || tries == 100000) {
		close(fd);
		return 0;
	}
	s = malloc(sizeof *s);
	s->hwnd = (intptr_t)h;
	s->listener = fd;
	s->proc = proc;
	if (pthread_create(&t, NULL, serve_window, s) != 0) {
		unlink(path);
		close(fd);
		free(s);
		return 0;
	}
	pthread_detach(t);
	pthread_mutex_lock(&served_lock);
	s->next = served_list;
	served_list = s;
	pthread_mutex_unlock(&served_lock);
	return (intptr_t)h;
}

/* Not Windows API: removes this process's window; later messages to it find no window. */
EXPORT void UnregisterWindow(intptr_t hwnd)
{
	char path[4096];
	SERVED **p;

	pthread_mutex_lock(&served_lock);
	for (p = &served_list; *p; p = &(*p)->next) {
		if ((*p)->hwnd == hwnd) {
			SERVED *s = *p;
			*p = s->next;
			record_path(path, sizeof path, hwnd);
			unlink(path);
			/* Wakes the accept loop, which then ends; s stays for connections still running. */
			shutdown(s->listener, SHUT_RDWR);
			break;
		}
	}
	pthread_mutex_unlock(&served_lock);
}
