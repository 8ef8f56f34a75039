/*
 * SCLDev.c - a plain stand-in for the scanner SDK's native SCLDev.dll and for
 * the networked multifunction device behind it, so that SCLDevNET's calls run
 * where neither can be had (../shared/STANDIN.md says what it does).
 * No network and no threads: the device's logins, boxes and documents are fixed
 * in memory. Pages carry no picture (every byte is 0xFF, white), and rows are
 * always sent uncompressed, whatever compression or file format is set.
 * Built with: gcc -shared -fPIC -o libSCLDev.dll.so SCLDev.c -lcrypto
 */
#define OPENSSL_SUPPRESS_DEPRECATED
#include <openssl/des.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef int BOOL;                   /* .NET marshals bool as a 4-byte int */

#define S_OK    0L
#define E_FAIL  0x80004005L

/* ENUM_KMRSIFERROR */
#define KM_RSIFERROR_PARAMETER                  0x00000002
#define KM_RSIFERROR_PAPER_NOTLOADED            0x00000402
#define KM_RSIFERROR_ACCESSDENIED               0x00002715
#define KMRSIF_ERROR_PARAMETER_XResolution      0x0000271c
#define KMRSIF_ERROR_PARAMETER_YResolution      0x0000271d
#define KMRSIF_ERROR_PARAMETER_OUTPUTDATATYPE   0x0000271e
#define KMRSIF_ERROR_PARAMETER_COMPRESSION      0x00002720
#define KMRSIF_ERROR_PARAMETER_SCANMODE         0x00002726
#define KMRSIF_ERROR_PARAMETER_SCANPAPERSIZE    0x00002727
#define KM_RSIFERROR_USERBOXNOTSPECIFIED        0x00002afa
#define KM_RSIFERROR_DOCNOTSPECIFIED            0x00002afb
#define KM_RSIFERROR_SCANPAGENOTSPECIFIED       0x00002afc
#define KM_RSIFERROR_FILEFORMATNOTSPECIFIED     0x00002afd
#define KM_RSIFERROR_MEMORYOVERFLOW             0x00002ee1
#define KM_RSIFERROR_CONNECTTIMEOUT             0x00015f91

#define KM_PAPERSIZECODE_SEF    0x1000
#define KM_BINDING_TOP          2
#define KM_ANGLE_ROT180         2

//----- STRUCTS, AS SCLDevNET MARSHALS THEM ------------------------//
typedef struct {
    short sScanType;
    BOOL fDuplex;
    BOOL fAutoLDA;
    short sLDA, sContrast, sIntensity, sCompressionMode, sFeedDirection, sScanMode;
    int dwPixelType;
    unsigned int dwXResolution, dwYResolution;
    BOOL fAutoPaperSizeCode;
    int wPaperSizeCode;
    BOOL fAutoBinding;
    short sBinding;
    BOOL fADFMode, fAPSMode;
} SCANPARAM_1;

typedef struct {
    unsigned int dwPixelsPerLine, dwBytesPerLine, dwLinesPerPage;
} SCANPARAM_2;

typedef struct {
    unsigned int wDocNo;
    unsigned short wStartPage, wEndPage;
    short wFileFormat;
} SCANDOCDATA;

typedef struct {                    /* natural layout, 604 bytes */
    unsigned int sDocID;
    short sTransactionid;
    char stUserName[193];
    unsigned char mode;
    char stFileName[91];
    char stHostname[129];
    char stG3_FAX_Hostname[129];
    short sG3_FAX_Hostnum;
    unsigned char transportmethod, status, output;
    unsigned short sPageNum, sCopyNum;
    char stRegDateTime[20], stEndDateTime[20];
    unsigned char processing;
} ACTIVEJOBINFO;

typedef struct {                    /* natural layout, 284 bytes */
    unsigned int wBoxID;
    char stBoxName[61];
    char stUserName[193];
    unsigned char fPasswordProtected, fBoxType;
    char stRegisterDateTime[20];
    unsigned char fSearchCharacter, fAutoDeleteTime;
} HDDTWAINBOXINFOEX;

