/*
 * Stand-in for the Gazelle USB receiver and its vendor driver gz.dll: not the device, not its
 * driver. Built with `gcc -shared -fPIC` into libgz.so, which Mono loads for DllImport("gz.dll").
 * It exports the functions GazelleDLL imports, with the record layouts that Gazelle, Receiver,
 * Band and Channel read, and simulates one device: two receivers (VHF 136-174 MHz, UHF 400-470
 * MHz), a vehicle driving a straight track north at a steady speed, a GPS lock after the first
 * few seconds, and RSSI from the distance to a fixed transmitter with fading along the track.
 * GZ_DEVICES sets how many devices are listed (default 1); GZ_OPEN_FAILS makes opening fail.
 */
#include <math.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

enum {
    HW_RESULT_OK = 0,
    HW_RESULT_INVALID_DEVICE,
    HW_RESULT_BATTERY_TOO_LOW,
    HW_RESULT_DEVICE_NOT_RESPONDING,
    HW_RESULT_INVALID_PARAMETER,
    HW_RESULT_SETTING_NOT_PERMITTED
};

typedef int (*callback_t)(void *record, void *user);

#define RECEIVERS 2
#define MAX_CHANNELS 4
#define MAX_RATE 256
#define LOCK_AFTER_S 3
#define SPEED_MPS 15.0
#define START_LAT 45.0
#define START_LON -75.0
#define TX_LAT 45.01
#define TX_LON -74.98
#define EARTH_M 6371009.0
#define PI 3.14159265358979323846

#pragma pack(push, 1)
struct gps_pos { double latitude, longitude, altitude; uint8_t fix, flags; };
struct gps_time { int32_t month, day, year, hour, minute, second; };
struct gps { struct gps_pos pos; struct gps_time time; };
struct data_record {
    uint8_t rx, channel;
    int64_t hz;
    struct gps start, stop;
    uint8_t proc_type;
    uint32_t res_dist;
    uint16_t samples;
};
struct status_record {
    double latitude, longitude, altitude;
    uint8_t lock, satellites;
    int32_t month, day, year, hour, minute, second;
};
#pragma pack(pop)

struct band { uint64_t low, high; uint32_t step, ifbw[8]; };

static const struct band bands[RECEIVERS] = {
    { 136000000ULL, 174000000ULL, 12500, { 6000, 15000, 30000 } },
    { 400000000ULL, 470000000ULL, 12500, { 6000, 15000, 30000 } },
};

struct channel { uint8_t index, ptype; uint64_t hz; uint32_t dmin; };

struct receiver {
    struct channel channels[MAX_CHANNELS];
    int count;
    uint16_t rate;
    uint32_t ifbw;
};

static struct device {
    volatile int open, running, thread_live, stop_thread;
    pthread_t thread;
    pthread_mutex_t lock;
    callback_t status_cb, data_cb;
    void *status_user, *data_user;
    struct receiver rx[RECEIVERS];
    struct timespec opened;
} dev = { .lock = PTHREAD_MUTEX_INITIALIZER };

static int device_count(void)
{
    const char *s = getenv("GZ_DEVICES");
    return s ? atoi(s) : 1;
}

static int valid(void *h) { return h == &dev && dev.open; }

static double seconds_open(void)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    return (now.tv_sec - dev.opened.tv_sec) + (now.tv_nsec - dev.opened.tv_nsec) / 1e9;
}

/* The vehicle drives due north from the start at a steady speed. */
static void position(double t, double *lat, double *lon)
{
    *lat = START_LAT + SPEED_MPS * t / EARTH_M * 180.0 / PI;
    *lon = START_LON;
}

static double metres(double lat1, double lon1, double lat2, double lon2)
{
    double mean = (lat1 + lat2) / 2 * PI / 180;
    double dx = EARTH_M * cos(mean) * (lon2 - lon1) * PI / 180;
    double dy = EARTH_M * (lat2 - lat1) * PI / 180;
    return sqrt(dx * dx + dy * dy);
}

