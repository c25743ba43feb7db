/* Stands in for the native JasperLib.dll: OpenJPEG's opj_compress and opj_decompress do the work. */
#include <stdio.h>
#include <stdlib.h>

/* Runs "tool -i in.IN -o out.OUT" on data in a new temporary folder and hands back out.OUT. */
static int convert(const char *tool, const char *in, const char *out, const void *data, int len,
                   void **result, int *resultlen)
{
    char dir[] = "/tmp/jasperXXXXXX", cmd[256];
    FILE *f;
    int failed;
    if (!mkdtemp(dir))
        return 1;
    snprintf(cmd, sizeof cmd, "cd %s && cat >in.%s && %s -i in.%s -o out.%s >/dev/null 2>&1",
             dir, in, tool, in, out);
    f = popen(cmd, "w");
    fwrite(data, 1, len, f);
    failed = pclose(f) != 0;
    if (!failed)
    {
        snprintf(cmd, sizeof cmd, "%s/out.%s", dir, out);
        f = fopen(cmd, "rb");
        fseek(f, 0, SEEK_END);
        *resultlen = ftell(f);
        rewind(f);
        *result = malloc(*resultlen);
        fread(*result, 1, *resultlen, f);
        fclose(f);
    }
    snprintf(cmd, sizeof cmd, "rm -rf %s", dir);
    system(cmd);
    return failed;
}

int JasperBitmaptoJ2K(const void *bmp, int bmplen, void **j2k, int *j2klen, int maxj2klen)
{
    char tool[64];
    snprintf(tool, sizeof tool, "opj_compress -r %g", bmplen > maxj2klen ? (double)bmplen / maxj2klen : 1.0);
    if (convert(tool, "bmp", "j2k", bmp, bmplen, j2k, j2klen))
        return 1;
    if (*j2klen <= maxj2klen)
        return 0;
    free(*j2k);
    return 2;
}

int JasperJ2KtoBitmap(const void *j2k, int j2klen, void **bmp, int *bmplen)
{
    return convert("opj_decompress", "j2k", "bmp", j2k, j2klen, bmp, bmplen);
}

void JasperFree(void *handle)
{
    free(handle);
}