#pragma pack(push, 1)
typedef struct {                    /* packed, 335 bytes */
    unsigned int sDocID;
    char stUserName[193];
    unsigned char mode;
    char stFileName[91];
    unsigned short sPageNum, sCopyNum;
    char stDateTime[20];
    unsigned short sResolutionX, sResolutionY, sColorType, sBitsPerPixel;
    unsigned char fMixedPaper;
    unsigned short sPaperSize, sCustomSizeX, sCustomSizeY;
    unsigned char bPossibleOperation;
    unsigned short sFileFormat;
    unsigned int sDocDiscernmentNo;
} HDDTWAINDOCINFO;

typedef struct {                    /* 14 bytes */
    unsigned short bfType;
    unsigned int bfSize;
    unsigned short bfReserved1, bfReserved2;
    unsigned int bfOffBits;
} BITMAPFILEHEADER;
#pragma pack(pop)

typedef struct {                    /* 40 bytes */
    unsigned int biSize;
    int biWidth, biHeight;
    unsigned short biPlanes, biBitCount;
    unsigned int biCompression, biSizeImage;
    int biXPelsPerMeter, biYPelsPerMeter;
    unsigned int biClrUsed, biClrImportant;
} BITMAPINFOHEADER;

//----- THE DEVICE ---------------------------------------------------//
typedef struct {
    unsigned int no;
    const char *name;
    int pages;
} DOC;

typedef struct {
    unsigned int id;
    const char *name, *owner, *password;
    unsigned char type;
    const DOC *docs;
    int ndocs;
} BOX;

static const DOC public_docs[] = { { 101, "Minutes", 3 }, { 102, "Invoice", 1 } };
static const DOC sales_docs[] = { { 201, "Quote", 2 } };
static const BOX boxes[] = {
    { 1, "Public", "", NULL, 0, public_docs, 2 },
    { 2, "Sales", "sales", "1234", 1, sales_docs, 1 },
    { 3, "Empty", "", NULL, 0, NULL, 0 },
};
#define NBOXES  (int)(sizeof boxes / sizeof boxes[0])

/* box pages: A4 short-edge feed, 200 x 200 dpi, black and white */
static const SCANPARAM_1 box_param = { .dwXResolution = 200, .dwYResolution = 200, .wPaperSizeCode = 0x1104 };

#define ADF_SHEETS  3

static unsigned int job_counter;    /* job ids, shared by all sessions */

//----- THE SESSION --------------------------------------------------//
typedef struct {
    int paper, pixels, lines, bits, bpl, xres, yres;
} GEOMETRY;

typedef struct {
    BOOL ssl;
    void *socket;
    char appid[129], address[256], user[193];
    int errors[16], depth;          /* error stack, newest last */
    SCANPARAM_1 param;              /* kept scan parameters */
    GEOMETRY scan, box, *cur;       /* their geometry, the box pages', the one in use */
    int compression, fileformat;
    ACTIVEJOBINFO *jobs;
    int njobs;
    unsigned int job;               /* id of the job that scans go to */
    const BOX *chosen_box;
    const DOC *doc;
    int range_first, range_last;    /* chosen document's page range */
    BOOL from_box;                  /* transfer: box pages, else the ADF */
    int first, count, loaded, pageno;
    int size, pos;                  /* loaded page: bytes, bytes read */
    int bytes_total;
    BOOL scan_started;
    unsigned char *buffer;          /* SD_Read2's data */
} SESSION;

static long fail(SESSION *s, unsigned int *pError, int code)
{
    if (pError)
        *pError = code;
    if (s->depth == 16) {
        memmove(s->errors, s->errors + 1, 15 * sizeof(int));
        s->depth--;
    }
    s->errors[s->depth++] = code;
    return E_FAIL;
}

