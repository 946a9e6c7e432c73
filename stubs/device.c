/*
 * device.c - a stand-in for the analyzer hardware, not its firmware.
 *
 * The program talks to a handheld Wi-Fi and spectrum analyzer over a serial port. This small
 * program plays that hardware so the front end can run without it: socat puts it on the other
 * end of a pseudo-terminal,
 *
 *     socat PTY,link=COM1,raw,echo=0 EXEC:./device
 *
 * so it reads the host's command frames on stdin and writes framed records to stdout. It exits
 * when stdin reaches end of file.
 *
 * Frames (src/Portal.cs, class Parser): 0x11 0x12, id, data, 0x11 0x13, where every 0x11 in the
 * id or the data travels as 0x11 0x14. Frames from the host carry no checksum. Records sent to
 * the host end with one checksum byte, chosen so the XOR of the id and all data bytes is 0; BAG
 * sees it as the last data byte. All multi-byte fields are little-endian, except in the GPS
 * record (src/GPSData.cs), which is mostly big-endian.
 *
 * Everything it sends is computed from what it was told (mode, frequency, MAC, scan settings)
 * and from a small fixed table of simulated transmitters; nothing is a canned reply.
 *
 * Build: gcc -O2 -o device stubs/device.c -lm
 */

#define _POSIX_C_SOURCE 200809L

#include <errno.h>
#include <math.h>
#include <poll.h>
#include <signal.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

/* Command and record ids (src/BAG.cs). */
enum {
    CMD_FIRMWARE = 1, CMD_SERIAL = 2, CMD_MODE = 3, CMD_FREQUENCY = 4, CMD_SCAN_DATA = 6,
    CMD_BAND_DATA = 7, CMD_MAC_SETTINGS = 8, CMD_GPS_POWER = 9, CMD_BATTERY = 10,
    REC_GPS = 16, REC_PACKET = 17, REC_SINGLE_MAC = 18, REC_SPECTRUM = 19, REC_NOISE = 21
};

enum { MODE_IDLE = 0, MODE_PACKET = 1, MODE_SINGLE_MAC = 2, MODE_SPECTRUM = 3 };

#define ESC 0x11
#define START 0x12
#define END 0x13
#define TRANSPARENCY 0x14

#define MAX_RECORD 4096        /* the Parser drops a record that reaches this many data bytes */
#define TICK_MS 100            /* streaming period */
#define SPECTRUM_CHUNK 1000    /* samples per spectrum record: 2028 data bytes */
#define NOISE_FLOOR_DBM -100.0
#define FIRMWARE_TEXT "SIM 1.00"
#define SERIAL_TEXT "SIM001"
#define PI 3.14159265358979323846
#define GPS_EPOCH 935280000L   /* 1999-08-22 00:00:00 UTC, the GPSData reference date */

/* ---------------------------------------------------------------------------------------- */
/* The simulated transmitters                                                               */
/* ---------------------------------------------------------------------------------------- */

struct transmitter {
    const char *ssid;        /* for the station: the network it probes for */
    uint8_t mac[6];
    int channel;
    int rssi_dbm;            /* level at the analyzer; readings vary by about 2 dB */
    int station;             /* 1: a client sending probe requests, 0: an AP sending beacons */
    int ofdm;                /* demodulation type in records: 0 DSSS, 1 OFDM */
    uint16_t capabilities;   /* 0x0001 ESS, 0x0010 privacy, 0x0020 short preamble, 0x0400 short slot */
    int rsn;                 /* carries an RSN element (WPA2-PSK, CCMP) */
    uint16_t rsn_capabilities;
    int ht;                  /* carries HT Capabilities and HT Information elements */
    uint16_t ht_cap_info;    /* HT Capabilities Info; bit 11 is the 7935-octet A-MSDU bit */
    uint16_t ht_ext_caps;    /* Extended HT Capabilities; bit 0 PCO, bits 1-2 transition time */
    int ht_streams;          /* spatial streams (1 or 2) */
    uint8_t ht_op_byte1;     /* HT Information byte 1: secondary offset, STA width, RIFS */
};

