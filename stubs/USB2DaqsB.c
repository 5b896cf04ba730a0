/* Stand-in for the AD7606B USB board and its library USB2DaqsB.dll: one board, no USB. */
#include <stdio.h>
#include <string.h>
#include <time.h>

typedef unsigned char BYTE;
typedef unsigned int DWORD;
typedef struct { BYTE byOption; DWORD dwPeriod, dwRounds, dwMaxRounds; } ADC_CONFIG;
typedef void (*CallBack)(BYTE, DWORD);
#define OPEN(i) if ((i) || !bOpen) return 0

static char sSerial[] = "STUB0001";
static int bOpen, bRun, bLoged;
static CallBack pCallBack;
static ADC_CONFIG cfg;
static BYTE regs[47];
static short fifo[4096];
static DWORD dwFifo; // bytes
static double dStart;

static double Now(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1e6 + t.tv_nsec / 1e3;
}

static void Sample(short *p)
{
    for (int k = 0; k < 8; k++)
        p[k] = k * 0.5 * 32768 / (cfg.byOption & 0x10 ? 10 : 5);
}

// rounds due since the start go to the FIFO
static void Update(void)
{
    double dDue = bRun && cfg.dwPeriod ? (Now() - dStart) / cfg.dwPeriod : 0;
    for (; cfg.dwRounds < dDue && (!cfg.dwMaxRounds || cfg.dwRounds < cfg.dwMaxRounds); cfg.dwRounds++)
        if (dwFifo < sizeof fifo) { Sample(fifo + dwFifo / 2); dwFifo += 16; }
}

static int Notify(DWORD dwStatus)
{
    if (bLoged) fprintf(stderr, "board 0 status %u\n", dwStatus);
    if (pCallBack) pCallBack(0, dwStatus);
    return 1;
}

int M3F20xm_SetUSBNotify(int bLog, CallBack p) { bLoged = bLog; pCallBack = p; return Notify(1); }
BYTE M3F20xm_OpenDevice(void) { if (bOpen) return 0xFF; bOpen = 1; return 0; }
int M3F20xm_Verify(BYTE i) { OPEN(i); return 1; }
int M3F20xm_CloseDevice(BYTE i) { OPEN(i); bOpen = bRun = 0; return 1; }
BYTE M3F20xm_OpenDeviceByNumber(char *s) { return strcmp(s, sSerial) ? 0xFF : M3F20xm_OpenDevice(); }
int M3F20xm_CloseDeviceByNumber(char *s) { return !strcmp(s, sSerial) && M3F20xm_CloseDevice(0); }
BYTE M3F20xm_GetSerialNo(BYTE i, char *s) { if (i) return 0; strcpy(s, sSerial); return 1 + bOpen; }

int M3F20xm_GetVersion(BYTE i, BYTE t, char *s)
{
    char *v[] = { "stand-in library", "stand-in driver", "stand-in firmware" };
    OPEN(i);
    return t < 3 && strcpy(s, v[t]);
}

int M3F20xm_DFUMode(BYTE i) { return M3F20xm_CloseDevice(i) && Notify(0); }
int M3F20xm_ADCGetConfig(BYTE i, ADC_CONFIG *p) { OPEN(i); *p = cfg; return 1; }
int M3F20xm_ADCSetConfig(BYTE i, ADC_CONFIG *p) { OPEN(i); cfg = *p; return 1; }
int M3F20xm_ADCRead(BYTE i, short *p) { OPEN(i); Sample(p); return 1; }
int M3F20xm_ADCStart(BYTE i) { OPEN(i); cfg.dwRounds = 0; dStart = Now(); bRun = 1; return 1; }
int M3F20xm_ADCStop(BYTE i) { OPEN(i); Update(); bRun = 0; return 1; }
int M3F20xm_ADCStandBy(BYTE i) { return M3F20xm_ADCStop(i); }
int M3F20xm_ADCReset(BYTE i) { OPEN(i); bRun = 0; cfg = (ADC_CONFIG){ 0 }; memset(regs, 0, 47); return 1; }
int M3F20xm_InitFIFO(BYTE i) { OPEN(i); dwFifo = 0; return 1; }
int M3F20xm_GetFIFOLeft(BYTE i, DWORD *p) { OPEN(i); Update(); *p = dwFifo; return 1; }

int M3F20xm_ReadFIFO(BYTE i, BYTE *p, DWORD dwSize, DWORD *pdwReal)
{
    OPEN(i);
    Update();
    memcpy(p, fifo, *pdwReal = dwSize < dwFifo ? dwSize : dwFifo);
    memmove(fifo, (BYTE *)fifo + *pdwReal, dwFifo -= *pdwReal);
    return 1;
}

int M3F20xm_ReadAllReg(BYTE i, BYTE *p) { OPEN(i); memcpy(p, regs, 47); return 1; }
int M3F20xm_WriteAllReg(BYTE i, BYTE *p) { OPEN(i); memcpy(regs, p, 47); return 1; }