/* checks the parameters and computes their page geometry: 0 or the error code */
static int geometry(const SCANPARAM_1 *p, GEOMETRY *g)
{
    int code = p->fAutoPaperSizeCode ? 0x104 : p->wPaperSizeCode;
    int size = code & ~KM_PAPERSIZECODE_SEF;
    int shortmm, longmm, across, along, t, i;

    if (p->dwXResolution < 100 || p->dwXResolution > 600)
        return KMRSIF_ERROR_PARAMETER_XResolution;
    if (p->dwYResolution < 100 || p->dwYResolution > 600)
        return KMRSIF_ERROR_PARAMETER_YResolution;
    switch (p->dwPixelType) {
    case 0: g->bits = 1; break;     /* KM_TWPT_BW */
    case 4: g->bits = 8; break;     /* KM_TWPT_GRAY */
    case 5: g->bits = 24; break;    /* KM_TWPT_RGB */
    default: return KMRSIF_ERROR_PARAMETER_OUTPUTDATATYPE;
    }
    if (p->sScanMode < 0 || p->sScanMode > 8)
        return KMRSIF_ERROR_PARAMETER_SCANMODE;
    if (!((size >= 0x100 && size <= 0x106) || (size >= 0x200 && size <= 0x206)))
        return KMRSIF_ERROR_PARAMETER_SCANPAPERSIZE;

    shortmm = size >= 0x200 ? 1030 : 841;       /* B0 JIS, A0 */
    longmm = size >= 0x200 ? 1456 : 1189;
    for (i = size & 0xff; i > 0; i--) {
        t = longmm / 2;
        longmm = shortmm;
        shortmm = t;
    }
    /* a line runs across the feed: the long side, or the short one with SEF */
    across = code & KM_PAPERSIZECODE_SEF ? shortmm : longmm;
    along = code & KM_PAPERSIZECODE_SEF ? longmm : shortmm;
    g->paper = code;
    g->xres = p->dwXResolution;
    g->yres = p->dwYResolution;
    g->pixels = across * g->xres * 10 / 254;
    g->lines = along * g->yres * 10 / 254;
    g->bpl = (g->pixels * g->bits + 31) / 32 * 4;
    return 0;
}

static ACTIVEJOBINFO *current_job(SESSION *s)
{
    int i;
    for (i = 0; i < s->njobs; i++)
        if (s->jobs[i].sDocID == s->job)
            return &s->jobs[i];
    return NULL;
}

static long add_job(SESSION *s, unsigned char transport)
{
    ACTIVEJOBINFO *j;
    s->jobs = realloc(s->jobs, (s->njobs + 1) * sizeof *j);
    j = &s->jobs[s->njobs++];
    memset(j, 0, sizeof *j);
    j->sDocID = s->job = ++job_counter;
    j->mode = 3;
    j->transportmethod = transport;
    snprintf(j->stUserName, sizeof j->stUserName, "%s", s->user);
    snprintf(j->stHostname, sizeof j->stHostname, "%s", s->appid);
    return S_OK;
}

/* loads the next page of the transfer */
static long load_page(SESSION *s, int *pValue, unsigned int *pError)
{
    ACTIVEJOBINFO *j = current_job(s);
    if (s->loaded >= s->count)
        return fail(s, pError, KM_RSIFERROR_PAPER_NOTLOADED);
    s->pageno = s->first + s->loaded++;
    if (pValue)
        *pValue = s->pageno;
    s->bytes_total = s->size = s->cur->bpl * s->cur->lines;
    s->pos = 0;
    if (j) {
        j->status = 1;
        j->sPageNum = s->loaded;
    }
    return S_OK;
}

/* hands out up to n bytes of the loaded page */
static unsigned int take(SESSION *s, unsigned char *buf, unsigned int n)
{
    if (n > (unsigned int)(s->size - s->pos))
        n = s->size - s->pos;
    memset(buf, 0xFF, n);
    s->pos += n;
    return n;
}

static int rotate_angle(SESSION *s)
{
    return !s->from_box && s->param.fDuplex && s->param.sBinding == KM_BINDING_TOP
        && s->pageno % 2 == 0 ? KM_ANGLE_ROT180 : 0;
}

static long build_header(SESSION *s, BITMAPINFOHEADER *bi, BITMAPFILEHEADER *bf, unsigned char *pal, unsigned int *palsize)
{
    const GEOMETRY *g = s->cur;
    unsigned int colors = g->bits == 1 ? 2 : g->bits == 8 ? 256 : 0, i;

    if (*palsize < colors * 4) {
        *palsize = colors * 4;
        return fail(s, NULL, KM_RSIFERROR_PARAMETER);
    }
    memset(bi, 0, sizeof *bi);
    bi->biSize = sizeof *bi;
    bi->biWidth = g->pixels;
    bi->biHeight = -g->lines;               /* rows come top first */
    bi->biPlanes = 1;
    bi->biBitCount = g->bits;
    bi->biXPelsPerMeter = g->xres * 10000 / 254;
    bi->biYPelsPerMeter = g->yres * 10000 / 254;
    bi->biClrUsed = colors;
    memset(bf, 0, sizeof *bf);
    bf->bfType = 0x4d42;                    /* "BM" */
    bf->bfOffBits = sizeof *bf + sizeof *bi + colors * 4;
    for (i = 0; i < colors; i++) {
        pal[i * 4] = pal[i * 4 + 1] = pal[i * 4 + 2] = colors == 2 ? i * 255 : i;
        pal[i * 4 + 3] = 0;
    }
    *palsize = colors * 4;
    return S_OK;
}