static const struct transmitter tx[] = {
    /* 2.4 GHz, WPA2, 802.11n: PCO with a 1.5 ms transition time, A-MSDU bit 11 set (7935) */
    { .ssid = "CorpNet", .mac = { 0x00, 0x0B, 0x86, 0x4A, 0x21, 0xC0 }, .channel = 1,
      .rssi_dbm = -52, .ofdm = 1, .capabilities = 0x0431, .rsn = 1, .rsn_capabilities = 0x0028,
      .ht = 1, .ht_cap_info = 0x19AC, .ht_ext_caps = 0x0005, .ht_streams = 2 },
    /* 2.4 GHz, open, legacy 802.11b */
    { .ssid = "Warehouse", .mac = { 0x00, 0x40, 0x96, 0xA1, 0x3C, 0x7E }, .channel = 6,
      .rssi_dbm = -67, .ofdm = 0, .capabilities = 0x0021 },
    /* 2.4 GHz, WPA2, 802.11g beaconing with DSSS; its MAC ends in 0x11, which exercises escaping */
    { .ssid = "HomeNet", .mac = { 0x00, 0x14, 0x6C, 0x7E, 0x05, 0x11 }, .channel = 11,
      .rssi_dbm = -74, .ofdm = 0, .capabilities = 0x0431, .rsn = 1, .rsn_capabilities = 0x000C },
    /* 5 GHz, WPA2, 802.11n 40 MHz (secondary channel above), A-MSDU bit 11 clear (3839) */
    { .ssid = "Lab-5G", .mac = { 0x00, 0x13, 0x10, 0xB2, 0x9F, 0x44 }, .channel = 36,
      .rssi_dbm = -60, .ofdm = 1, .capabilities = 0x0011, .rsn = 1, .rsn_capabilities = 0x000C,
      .ht = 1, .ht_cap_info = 0x01EF, .ht_streams = 2, .ht_op_byte1 = 0x0D },
    /* 5 GHz, WPA2, 802.11n 20 MHz, one stream, A-MSDU bit 11 set (7935) */
    { .ssid = "AirPort", .mac = { 0x00, 0x03, 0x93, 0x5C, 0xE2, 0x08 }, .channel = 149,
      .rssi_dbm = -70, .ofdm = 1, .capabilities = 0x0011, .rsn = 1, .rsn_capabilities = 0x000C,
      .ht = 1, .ht_cap_info = 0x092C, .ht_streams = 1 },
    /* a station (Intel client) on channel 6 sending probe requests for "Warehouse" */
    { .ssid = "Warehouse", .mac = { 0x00, 0x13, 0xE8, 0x9A, 0x6B, 0x2D }, .channel = 6,
      .rssi_dbm = -78, .station = 1, .ofdm = 0 },
};

#define TX_COUNT ((int)(sizeof tx / sizeof tx[0]))

/* ---------------------------------------------------------------------------------------- */
/* State: what the host has told us                                                         */
/* ---------------------------------------------------------------------------------------- */

struct scan_data {                /* SpectrumParms.CreatePacket, in its order */
    uint16_t flags;               /* bits 0-1: trigger on */
    int16_t trigger_power;        /* dBm */
    uint16_t trigger_delay;
    int16_t ref_level;            /* dBm */
    uint8_t ranges;
    uint32_t start_bin;           /* bins of 0.05 MHz */
    uint32_t bins;                /* NumberOfBins */
    uint16_t stride;
    uint16_t samples;             /* the ResBW code the spectrum records carry */
};

static int mode = MODE_IDLE;
static uint32_t step;                         /* tuned frequency, MHz * 5; 0 = not tuned yet */
static uint8_t single_mac[6];
static int single_mac_set;
static int gps_on;
/* SpectrumParms' defaults, used until the first scan-data command */
static struct scan_data scan = { 12, -80, 0, -70, 1, 48000, 2000, 1, 800 };
static uint32_t spectrum_pos;                 /* next sample of the sweep to send */
static double sweep_level[TX_COUNT];          /* transmitter levels for the current sweep */
static uint16_t sequence[TX_COUNT];
static time_t started;

/* ---------------------------------------------------------------------------------------- */
/* Small helpers                                                                            */
/* ---------------------------------------------------------------------------------------- */

static double frand(void)                     /* uniform in [0, 1) */
{
    return rand() / (RAND_MAX + 1.0);
}

static double noise(double spread)            /* roughly normal, standard deviation spread */
{
    return (frand() + frand() + frand() - 1.5) * 2.0 * spread;
}

static double seconds_now(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec + ts.tv_nsec / 1e9;
}

static double channel_mhz(int channel)        /* as BAG.GetFrequency, plus channel 14 */
{
    if (channel == 14)
        return 2484;
    if (channel < 14)
        return 2407 + 5 * channel;
    return 5000 + 5 * channel;
}

static int on_tuned_channel(const struct transmitter *t)
{
    return step != 0 && fabs(step / 5.0 - channel_mhz(t->channel)) < 2.5;
}