/* Path loss from a 40 dBm transmitter plus two-ray style fading along the track, in dBm. */
static int16_t rssi(double t, uint64_t hz)
{
    double lat, lon, mhz = hz / 1e6;
    position(t, &lat, &lon);
    double km = metres(lat, lon, TX_LAT, TX_LON) / 1000.0;
    double lambda = 3e8 / (double)hz;
    double along = SPEED_MPS * t;
    double fade = 20 * log10(fabs(cos(2 * PI * along / lambda) + 0.6 * sin(2 * PI * along * 0.37 / lambda + 1.0)) + 0.1);
    double level = 40 - (32.45 + 20 * log10(mhz) + 35 * log10(km) + 20) + fade;
    if (level < -120) level = -120;
    if (level > -30) level = -30;
    return (int16_t)lrint(level);
}

static void fill_time(struct gps_time *gt, time_t when)
{
    struct tm tm;
    gmtime_r(&when, &tm);
    gt->month = tm.tm_mon + 1;
    gt->day = tm.tm_mday;
    gt->year = tm.tm_year + 1900;
    gt->hour = tm.tm_hour;
    gt->minute = tm.tm_min;
    gt->second = tm.tm_sec;
}

static void fill_fix(struct gps *g, double t, time_t when)
{
    position(t, &g->pos.latitude, &g->pos.longitude);
    g->pos.altitude = 80.0;
    g->pos.fix = t >= LOCK_AFTER_S ? 0x03 : 0x00;
    g->pos.flags = 0;
    fill_time(&g->time, when);
}

static void send_status(double t, time_t when)
{
    struct status_record s;
    struct gps g;
    fill_fix(&g, t, when);
    s.latitude = g.pos.latitude;
    s.longitude = g.pos.longitude;
    s.altitude = g.pos.altitude;
    s.lock = t >= LOCK_AFTER_S;
    s.satellites = s.lock ? 8 : 2;
    s.month = g.time.month; s.day = g.time.day; s.year = g.time.year;
    s.hour = g.time.hour; s.minute = g.time.minute; s.second = g.time.second;
    if (dev.status_cb) dev.status_cb(&s, dev.status_user);
}

/* One data record per channel in each receiver's table for the second that ended at t. */
static void send_data(double t, time_t when)
{
    for (int r = 0; r < RECEIVERS; r++) {
        pthread_mutex_lock(&dev.lock);
        struct receiver rx = dev.rx[r];
        pthread_mutex_unlock(&dev.lock);
        if (rx.count == 0) continue;
        int share = rx.rate / rx.count;
        for (int c = 0; c < rx.count; c++) {
            struct channel *ch = &rx.channels[c];
            int n = share;
            if (ch->ptype != 3) {
                double spacing = ch->dmin / 16777216.0;
                int driven = spacing > 0 ? (int)(SPEED_MPS / spacing) : share;
                if (driven < n) n = driven;
            }
            struct data_record *d = calloc(1, sizeof *d + 2 * (size_t)n);
            int16_t *samples = (int16_t *)(d + 1);
            d->rx = (uint8_t)r;
            d->channel = ch->index;
            d->hz = (int64_t)ch->hz;
            fill_fix(&d->start, t - 1, when - 1);
            fill_fix(&d->stop, t, when);
            d->proc_type = ch->ptype;
            d->res_dist = ch->dmin;
            d->samples = (uint16_t)n;
            for (int i = 0; i < n; i++)
                samples[i] = rssi(t - 1 + (i + 1.0) / n, ch->hz);
            if (dev.data_cb) dev.data_cb(d, dev.data_user);
            free(d);
        }
    }
}

static void *device_thread(void *arg)
{
    (void)arg;
    double next = 1.0;
    while (!dev.stop_thread) {
        usleep(50000);
        double t = seconds_open();
        if (t < next) continue;
        time_t when = time(NULL);
        send_status(t, when);
        if (dev.running) send_data(t, when);
        next += 1.0;
    }
    return NULL;
}

int HW_GetUSBDeviceList(uint8_t *list, uint32_t *nElements, uint32_t *nDevices)
{
    int n = device_count();
    *nElements = *nDevices = (uint32_t)n;
    if (list) {
        for (int i = 0; i < n; i++) {
            uint8_t *rec = list + 72 * i;
            uint32_t id = (uint32_t)i + 1, flags = 0;
            memset(rec, 0, 72);
            memcpy(rec, &id, 4);
            memcpy(rec + 4, &flags, 4);
            strcpy((char *)rec + 8, "Gazelle stand-in");
        }
    }
    return HW_RESULT_OK;
}