void SD_SetImageSizeInBitmapHeader(BITMAPINFOHEADER *pBI, BITMAPFILEHEADER *pBF, void *pPal, unsigned int *pcbPalSize)
{
    pBI->biSizeImage = (pBI->biWidth * pBI->biBitCount + 31) / 32 * 4 * abs(pBI->biHeight);
    pBF->bfSize = pBF->bfOffBits + pBI->biSizeImage;
}

/* writes the loaded page to a file: a bitmap, or the bare rows */
static long write_page(SESSION *s, const char *name, BOOL bitmap, unsigned int *pError)
{
    BITMAPINFOHEADER bi;
    BITMAPFILEHEADER bf;
    unsigned char pal[1024];
    unsigned int palsize = sizeof pal;
    unsigned char *rows;
    FILE *f = fopen(name, "wb");

    if (!f)
        return fail(s, pError, KM_RSIFERROR_PARAMETER);
    if (bitmap) {
        build_header(s, &bi, &bf, pal, &palsize);
        SD_SetImageSizeInBitmapHeader(&bi, &bf, pal, &palsize);
        fwrite(&bf, sizeof bf, 1, f);
        fwrite(&bi, sizeof bi, 1, f);
        fwrite(pal, 1, palsize, f);
    }
    rows = malloc(s->size);
    memset(rows, 0xFF, s->size);
    fwrite(rows, 1, s->size, f);
    free(rows);
    fclose(f);
    s->pos = s->size;
    return S_OK;
}

static const DOC *find_doc(SESSION *s, unsigned int no)
{
    int i;
    for (i = 0; s->chosen_box && i < s->chosen_box->ndocs; i++)
        if (s->chosen_box->docs[i].no == no)
            return &s->chosen_box->docs[i];
    return NULL;
}

static long set_range(SESSION *s, const DOC *d, int first, int last, unsigned int *pError)
{
    int pages = d ? d->pages : 0;
    if (first < 1 || first > pages || last < 1 || last > pages)
        return fail(s, pError, KM_RSIFERROR_SCANPAGENOTSPECIFIED);
    s->doc = d;
    s->range_first = first;
    s->range_last = last;
    return S_OK;
}

static void fill_doc(HDDTWAINDOCINFO *r, const BOX *b, const DOC *d)
{
    memset(r, 0, sizeof *r);
    r->sDocID = r->sDocDiscernmentNo = d->no;
    snprintf(r->stUserName, sizeof r->stUserName, "%s", b->owner);
    snprintf(r->stFileName, sizeof r->stFileName, "%s", d->name);
    r->sPageNum = d->pages;
    r->sCopyNum = 1;
    r->sResolutionX = box_param.dwXResolution;
    r->sResolutionY = box_param.dwYResolution;
    r->sBitsPerPixel = 1;
    r->sPaperSize = box_param.wPaperSizeCode;
}

//----- SESSION AND LOGIN --------------------------------------------//
SESSION *SD_Init(unsigned short sdkMajorVer, unsigned short sdkMinorVer, unsigned short sdkRev,
                 unsigned short connMajorVer, unsigned short connMinorVer, unsigned short connRev)
{
    SESSION *s = calloc(1, sizeof *s);
    s->param = box_param;
    geometry(&box_param, &s->box);
    s->scan = s->box;
    s->cur = &s->scan;
    return s;
}

void SD_Uninit(SESSION *s)
{
    free(s->jobs);
    free(s->buffer);
    free(s);
}