/* A record being built: data bytes only; the id and the checksum are added when it is sent. */
struct record {
    uint8_t data[MAX_RECORD];
    int n;
};

static void put8(struct record *r, unsigned v)
{
    if (r->n < MAX_RECORD - 1)                /* one byte stays free for the checksum */
        r->data[r->n++] = (uint8_t)v;
}

static void put16(struct record *r, unsigned v)    /* little-endian */
{
    put8(r, v & 0xff);
    put8(r, (v >> 8) & 0xff);
}

static void put32(struct record *r, uint32_t v)    /* little-endian */
{
    put16(r, v & 0xffff);
    put16(r, v >> 16);
}

static void put16_be(struct record *r, unsigned v)
{
    put8(r, (v >> 8) & 0xff);
    put8(r, v & 0xff);
}

static void put32_be(struct record *r, uint32_t v)
{
    put16_be(r, v >> 16);
    put16_be(r, v & 0xffff);
}

static void put_bytes(struct record *r, const uint8_t *b, int count)
{
    for (int i = 0; i < count; i++)
        put8(r, b[i]);
}

static uint16_t get16(const uint8_t *b)
{
    return (uint16_t)(b[0] | b[1] << 8);
}

static uint32_t get32(const uint8_t *b)
{
    return (uint32_t)b[0] | (uint32_t)b[1] << 8 | (uint32_t)b[2] << 16 | (uint32_t)b[3] << 24;
}

/* ---------------------------------------------------------------------------------------- */
/* Sending                                                                                  */
/* ---------------------------------------------------------------------------------------- */

static void write_all(const uint8_t *b, size_t count)
{
    while (count > 0) {
        ssize_t w = write(STDOUT_FILENO, b, count);
        if (w < 0 && errno == EINTR)
            continue;
        if (w <= 0)
            exit(0);                          /* the host side is gone */
        b += w;
        count -= (size_t)w;
    }
}

static int escaped(uint8_t *out, int k, uint8_t byte)
{
    out[k++] = byte;
    if (byte == ESC)
        out[k++] = TRANSPARENCY;
    return k;
}

/* Frames the record with its checksum and writes it in one go. */
static void send_record(uint8_t id, const struct record *r)
{
    static uint8_t out[4 + 2 * (MAX_RECORD + 1)];
    uint8_t checksum = id;
    int k = 0;

    out[k++] = ESC;
    out[k++] = START;
    k = escaped(out, k, id);
    for (int i = 0; i < r->n; i++) {
        checksum ^= r->data[i];
        k = escaped(out, k, r->data[i]);
    }
    k = escaped(out, k, checksum);            /* XOR of id, data and checksum is now 0 */
    out[k++] = ESC;
    out[k++] = END;
    write_all(out, (size_t)k);
}

/* Text replies end with a NUL before the checksum: BAG turns the whole record, checksum
 * included, into the shown string, and a display stops at the NUL. */
static void send_text(uint8_t id, const char *text)
{
    struct record r = { .n = 0 };
    put_bytes(&r, (const uint8_t *)text, (int)strlen(text));
    put8(&r, 0);
    send_record(id, &r);
}

/* ---------------------------------------------------------------------------------------- */
/* Replies to commands                                                                      */
/* ---------------------------------------------------------------------------------------- */

/* Band data (RF.Load): u16 count, then u32 start and stop per band in MHz * 5; RF multiplies
 * them by 4 into bins of 0.05 MHz. */
static void send_band_data(void)
{
    static const int bands_mhz[][2] = { { 2400, 2500 }, { 4900, 5900 } };
    struct record r = { .n = 0 };
    int count = (int)(sizeof bands_mhz / sizeof bands_mhz[0]);

    put16(&r, (unsigned)count);
    for (int i = 0; i < count; i++) {
        put32(&r, (uint32_t)bands_mhz[i][0] * 5);
        put32(&r, (uint32_t)bands_mhz[i][1] * 5);
    }
    send_record(CMD_BAND_DATA, &r);
}

/* Battery (BAG.StoreBatteryLevel, Battery.cs): flags, u16 percent, and with the Coulomb flag
 * u16 battery mV and the raw u16 supply reading (mV = raw * 15500 / 1024).
 * Without DEVICE_BATTERY in the environment it charges on external power. DEVICE_BATTERY=<percent>
 * runs it on its battery at that charge: one cell of 3145 mV + 10 mV per percent and a supply of
 * two such cells, so at 10 % or less both are under the program's low thresholds (3250 mV and
 * 6500 mV) and above 10 % both are over them. */