void *HW_OpenUSBDevice(int usb_id)
{
    if (usb_id < 1 || usb_id > device_count() || getenv("GZ_OPEN_FAILS")) return NULL;
    if (!dev.open) {
        memset(dev.rx, 0, sizeof dev.rx);
        clock_gettime(CLOCK_MONOTONIC, &dev.opened);
        dev.running = 0;
        dev.open = 1;
    }
    return &dev;
}

void HW_CloseDevice(void *h)
{
    if (!valid(h)) return;
    dev.running = 0;
    if (dev.thread_live) {
        dev.stop_thread = 1;
        pthread_join(dev.thread, NULL);
        dev.thread_live = 0;
        dev.stop_thread = 0;
    }
    dev.status_cb = dev.data_cb = NULL;
    dev.open = 0;
}

static int copy_text(const char *text, uint32_t *nChars, uint8_t *buffer, uint32_t length)
{
    uint32_t n = (uint32_t)strlen(text);
    if (n > length) n = length;
    memcpy(buffer, text, n);
    *nChars = n;
    return HW_RESULT_OK;
}

int HW_GetFirmwareVersion(void *h, uint32_t *nChars, uint8_t *version, uint32_t length)
{
    *nChars = 0;
    return valid(h) ? copy_text("GZ-SIM 1.04", nChars, version, length) : HW_RESULT_INVALID_DEVICE;
}

int HW_GetSerialNumber(void *h, uint32_t *nChars, uint8_t *serial, uint32_t length)
{
    *nChars = 0;
    return valid(h) ? copy_text("GZ104217", nChars, serial, length) : HW_RESULT_INVALID_DEVICE;
}

int HW_GetReceiverInfo(void *h, uint8_t *data, uint8_t *n)
{
    if (!valid(h)) return HW_RESULT_INVALID_DEVICE;
    *n = RECEIVERS;
    if (data) {
        for (int r = 0; r < RECEIVERS; r++) {
            uint8_t *rec = data + 20 * r;
            uint16_t version[3] = { 4, 1, 2 };
            memset(rec, 0, 20);
            rec[0] = (uint8_t)r;
            rec[1] = 1;
            memcpy(rec + 6, version, 6);
            memcpy(rec + 12, r == 0 ? "RXV10001" : "RXU20002", 8);
        }
    }
    return HW_RESULT_OK;
}

int HW_GetBandInfo(void *h, int rx, uint8_t *data, uint8_t *n)
{
    if (!valid(h) || rx < 0 || rx >= RECEIVERS) return HW_RESULT_INVALID_PARAMETER;
    *n = 1;
    if (data) {
        memcpy(data, &bands[rx].low, 8);
        memcpy(data + 8, &bands[rx].high, 8);
        memcpy(data + 16, &bands[rx].step, 4);
        memcpy(data + 20, bands[rx].ifbw, 32);
    }
    return HW_RESULT_OK;
}

int HW_AddChannel(void *h, uint8_t rx, uint8_t ptype, uint64_t hz, uint32_t dmin, uint8_t *index)
{
    if (!valid(h) || rx >= RECEIVERS) return HW_RESULT_INVALID_PARAMETER;
    if (hz < bands[rx].low || hz > bands[rx].high) return HW_RESULT_INVALID_PARAMETER;
    pthread_mutex_lock(&dev.lock);
    struct receiver *r = &dev.rx[rx];
    int result = HW_RESULT_INVALID_PARAMETER;
    if (r->count < MAX_CHANNELS) {
        uint8_t free_index = 0;
        for (int c = 0; c < r->count; c++)
            if (r->channels[c].index == free_index) { free_index++; c = -1; }
        struct channel ch = { free_index, ptype, hz, dmin };
        r->channels[r->count++] = ch;
        *index = free_index;
        result = HW_RESULT_OK;
    }
    pthread_mutex_unlock(&dev.lock);
    return result;
}

int HW_RemoveChannel(void *h, uint8_t rx, uint8_t ch_idx)
{
    if (!valid(h) || rx >= RECEIVERS) return HW_RESULT_INVALID_PARAMETER;
    pthread_mutex_lock(&dev.lock);
    struct receiver *r = &dev.rx[rx];
    int result = HW_RESULT_INVALID_PARAMETER;
    for (int c = 0; c < r->count; c++) {
        if (r->channels[c].index == ch_idx) {
            memmove(&r->channels[c], &r->channels[c + 1], (r->count - c - 1) * sizeof r->channels[0]);
            r->count--;
            result = HW_RESULT_OK;
            break;
        }
    }
    pthread_mutex_unlock(&dev.lock);
    return result;
}