void SD_SetUsingSSL(SESSION *s, BOOL useSSL) { s->ssl = useSSL; }
void SD_SetAppID(SESSION *s, const char *appSigniture) { snprintf(s->appid, sizeof s->appid, "%s", appSigniture ? appSigniture : ""); }
void *SD_GetSocket(SESSION *s) { return s->socket; }
void SD_SetSocket(SESSION *s, void *sock) { s->socket = sock; }
char *SD_GetNetDevData(SESSION *s) { return s->address[0] ? s->address : NULL; }

BOOL SD_ConnectDevice(SESSION *s, const char *address, const char *user, const char *password,
                      const char *account, const char *accountPassword, unsigned int *dwError)
{
    if (!address || !*address) {
        fail(s, dwError, KM_RSIFERROR_CONNECTTIMEOUT);
        return 0;
    }
    if (user && *user && (strcmp(user, "sales") || !password || strcmp(password, "1234"))) {
        fail(s, dwError, KM_RSIFERROR_ACCESSDENIED);
        return 0;
    }
    snprintf(s->address, sizeof s->address, "%s", address);
    snprintf(s->user, sizeof s->user, "%s", user ? user : "");
    return 1;
}

long SD_DisconnectDevice(SESSION *s) { return S_OK; }

//----- PULL SCAN ----------------------------------------------------//
long SD_SetScanParameters(SESSION *s, SCANPARAM_1 scanParam, unsigned int *pError)
{
    GEOMETRY g;
    int err = geometry(&scanParam, &g);
    if (err)
        return fail(s, pError, err);
    s->param = scanParam;
    s->scan = g;
    s->cur = &s->scan;
    return S_OK;
}

long SD_SetScanParameters2(SESSION *s, SCANPARAM_1 scanParam, unsigned int *pError)
{
    return SD_SetScanParameters(s, scanParam, pError);
}

long SD_UpdateAreaParameters(SESSION *s)
{
    geometry(&s->param, &s->scan);
    return S_OK;
}

long SD_UpdateAreaParameters2(SESSION *s, SCANPARAM_2 *p2)
{
    SD_UpdateAreaParameters(s);
    p2->dwPixelsPerLine = s->cur->pixels;
    p2->dwBytesPerLine = s->cur->bpl;
    p2->dwLinesPerPage = s->cur->lines;
    return S_OK;
}

int SD_GetPixelsPerLine(SESSION *s) { return s->cur->pixels; }
int SD_GetBytesPerLine(SESSION *s) { return s->cur->bpl; }
int SD_GetBitsPerPixel(SESSION *s) { return s->cur->bits; }
int SD_GetLinesPerScan(SESSION *s) { return s->cur->lines; }
short SD_GetPaperSizeType(SESSION *s) { return s->cur->paper; }

long SD_GetScanImageInfo(SESSION *s, short *PixelsPerScan, short *BytesPerScanLine, short *NumberOfScanLines,
                         short *RotateAngle, unsigned int *dwError)
{
    *PixelsPerScan = s->cur->pixels;
    *BytesPerScanLine = s->cur->bpl;
    *NumberOfScanLines = s->cur->lines;
    *RotateAngle = rotate_angle(s);
    return S_OK;
}

long SD_SetCompression(SESSION *s, int compress, unsigned int *pError)
{
    if (compress != 0 && (compress < 129 || compress > 131))
        return fail(s, pError, KMRSIF_ERROR_PARAMETER_COMPRESSION);
    s->compression = compress;
    return S_OK;
}

long SD_SetCompressionMode(SESSION *s, short sMode, unsigned int *pError)
{
    return SD_SetCompression(s, sMode, pError);
}

long SD_SetFileFormat(SESSION *s, int filetype, unsigned int *pError)
{
    if (filetype != 0 && filetype != 1)
        return fail(s, pError, KM_RSIFERROR_FILEFORMATNOTSPECIFIED);
    s->fileformat = filetype;
    return S_OK;
}

long SD_RegisterScanJob(SESSION *s, unsigned int *pError) { return add_job(s, 0); }

long SD_UnregisterScanJob(SESSION *s, unsigned int *pError)
{
    ACTIVEJOBINFO *j = current_job(s);
    if (j) {
        s->njobs--;
        memmove(j, j + 1, (s->jobs + s->njobs - j) * sizeof *j);
        s->job = 0;
    }
    return S_OK;
}

long SD_GetJobID(void) { return job_counter; }