static void send_battery(void)
{
    enum { COULOMB = 0x01, INACCURATE = 0x02, EXTERNAL_POWER = 0x04, USE_CAPACITY = 0x08 };
    struct record r = { .n = 0 };
    const char *on_battery = getenv("DEVICE_BATTERY");
    long minutes = (long)(time(NULL) - started) / 60;
    unsigned percent = 80 + (unsigned)(minutes > 20 ? 20 : minutes);  /* charging on external power */
    unsigned battery_mv = 3600 + 5 * percent;
    unsigned supply_raw = 330;                                        /* 330 * 15500 / 1024 = 4995 mV */

    if (on_battery != NULL) {
        percent = (unsigned)atoi(on_battery);
        battery_mv = 3145 + 10 * percent;
        supply_raw = 2 * battery_mv * 1024 / 15500;
    }
    put8(&r, on_battery != NULL ? COULOMB : COULOMB | EXTERNAL_POWER);
    put16(&r, percent);
    put16(&r, battery_mv);
    put16(&r, supply_raw);
    send_record(CMD_BATTERY, &r);
}

static void put_scan_data(struct record *r)   /* CreatePacket's 21 bytes */
{
    put16(r, scan.flags);
    put16(r, (uint16_t)scan.trigger_power);
    put16(r, scan.trigger_delay);
    put16(r, (uint16_t)scan.ref_level);
    put8(r, scan.ranges);
    put32(r, scan.start_bin);
    put32(r, scan.bins);
    put16(r, scan.stride);
    put16(r, scan.samples);
}

static void handle_command(uint8_t id, const uint8_t *d, int len)
{
    struct record r = { .n = 0 };

    switch (id) {
    case CMD_FIRMWARE:
        send_text(id, FIRMWARE_TEXT);
        break;
    case CMD_SERIAL:
        send_text(id, SERIAL_TEXT);
        break;
    case CMD_MODE:
        if (len < 1)
            return;
        mode = d[0];
        spectrum_pos = 0;
        put8(&r, (unsigned)mode);
        send_record(id, &r);
        break;
    case CMD_FREQUENCY:
        if (len < 4)
            return;
        step = get32(d);
        put32(&r, step);
        send_record(id, &r);
        break;
    case CMD_SCAN_DATA:
        /* BAG sends CreatePacket's 21 bytes and one spare zero byte. */
        if (len < 21)
            return;
        scan.flags = get16(d);
        scan.trigger_power = (int16_t)get16(d + 2);
        scan.trigger_delay = get16(d + 4);
        scan.ref_level = (int16_t)get16(d + 6);
        scan.ranges = d[8];
        scan.start_bin = get32(d + 9);
        scan.bins = get32(d + 13);
        scan.stride = get16(d + 17);
        scan.samples = get16(d + 19);
        if (scan.stride == 0)
            scan.stride = 1;
        if (scan.bins > 200000)
            scan.bins = 200000;
        spectrum_pos = 0;
        put_scan_data(&r);
        send_record(id, &r);
        break;
    case CMD_BAND_DATA:
        send_band_data();
        break;
    case CMD_MAC_SETTINGS:
        /* 0xff 0xff, then the six bytes of the MAC to follow */
        if (len < 8)
            return;
        memcpy(single_mac, d + 2, 6);
        single_mac_set = 1;
        put_bytes(&r, single_mac, 6);
        send_record(id, &r);
        break;
    case CMD_GPS_POWER:
        if (len < 1)
            return;
        gps_on = d[0] != 0;
        put8(&r, (unsigned)gps_on);
        send_record(id, &r);
        break;
    case CMD_BATTERY:
        send_battery();
        break;
    default:
        fprintf(stderr, "device: unknown command %u (%d data bytes)\n", id, len);
        break;
    }
}

/* ---------------------------------------------------------------------------------------- */
/* Packet and single-MAC records                                                            */
/* ---------------------------------------------------------------------------------------- */

static void put_rsn_element(struct record *r, const struct transmitter *t)
{
    static const uint8_t ccmp[4] = { 0x00, 0x0F, 0xAC, 0x04 };
    static const uint8_t psk[4] = { 0x00, 0x0F, 0xAC, 0x02 };

    put8(r, 48);
    put8(r, 20);
    put16(r, 1);                              /* version */
    put_bytes(r, ccmp, 4);                    /* group cipher */
    put16(r, 1);
    put_bytes(r, ccmp, 4);                    /* pairwise ciphers */
    put16(r, 1);
    put_bytes(r, psk, 4);                     /* AKM suites */
    put16(r, t->rsn_capabilities);            /* bits 2-3 PTKSA, 4-5 GTKSA replay counters */
}

