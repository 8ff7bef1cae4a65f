/* Plain stand-in for the native DataExchange library (a shared-memory exchange with the device tools):
 * keeps the last written chars, info ints, image and floats in process memory; Read* copies them back.
 * Only the entry points src/DataExchangeDll.cs declares. */
#include <stdlib.h>
#include <string.h>

#define INFO_COUNT 20 /* the info block DataExchangeDll writes and reads: int[20] */

static char *chars;
static int charsLen;
static char *image;
static int imageLen;
static int info[INFO_COUNT];
static float *data;
static int dataLen;

/* Mono passes a string as UTF-8, so len (its count of UTF-16 chars) is not a byte count: the whole string is kept. */
static int Keep(char **kept, int *keptLen, const char *from)
{
    int n = from == NULL ? 0 : (int)strlen(from);
    *kept = realloc(*kept, (size_t)n + 1);
    memcpy(*kept, from, (size_t)n);
    *keptLen = n;
    return n;
}

/* The managed side passes a string: its buffer holds strlen + 1 bytes, so no more is written. */
static int CopyBack(char *to, int len, const char *kept, int keptLen)
{
    if (to == NULL || len <= 0)
    {
        return 0;
    }
    int n = (int)strnlen(to, (size_t)len);
    if (n > keptLen)
    {
        n = keptLen;
    }
    memcpy(to, kept, (size_t)n);
    return n;
}

int WriteChar(const char *charData, int len) { return Keep(&chars, &charsLen, charData); }
int ReadChar(char *charData, int len) { return CopyBack(charData, len, chars, charsLen); }
int WriteImage(const char *img, int len) { return Keep(&image, &imageLen, img); }
int ReadImage(char *img, int len) { return CopyBack(img, len, image, imageLen); }

int WriteInfo(const int *values)
{
    memcpy(info, values, sizeof info);
    return INFO_COUNT;
}

int ReadInfo(int *values)
{
    memcpy(values, info, sizeof info);
    return INFO_COUNT;
}

int WriteData(const float *values, int len)
{
    dataLen = values == NULL || len < 0 ? 0 : len;
    data = realloc(data, (size_t)dataLen * sizeof(float) + 1);
    memcpy(data, values, (size_t)dataLen * sizeof(float));
    return dataLen;
}

int ReadFloatData(float *values, int len)
{
    int n = len < dataLen ? len : dataLen;
    if (values == NULL || n <= 0)
    {
        return 0;
    }
    memcpy(values, data, (size_t)n * sizeof(float));
    return n;
}