long SD_StartScan(SESSION *s, BOOL bFirstPage, int *pValue, unsigned int *pError)
{
    if (bFirstPage) {               /* the ADF is loaded anew */
        s->from_box = 0;
        s->cur = &s->scan;
        s->first = 1;
        s->count = ADF_SHEETS * (s->param.fDuplex ? 2 : 1);
        s->loaded = 0;
    }
    return load_page(s, pValue, pError);
}

long SD_ReadDataBlock(SESSION *s, unsigned char *pBuffer, unsigned int dwMaxSize, unsigned int *pdwBytesWritten,
                      BOOL *pbLastBuffer, unsigned int *pError)
{
    *pdwBytesWritten = take(s, pBuffer, dwMaxSize);
    *pbLastBuffer = s->pos >= s->size;
    return S_OK;
}

long SD_Read(SESSION *s, unsigned char *lpBuffer, unsigned int *lpdwNumberOfBytes, void *lpOverlapped)
{
    *lpdwNumberOfBytes = take(s, lpBuffer, *lpdwNumberOfBytes);
    return S_OK;
}

long SD_Read2(SESSION *s, unsigned int dwRequestSize, unsigned int *dwRcvSize)
{
    s->buffer = realloc(s->buffer, dwRequestSize + 1);
    *dwRcvSize = take(s, s->buffer, dwRequestSize);
    return S_OK;
}

long SD_GetScanData(SESSION *s) { return (long)s->buffer; }
long SD_GetPageDataSize(SESSION *s, int *datasize) { *datasize = s->size; return S_OK; }
void SD_SetBytesTotal(SESSION *s, int bytesTotal) { s->bytes_total = bytesTotal; }
int SD_GetBytesTotal(SESSION *s) { return s->bytes_total; }
void SD_SetScanStarted(SESSION *s, BOOL bScanStarted) { s->scan_started = bScanStarted; }
BOOL SD_GetScanStarted(SESSION *s) { return s->scan_started; }
int SD_GetPageNum(SESSION *s) { return s->loaded; }

BOOL SD_IsEndOfImageData(SESSION *s, unsigned int *detail)
{
    *detail = s->count - s->loaded;
    return s->pos >= s->size;
}

long SD_ExistNextPage(SESSION *s, int *existNextPage)
{
    *existNextPage = s->loaded < s->count;
    return S_OK;
}

long SD_GetRotateAngle(SESSION *s, int *rotation)
{
    *rotation = rotate_angle(s);
    return S_OK;
}

long SD_GetScannerStatus(SESSION *s, int *pStatus)
{
    *pStatus = s->pos < s->size;
    return S_OK;
}

long SD_EndScan(SESSION *s)
{
    ACTIVEJOBINFO *j = current_job(s);
    if (j)
        j->status = 2;
    return S_OK;
}

long SD_AbortTransfer(SESSION *s, unsigned int *pError)
{
    s->pos = s->size;
    return S_OK;
}

//----- BITMAP FILES -------------------------------------------------//
long SD_BuildBitmapHeader(SESSION *s, BITMAPINFOHEADER *pBI, unsigned int *pBISize, BITMAPFILEHEADER *pBF,
                          unsigned int *pBFSize, unsigned char *pPal, unsigned int *pcbPalSize)
{
    *pBISize = sizeof *pBI;
    *pBFSize = sizeof *pBF;
    return build_header(s, pBI, pBF, pPal, pcbPalSize);
}

long SD_ScanToFile(SESSION *s, const char *lpszFileName, int iFileType, BOOL bFirstPage, int *pValue, unsigned int *pError)
{
    long rt = SD_StartScan(s, bFirstPage, pValue, pError);
    return rt != S_OK ? rt : write_page(s, lpszFileName, iFileType == 0, pError);
}

long SD_GetScanDataToFile(SESSION *s, const char *lpszFileName, unsigned int *pError)
{
    return write_page(s, lpszFileName, 1, pError);
}