static void put_ht_elements(struct record *r, const struct transmitter *t)
{
    int forty = (t->ht_cap_info & 0x0002) != 0;
    unsigned highest_rate = (unsigned)t->ht_streams * (forty ? 150 : 72);   /* Mb/s, short GI */

    /* HT Capabilities, 26 bytes (HTData.LoadCapBlock) */
    put8(r, 45);
    put8(r, 26);
    put16(r, t->ht_cap_info);
    put8(r, 0x17);                            /* A-MPDU: max 65535 octets, 4 us spacing */
    for (int i = 0; i < 10; i++)              /* Rx MCS bitmask: MCS 0-7 per stream */
        put8(r, i < t->ht_streams ? 0xFF : 0x00);
    put16(r, highest_rate);
    put8(r, 0x01);                            /* Tx MCS set defined, same as Rx */
    put8(r, 0);
    put16(r, 0);
    put16(r, t->ht_ext_caps);
    put32(r, 0);                              /* transmit beamforming */
    put8(r, 0);                               /* antenna selection */

    /* HT Information, 22 bytes (HTData.LoadInfoBlock) */
    put8(r, 61);
    put8(r, 22);
    put8(r, (unsigned)t->channel);            /* primary channel */
    put8(r, t->ht_op_byte1);
    put8(r, t->channel <= 14 ? 0x07 : 0x04);  /* protection mode, non-greenfield STAs present */
    put8(r, 0);
    put8(r, 0);
    put8(r, 0);
    for (int i = 0; i < 16; i++)              /* basic MCS set */
        put8(r, 0);
}

/* Multipath taps: a main path at tap 3 and two echoes, 4 and 11 taps later, at lower levels
 * with their own phases; paths between taps spread by a windowed sinc. The whole response
 * turns slowly in phase, and the echoes fade a little. */
static void put_taps(struct record *r, int count, int which)
{
    static const double delay[3] = { 3.0, 7.4, 14.3 };
    static const double amplitude[3] = { 2000, 800, 350 };
    static const double phase[3] = { 0.0, 2.1, -1.3 };
    double t = seconds_now();

    for (int k = 0; k < count; k++) {
        double re = noise(8), im = noise(8);
        for (int p = 0; p < 3; p++) {
            double x = k - delay[p];
            double fade = p == 0 ? 1.0 : 1.0 + 0.15 * sin(0.7 * t + p + which);
            double ph = phase[p] + 0.3 * t + (p ? 0.4 * sin(0.2 * t + p) : 0.0);
            double shape;
            if (fabs(x) >= 4.0)
                continue;
            shape = fabs(x) < 1e-9 ? 1.0 : sin(PI * x) / (PI * x);
            shape *= 0.5 + 0.5 * cos(PI * x / 4.0);
            re += amplitude[p] * fade * shape * cos(ph);
            im += amplitude[p] * fade * shape * sin(ph);
        }
        put16(r, (uint16_t)(int16_t)lrint(re));
        put16(r, (uint16_t)(int16_t)lrint(im));
    }
}

/* One packet record (17) or, with taps, one single-MAC record (18) for transmitter i, laid out
 * as BAG.StorePacketData / StoreSingleMacData read it:
 *   0 rate (500 kb/s), 1 channel, 2-3 RSSI in 1/16 dB, 4 demodulation type, 5 flags,
 *   6-7 frame length, 8-9 duration, 10-11 frame control, 12/18/24 addresses 1-3,
 *   30-35 sequence control, beacon interval and two spare bytes (BAG skips them), then
 *   a beacon:        u16 capabilities, element count, elements (SSID, DS, RSN, HT ...)
 *   a probe request: the SSID element (BAG skips its id byte, then reads length and text)
 *   and for a single-MAC record the taps: int16 re, int16 im, 80 for DSSS, 252 for OFDM. */