int HW_ListChannels(void *h, uint8_t *data, uint8_t rx, uint8_t *n)
{
    if (!valid(h) || rx >= RECEIVERS) return HW_RESULT_INVALID_PARAMETER;
    pthread_mutex_lock(&dev.lock);
    struct receiver *r = &dev.rx[rx];
    *n = (uint8_t)r->count;
    for (int c = 0; data && c < r->count; c++) {
        uint8_t *rec = data + 14 * c;
        rec[0] = r->channels[c].index;
        rec[1] = r->channels[c].ptype;
        memcpy(rec + 2, &r->channels[c].hz, 8);
        memcpy(rec + 10, &r->channels[c].dmin, 4);
    }
    pthread_mutex_unlock(&dev.lock);
    return HW_RESULT_OK;
}

int HW_GetPowerStatus(void *h, uint8_t *data)
{
    if (!valid(h)) return HW_RESULT_INVALID_DEVICE;
    /* On battery, losing one percent a minute from full. */
    int16_t level = (int16_t)(100 - (int)(seconds_open() / 60));
    if (level < 0) level = 0;
    memset(data, 0, 9);
    memcpy(data + 1, &level, 2);
    return HW_RESULT_OK;
}

int HW_SetSamplingRate(void *h, uint8_t rx, uint16_t rate)
{
    if (!valid(h) || rx >= RECEIVERS || rate > MAX_RATE) return HW_RESULT_INVALID_PARAMETER;
    if (dev.running) return HW_RESULT_SETTING_NOT_PERMITTED;
    dev.rx[rx].rate = rate;
    return HW_RESULT_OK;
}

int HW_GetSamplingRate(void *h, uint8_t rx, uint16_t *rate)
{
    if (!valid(h) || rx >= RECEIVERS) return HW_RESULT_INVALID_PARAMETER;
    *rate = dev.rx[rx].rate;
    return HW_RESULT_OK;
}

int HW_SetIFBandwidth(void *h, uint8_t rx, uint32_t ifbw)
{
    if (!valid(h) || rx >= RECEIVERS) return HW_RESULT_INVALID_PARAMETER;
    if (dev.running) return HW_RESULT_SETTING_NOT_PERMITTED;
    for (int i = 0; i < 8; i++) {
        if (ifbw != 0 && bands[rx].ifbw[i] == ifbw) {
            dev.rx[rx].ifbw = ifbw;
            return HW_RESULT_OK;
        }
    }
    return HW_RESULT_INVALID_PARAMETER;
}

int HW_GetIFBandwidth(void *h, uint8_t rx, uint32_t *ifbw)
{
    if (!valid(h) || rx >= RECEIVERS) return HW_RESULT_INVALID_PARAMETER;
    *ifbw = dev.rx[rx].ifbw;
    return HW_RESULT_OK;
}

int HW_RegisterStatusCallback(void *h, callback_t callback, void *user)
{
    if (!valid(h)) return HW_RESULT_INVALID_DEVICE;
    dev.status_cb = callback;
    dev.status_user = user;
    if (!dev.thread_live) {
        dev.stop_thread = 0;
        if (pthread_create(&dev.thread, NULL, device_thread, NULL) != 0) return HW_RESULT_DEVICE_NOT_RESPONDING;
        dev.thread_live = 1;
    }
    return HW_RESULT_OK;
}

int HW_RegisterDataCallback(void *h, callback_t callback, void *user)
{
    if (!valid(h)) return HW_RESULT_INVALID_DEVICE;
    dev.data_cb = callback;
    dev.data_user = user;
    return HW_RESULT_OK;
}

int HW_StartData(void *h)
{
    if (!valid(h)) return HW_RESULT_INVALID_DEVICE;
    dev.running = 1;
    return HW_RESULT_OK;
}

int HW_StopData(void *h)
{
    if (!valid(h)) return HW_RESULT_INVALID_DEVICE;
    dev.running = 0;
    return HW_RESULT_OK;
}

int FT_ListDevices(uint32_t *n, void *ptr, uint32_t flags)
{
    (void)ptr;
    (void)flags;
    *n = (uint32_t)device_count();
    return 0;
}