//----- BOX DOCUMENTS ------------------------------------------------//
long SD_GetBoxInfo2(SESSION *s, HDDTWAINBOXINFOEX *pBoxInfo, int *pSize, int *pNum, unsigned int *pError)
{
    int need = NBOXES * sizeof *pBoxInfo, i;
    if (*pSize < need) {
        *pSize = need;
        return fail(s, pError, KM_RSIFERROR_MEMORYOVERFLOW);
    }
    memset(pBoxInfo, 0, need);
    for (i = 0; i < NBOXES; i++) {
        pBoxInfo[i].wBoxID = boxes[i].id;
        snprintf(pBoxInfo[i].stBoxName, sizeof pBoxInfo[i].stBoxName, "%s", boxes[i].name);
        snprintf(pBoxInfo[i].stUserName, sizeof pBoxInfo[i].stUserName, "%s", boxes[i].owner);
        pBoxInfo[i].fPasswordProtected = boxes[i].password != NULL;
        pBoxInfo[i].fBoxType = boxes[i].type;
    }
    *pSize = need;
    *pNum = NBOXES;
    return S_OK;
}

static const BOX *find_box(unsigned int id)
{
    int i;
    for (i = 0; i < NBOXES; i++)
        if (boxes[i].id == id)
            return &boxes[i];
    return NULL;
}

long SD_GetBoxType(SESSION *s, unsigned int dwBoxID, unsigned char *pBoxInfo, unsigned int *pError)
{
    const BOX *b = find_box(dwBoxID);
    if (!b)
        return fail(s, pError, KM_RSIFERROR_USERBOXNOTSPECIFIED);
    *pBoxInfo = b->type;
    return S_OK;
}

long SD_SetBoxNumber(SESSION *s, int box, unsigned int *pError, const char *password, int pwdlength)
{
    const BOX *b = find_box(box);
    if (!b)
        return fail(s, pError, KM_RSIFERROR_USERBOXNOTSPECIFIED);
    if (b->password && (!password || pwdlength < (int)strlen(b->password) || strncmp(password, b->password, pwdlength)))
        return fail(s, pError, KM_RSIFERROR_ACCESSDENIED);
    s->chosen_box = b;
    s->doc = NULL;
    return S_OK;
}

long SD_SetBoxNumber2(SESSION *s, int box, unsigned int *pError, const char *password, int pwdlength)
{
    return SD_SetBoxNumber(s, box, pError, password, pwdlength);
}

long SD_GetDocumentInformation2(SESSION *s, int kind, HDDTWAINDOCINFO **pDocInfo, int *pSize, int *pNum, unsigned int *pError)
{
    int i;
    if (kind != 0x106)              /* KM_DALDOCINFO_KIND_BASIC */
        return fail(s, pError, KM_RSIFERROR_PARAMETER);
    if (!s->chosen_box)
        return fail(s, pError, KM_RSIFERROR_USERBOXNOTSPECIFIED);
    *pNum = s->chosen_box->ndocs;
    *pSize = *pNum * sizeof **pDocInfo;
    *pDocInfo = *pNum ? malloc(*pSize) : NULL;
    for (i = 0; i < *pNum; i++)
        fill_doc(&(*pDocInfo)[i], s->chosen_box, &s->chosen_box->docs[i]);
    return S_OK;
}

long SD_GetDocumentInformation(SESSION *s, HDDTWAINDOCINFO *pDocInfo, int *pSize, unsigned int *pError)
{
    if (!s->doc)
        return fail(s, pError, KM_RSIFERROR_DOCNOTSPECIFIED);
    if (*pSize < (int)sizeof *pDocInfo) {
        *pSize = sizeof *pDocInfo;
        return fail(s, pError, KM_RSIFERROR_MEMORYOVERFLOW);
    }
    fill_doc(pDocInfo, s->chosen_box, s->doc);
    *pSize = sizeof *pDocInfo;
    return S_OK;
}

long SD_SetDocumentID(SESSION *s, int id, unsigned int *pError)
{
    const DOC *d = find_doc(s, id);
    if (!d)
        return fail(s, pError, KM_RSIFERROR_DOCNOTSPECIFIED);
    return set_range(s, d, 1, d->pages, pError);
}

long SD_SetScanDocData(SESSION *s, int datalength, SCANDOCDATA *pScanDocData, unsigned int *pError)
{
    const DOC *d = find_doc(s, pScanDocData->wDocNo);
    if (!d)
        return fail(s, pError, KM_RSIFERROR_DOCNOTSPECIFIED);
    if (set_range(s, d, pScanDocData->wStartPage, pScanDocData->wEndPage, pError) != S_OK)
        return E_FAIL;
    s->fileformat = pScanDocData->wFileFormat;
    return S_OK;
}