static void send_frame_record(int i, int with_taps)
{
    static const uint8_t broadcast[6] = { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
    const struct transmitter *t = &tx[i];
    struct record r = { .n = 0 };
    int ssid_len = (int)strlen(t->ssid);
    int rssi16 = t->rssi_dbm * 16 + (int)lrint(noise(1.0) * 16);
    int body_start;

    put8(&r, t->ofdm ? 12 : 2);
    put8(&r, (unsigned)t->channel);
    put16(&r, (uint16_t)(int16_t)rssi16);
    put8(&r, (unsigned)t->ofdm);
    put8(&r, 0x01);                           /* flags: frame received with a good FCS */
    put16(&r, 0);                             /* frame length, filled in below */
    put16(&r, 0);                             /* duration */
    put16(&r, t->station ? 0x0040 : 0x0080);  /* probe request : beacon */
    put_bytes(&r, broadcast, 6);
    put_bytes(&r, t->mac, 6);                 /* transmitter: BAG's address 2 and OUI */
    put_bytes(&r, t->station ? broadcast : t->mac, 6);
    sequence[i] = (uint16_t)(sequence[i] + 1) & 0x0fff;
    put16(&r, (unsigned)sequence[i] << 4);
    put16(&r, t->station ? 0 : 100);          /* beacon interval, TU */
    put16(&r, 0);
    body_start = r.n;

    if (t->station) {
        put8(&r, 0);
        put8(&r, (unsigned)ssid_len);
        put_bytes(&r, (const uint8_t *)t->ssid, ssid_len);
    } else {
        int elements = 2 + (t->rsn ? 1 : 0) + (t->ht ? 2 : 0);
        put16(&r, t->capabilities);
        put8(&r, (unsigned)elements);
        put8(&r, 0);
        put8(&r, (unsigned)ssid_len);
        put_bytes(&r, (const uint8_t *)t->ssid, ssid_len);
        put8(&r, 3);
        put8(&r, 1);
        put8(&r, (unsigned)t->channel);
        if (t->rsn)
            put_rsn_element(&r, t);
        if (t->ht)
            put_ht_elements(&r, t);
    }

    /* 802.11 length: 24-byte header, body (a beacon's 8-byte timestamp and 2-byte interval
     * are not carried here), 4-byte FCS */
    {
        unsigned length = 24 + (unsigned)(r.n - body_start) + (t->station ? 0 : 10) + 4;
        r.data[6] = length & 0xff;
        r.data[7] = length >> 8;
    }

    if (with_taps) {
        put_taps(&r, t->ofdm ? 252 : 80, i);
        send_record(REC_SINGLE_MAC, &r);
    } else {
        send_record(REC_PACKET, &r);
    }
}

/* Noise record (BAG.StoreSNRData): int16 noise in 1/16 dB, u32 interval (ms). */
static void send_noise(void)
{
    struct record r = { .n = 0 };
    put16(&r, (uint16_t)(int16_t)lrint((NOISE_FLOOR_DBM + 5 + noise(1.0)) * 16));
    put32(&r, 1000);
    send_record(REC_NOISE, &r);
}

/* ---------------------------------------------------------------------------------------- */
/* Spectrum records                                                                         */
/* ---------------------------------------------------------------------------------------- */

/* Where a transmitter's signal sits: centre and width in MHz (HT40 adds the secondary channel). */
static void occupied(const struct transmitter *t, double *centre, double *width)
{
    *centre = channel_mhz(t->channel);
    *width = t->ofdm ? 20 : 22;
    if (t->ht && (t->ht_op_byte1 & 0x04)) {
        if ((t->ht_op_byte1 & 0x03) == 1) {          /* secondary channel above */
            *centre += 10;
            *width = 40;
        } else if ((t->ht_op_byte1 & 0x03) == 3) {   /* secondary channel below */
            *centre -= 10;
            *width = 40;
        }
    }
}

/* Level relative to the in-band level, offset d in MHz scaled to a 20 MHz channel: flat to
 * 9 MHz, then the 802.11 OFDM mask points -20 dB at 11, -28 at 20, -40 at 30. */
static double mask_db(double d)
{
    if (d <= 9)
        return 0;
    if (d <= 11)
        return -20 * (d - 9) / 2;
    if (d <= 20)
        return -20 - 8 * (d - 11) / 9;
    if (d <= 30)
        return -28 - 12 * (d - 20) / 10;
    return -40 - (d - 30);
}

static double spectrum_level(double mhz)
{
    double mw = pow(10.0, (NOISE_FLOOR_DBM + noise(1.0)) / 10.0);

    for (int i = 0; i < TX_COUNT; i++) {
        double centre, width, rel;
        occupied(&tx[i], &centre, &width);
        rel = mask_db(fabs(mhz - centre) * 20.0 / width);
        if (rel > -60)
            mw += pow(10.0, (sweep_level[i] + rel) / 10.0);
    }
    return 10.0 * log10(mw) + noise(0.5);     /* a little measurement ripple everywhere */
}

/* At the start of a sweep: fresh transmitter levels, and with the trigger on, whether any
 * transmitter inside the sweep reaches the trigger power. */
static int start_sweep(void)
{
    double low = scan.start_bin * 0.05;
    double high = (scan.start_bin + (double)scan.bins * scan.stride) * 0.05;
    int triggered = 0;

    for (int i = 0; i < TX_COUNT; i++) {
        double centre, width;
        sweep_level[i] = tx[i].rssi_dbm + noise(1.0);
        occupied(&tx[i], &centre, &width);
        if (centre + width / 2 > low && centre - width / 2 < high &&
            sweep_level[i] >= scan.trigger_power)
            triggered = 1;
    }
    return (scan.flags & 3) == 0 || triggered;
}

/* One chunk (SpectrumData.Load): range index, u32 StartBin, u32 TotalBins, u16 Stride,
 * u16 ResBW code (the Samples value, which SpectrumData.GetResBW maps to kHz), i16 trigger
 * power, u16 trigger delay, i16 ref level, u16 flags (bits 0-1: trigger data), u32 first bin
 * of this chunk, u16 sample count, then int16 samples in 1/16 dB for bins
 * FirstBin + i * Stride. */
static void send_spectrum_chunk(void)
{
    struct record r = { .n = 0 };
    uint32_t count, first;

    if (scan.bins == 0)
        return;
    if (spectrum_pos == 0 && !start_sweep())
        return;                               /* waiting for the trigger */

    count = scan.bins - spectrum_pos;
    if (count > SPECTRUM_CHUNK)
        count = SPECTRUM_CHUNK;
    first = scan.start_bin + spectrum_pos * scan.stride;

    put8(&r, 0);
    put32(&r, scan.start_bin);
    put32(&r, scan.bins);
    put16(&r, scan.stride);
    put16(&r, scan.samples);
    put16(&r, (uint16_t)scan.trigger_power);
    put16(&r, scan.trigger_delay);
    put16(&r, (uint16_t)scan.ref_level);
    put16(&r, scan.flags);
    put32(&r, first);
    put16(&r, count);
    for (uint32_t i = 0; i < count; i++) {
        double mhz = (first + i * scan.stride) * 0.05;
        put16(&r, (uint16_t)(int16_t)lrint(spectrum_level(mhz) * 16));
    }
    send_record(REC_SPECTRUM, &r);

    spectrum_pos += count;
    if (spectrum_pos >= scan.bins)
        spectrum_pos = 0;
}

/* ---------------------------------------------------------------------------------------- */
/* GPS record                                                                               */
/* ---------------------------------------------------------------------------------------- */

/* GPSData.Load: 4 bytes it skips, latitude sign, u32 latitude magnitude (2^31 = 90 degrees),
 * i32 longitude (2^31 = 180 degrees), altitude direction, u32 altitude (m), 5 uncertainty and
 * confidence bytes, 3 bytes speed, 3 bytes bearing, u16 week and u32 milliseconds of week
 * since 1999-08-22 00:00 UTC, u16 microseconds, u16 nanoseconds, satellites visible and
 * tracked, u16 DOP (little-endian), 4 bytes it skips, u16 status (0x80 3D lock, 0x40 2D).
 * Big-endian except the DOP. */
static void send_gps(void)
{
    struct record r = { .n = 0 };
    struct timespec now;
    double latitude = 47.6205 + noise(0.00002);
    double longitude = -122.3493 + noise(0.00002);
    double altitude = 50 + noise(1.0);
    long since, week, ms_of_week;

    clock_gettime(CLOCK_REALTIME, &now);
    since = (long)now.tv_sec - GPS_EPOCH;
    week = since / 604800;
    ms_of_week = (since % 604800) * 1000 + now.tv_nsec / 1000000;

    put32(&r, 0);
    put8(&r, latitude < 0);
    put32_be(&r, (uint32_t)llround(fabs(latitude) / 90.0 * 2147483648.0));
    put32_be(&r, (uint32_t)(int32_t)llround(longitude / 180.0 * 2147483648.0));
    put8(&r, altitude < 0);
    put32_be(&r, (uint32_t)lrint(fabs(altitude)));
    put8(&r, 6);                              /* semi-major axis uncertainty */
    put8(&r, 4);                              /* semi-minor axis uncertainty */
    put8(&r, 30);                             /* major axis orientation */
    put8(&r, 8);                              /* altitude uncertainty */
    put8(&r, 68);                             /* confidence, percent */
    for (int i = 0; i < 6; i++)               /* speed and bearing: standing still */
        put8(&r, 0);
    put16_be(&r, (unsigned)week);
    put32_be(&r, (uint32_t)ms_of_week);
    put16_be(&r, (unsigned)(now.tv_nsec / 1000 % 1000));
    put16_be(&r, (unsigned)(now.tv_nsec % 1000));
    put8(&r, 8);                              /* satellites visible */
    put8(&r, 7);                              /* satellites tracked */
    put16(&r, 2);                             /* DOP, in whole units as GPS.cs shows it */
    put32(&r, 0);
    put16_be(&r, 0x0080);                     /* 3D lock */
    send_record(REC_GPS, &r);
}

/* ---------------------------------------------------------------------------------------- */
/* Streaming and the main loop                                                              */
/* ---------------------------------------------------------------------------------------- */

static void tick(unsigned long n)
{
    switch (mode) {
    case MODE_PACKET:
        for (int i = 0; i < TX_COUNT; i++) {
            if (!on_tuned_channel(&tx[i]))
                continue;
            if (tx[i].station ? n % 8 == 3 : n % 2 == 0)   /* beacons 200 ms, probes 800 ms */
                send_frame_record(i, 0);
        }
        if (n % 10 == 5 && step != 0)
            send_noise();
        break;
    case MODE_SINGLE_MAC:
        if (n % 2 == 0 && single_mac_set)
            for (int i = 0; i < TX_COUNT; i++)
                if (memcmp(tx[i].mac, single_mac, 6) == 0 && on_tuned_channel(&tx[i]))
                    send_frame_record(i, 1);
        break;
    case MODE_SPECTRUM:
        send_spectrum_chunk();
        break;
    default:
        break;
    }
    if (gps_on && n % 10 == 0)
        send_gps();
}

/* Host frames: 0x11 0x12, id, data with 0x11 0x14 for 0x11, 0x11 0x13; no checksum. */
static void receive(uint8_t byte)
{
    enum { WAIT_ESC, WAIT_START, WAIT_ID, ID_ESC, DATA, DATA_ESC };
    static int state = WAIT_ESC;
    static uint8_t id, data[MAX_RECORD];
    static int len;

    switch (state) {
    case WAIT_ESC:
        if (byte == ESC)
            state = WAIT_START;
        break;
    case WAIT_START:
        state = byte == START ? WAIT_ID : WAIT_ESC;
        break;
    case WAIT_ID:
        len = 0;
        if (byte == ESC) {
            state = ID_ESC;
        } else {
            id = byte;
            state = DATA;
        }
        break;
    case ID_ESC:
        id = ESC;
        state = byte == TRANSPARENCY ? DATA : WAIT_ESC;
        break;
    case DATA:
        if (byte == ESC)
            state = DATA_ESC;
        else if (len < MAX_RECORD)
            data[len++] = byte;
        break;
    case DATA_ESC:
        if (byte == END) {
            state = WAIT_ESC;
            handle_command(id, data, len);
        } else if (byte == TRANSPARENCY) {
            if (len < MAX_RECORD)
                data[len++] = ESC;
            state = DATA;
        } else if (byte == START) {
            state = WAIT_ID;                  /* an unfinished frame followed by a new one */
        } else {
            state = WAIT_ESC;
        }
        break;
    }
}

int main(void)
{
    double next_tick;
    unsigned long ticks = 0;

    signal(SIGPIPE, SIG_IGN);
    started = time(NULL);
    srand((unsigned)started ^ (unsigned)getpid());
    next_tick = seconds_now() + TICK_MS / 1000.0;

    for (;;) {
        struct pollfd in = { .fd = STDIN_FILENO, .events = POLLIN };
        int wait_ms = (int)((next_tick - seconds_now()) * 1000.0);
        int ready;

        if (wait_ms < 0)
            wait_ms = 0;
        ready = poll(&in, 1, wait_ms);
        if (ready < 0 && errno != EINTR)
            return 1;
        if (ready > 0) {
            uint8_t b[512];
            ssize_t got = read(STDIN_FILENO, b, sizeof b);
            if (got == 0)
                return 0;                     /* end of file: the host side closed */
            if (got < 0 && errno != EINTR && errno != EAGAIN)
                return 1;
            for (ssize_t i = 0; i < got; i++)
                receive(b[i]);
        }
        if (seconds_now() >= next_tick) {
            tick(ticks++);
            next_tick += TICK_MS / 1000.0;
            if (next_tick < seconds_now())    /* fell behind: don't try to catch up */
                next_tick = seconds_now() + TICK_MS / 1000.0;
        }
    }
}
