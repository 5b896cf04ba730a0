/* Stand-in for the AD7606B USB board and its driver library USB2DaqsB.dll: plays one board, no USB. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <time.h>

typedef struct { uint8_t byOption; uint32_t dwPeriod, dwRounds, dwMaxRounds; } ADC_CONFIG;
typedef void (*CallBack)(uint8_t, uint32_t);
#define OK(i) ((i) == 0 && bOpen)

static const char *sSerial = "STUB0001";
static int bOpen, bRun, bLoged;
static CallBack pCallBack;
static ADC_CONFIG cfg;
static uint8_t regs[47];
static int16_t fifo[4096];
static uint32_t dwFifo;
static double dStart;

static double Now(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1e6 + t.tv_nsec / 1e3;
}

static void Sample(int16_t *p)
{
    for (int k = 0; k < 8; k++)
        p[k] = k * 0.5 * 32768 / (cfg.byOption & 0x10 ? 10 : 5);
}

// rounds due since the start go into the FIFO
static void Update(void)
{
    if (!bRun || !cfg.dwPeriod) return;
    double dDue = (Now() - dStart) / cfg.dwPeriod;
    for (; cfg.dwRounds < dDue && (!cfg.dwMaxRounds || cfg.dwRounds < cfg.dwMaxRounds); cfg.dwRounds++)
        if (dwFifo + 16 <= sizeof fifo) { Sample(fifo + dwFifo / 2); dwFifo += 16; }
}

static void Notify(uint32_t dwStatus)
{
    if (bLoged) fprintf(stderr, "USB2DaqsB: board 0 %s\n", dwStatus ? "arrived" : "left");
    if (pCallBack) pCallBack(0, dwStatus);
}

int M3F20xm_SetUSBNotify(int bLog, CallBack p) { bLoged = bLog; pCallBack = p; Notify(1); return 1; }
uint8_t M3F20xm_OpenDevice(void) { if (bOpen) return 0xFF; bOpen = 1; return 0; }
int M3F20xm_Verify(uint8_t i) { return OK(i); }
int M3F20xm_CloseDevice(uint8_t i) { if (!OK(i)) return 0; bOpen = bRun = 0; return 1; }
uint8_t M3F20xm_OpenDeviceByNumber(char *s) { return strcmp(s, sSerial) ? 0xFF : M3F20xm_OpenDevice(); }
int M3F20xm_CloseDeviceByNumber(char *s) { return !strcmp(s, sSerial) && M3F20xm_CloseDevice(0); }
uint8_t M3F20xm_GetSerialNo(uint8_t i, char *s) { if (i) return 0; strcpy(s, sSerial); return bOpen ? 2 : 1; }

int M3F20xm_GetVersion(uint8_t i, uint8_t t, char *s)
{
    static const char *v[] = { "stand-in library", "stand-in driver", "stand-in firmware" };
    if (!OK(i) || t > 2) return 0;
    strcpy(s, v[t]);
    return 1;
}

int M3F20xm_DFUMode(uint8_t i) { if (!M3F20xm_CloseDevice(i)) return 0; Notify(0); return 1; }
int M3F20xm_ADCGetConfig(uint8_t i, ADC_CONFIG *p) { if (!OK(i)) return 0; Update(); *p = cfg; return 1; }
int M3F20xm_ADCSetConfig(uint8_t i, ADC_CONFIG *p) { if (!OK(i)) return 0; cfg = *p; return 1; }
int M3F20xm_ADCRead(uint8_t i, int16_t *p) { if (!OK(i)) return 0; Sample(p); return 1; }
int M3F20xm_ADCStart(uint8_t i) { if (!OK(i)) return 0; cfg.dwRounds = 0; dStart = Now(); bRun = 1; return 1; }
int M3F20xm_ADCStop(uint8_t i) { if (!OK(i)) return 0; Update(); bRun = 0; return 1; }
int M3F20xm_ADCStandBy(uint8_t i) { return M3F20xm_ADCStop(i); }

int M3F20xm_ADCReset(uint8_t i)
{
    if (!OK(i)) return 0;
    bRun = 0;
    memset(&cfg, 0, sizeof cfg);
    memset(regs, 0, sizeof regs);
    return 1;
}

int M3F20xm_InitFIFO(uint8_t i) { if (!OK(i)) return 0; dwFifo = 0; return 1; }
int M3F20xm_GetFIFOLeft(uint8_t i, uint32_t *p) { if (!OK(i)) return 0; Update(); *p = dwFifo; return 1; }

int M3F20xm_ReadFIFO(uint8_t i, uint8_t *p, uint32_t dwSize, uint32_t *pdwReal)
{
    if (!OK(i)) return 0;
    Update();
    *pdwReal = dwSize < dwFifo ? dwSize : dwFifo;
    memcpy(p, fifo, *pdwReal);
    memmove(fifo, (uint8_t *)fifo + *pdwReal, dwFifo -= *pdwReal);
    return 1;
}

int M3F20xm_ReadAllReg(uint8_t i, uint8_t *p) { if (!OK(i)) return 0; memcpy(p, regs, 47); return 1; }
int M3F20xm_WriteAllReg(uint8_t i, uint8_t *p) { if (!OK(i)) return 0; memcpy(regs, p, 47); return 1; }