long SD_SetPageRange(SESSION *s, int StartPage, int EndPage, unsigned int *pError)
{
    return set_range(s, s->doc, StartPage, EndPage, pError);
}

long SD_SetPageNumber(SESSION *s, int page, unsigned int *pError)
{
    return set_range(s, s->doc, page, page, pError);
}

long SD_StartScanAll(SESSION *s, unsigned int *pError)
{
    s->from_box = 1;
    s->cur = &s->box;
    s->first = s->range_first;
    s->count = s->doc ? s->range_last - s->range_first + 1 : 0;
    s->loaded = 0;
    return load_page(s, NULL, pError);
}

//----- JOBS ON THE DEVICE -------------------------------------------//
long SD_StartPushScan(SESSION *s, unsigned int *pError) { return add_job(s, 1); }

int SD_GetActiveJob(SESSION *s, int function, int *num, ACTIVEJOBINFO *pBuffer)
{
    int n = *num < s->njobs ? *num : s->njobs;
    memcpy(pBuffer, s->jobs, n * sizeof *pBuffer);
    *num = n;
    return 0;
}

//----- WHAT THE DEVICE SUPPORTS -------------------------------------//
BOOL SD_IsDuplexSupported(SESSION *s) { return 1; }
BOOL SD_EnableADF(SESSION *s) { return 1; }
long SD_HasADFPaper(SESSION *s, int *has) { *has = 1; return S_OK; }

static BOOL range(short *lo, short *hi, short min, short max)
{
    *lo = min;
    *hi = max;
    return 1;
}

BOOL SD_GetXResolutionRange(SESSION *s, short *minRes, short *maxRes) { return range(minRes, maxRes, 100, 600); }
BOOL SD_GetYResolutionRange(SESSION *s, short *minRes, short *maxRes) { return range(minRes, maxRes, 100, 600); }
BOOL SD_GetLDARange(SESSION *s, short *minLDA, short *maxLDA) { return range(minLDA, maxLDA, 1, 9); }

BOOL SD_GetSupportValue(SESSION *s, const char *specifiedStr, short *support, int *size)
{
    static const struct { const char *name; short values[10]; int count; } table[] = {
        { "Resolution", { 100, 200, 300, 400, 600 }, 5 },
        { "PixelType", { 0, 4, 5 }, 3 },
        { "ScanMode", { 0, 1, 2, 3, 4, 5, 6, 7, 8 }, 9 },
        { "Compression", { 0, 129, 130, 131 }, 4 },
    };
    int i, n;
    for (i = 0; i < (int)(sizeof table / sizeof table[0]); i++) {
        if (specifiedStr && strcmp(specifiedStr, table[i].name) == 0) {
            n = *size < table[i].count ? *size : table[i].count;
            memcpy(support, table[i].values, n * sizeof(short));
            *size = n;
            return 1;
        }
    }
    return 0;
}

//----- ERRORS -------------------------------------------------------//
long SD_InquireCurrentErrorStackDepth(SESSION *s, int *Depth) { *Depth = s->depth; return S_OK; }
long SD_ReadCurrentErrorNumber(SESSION *s, int *err) { *err = s->depth ? s->errors[--s->depth] : 0; return S_OK; }
long SD_ClearErrors(SESSION *s) { s->depth = 0; return S_OK; }

//----- ENCRYPTION ---------------------------------------------------//
BOOL SD_DesEncryptDev(SESSION *s, unsigned int targetDeviceID, unsigned char *data, int datalength, int *pBufsize)
{
    int n = (datalength + 7) / 8 * 8, i;
    DES_cblock key;
    DES_key_schedule schedule;

    if (*pBufsize < n) {
        *pBufsize = n;
        return 0;
    }
    memcpy(key, &targetDeviceID, 4);        /* the device ID's 4 bytes twice */
    memcpy(key + 4, &targetDeviceID, 4);
    DES_set_key_unchecked(&key, &schedule);
    memset(data + datalength, 0, n - datalength);
    for (i = 0; i < n; i += 8)
        DES_ecb_encrypt((const_DES_cblock *)(data + i), (DES_cblock *)(data + i), &schedule, DES_ENCRYPT);
    *pBufsize = n;
    return 1;
}
