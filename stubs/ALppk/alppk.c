/*
 * Stand-in for the maker's native GNSS engine, which is not in the repo: libALgnsdec_cbb.dll
 * (decodeGns, getObsNavFilePath) and libALppkprocess_cbb.dll (GetProcedure, SPPSmooth,
 * RelPOSProcess), as PPKSolver's QUADATIALib declares them. It solves nothing. The files the
 * program reads are already RINEX, so decoding hands a file on as it is (navigation file: the
 * observation file's name ending in 'n'). A baseline "solution" repeats the rover's header position
 * (RINEX "APPROX POSITION XYZ") at every epoch from startep to endep, at the rover's interval, as a
 * single-point solution (Q 5), in the result format PPKHelper reads.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>

int decodeGns(const char *gnsptr, const char *exebyte, const char *rectype, const char *anttype, double *baseCoorXYZ)
{
    return 1;
}

void getObsNavFilePath(const char *gnsptr, char *obyte, char *nbyte, char *gbyte, double ver)
{
    size_t n = strlen(gnsptr);
    strcpy(obyte, gnsptr);
    strcpy(nbyte, gnsptr);
    if (n > 0 && (nbyte[n - 1] == 'o' || nbyte[n - 1] == 'O'))
        nbyte[n - 1] = nbyte[n - 1] == 'o' ? 'n' : 'N';
    strcpy(gbyte, nbyte);
}

double GetProcedure(void)
{
    return 1.0;
}

/* Header position and interval of a RINEX observation file; 0 when the file can't be read. */
static int ReadHeader(const char *path, double *xyz, double *interval)
{
    char line[256];
    FILE *f = fopen(path, "r");
    if (!f)
        return 0;
    xyz[0] = xyz[1] = xyz[2] = 0;
    *interval = 1;
    while (fgets(line, sizeof line, f) && !strstr(line, "END OF HEADER"))
    {
        if (strstr(line, "APPROX POSITION XYZ"))
            sscanf(line, "%lf %lf %lf", &xyz[0], &xyz[1], &xyz[2]);
        else if (strstr(line, "INTERVAL"))
            sscanf(line, "%lf", interval);
    }
    fclose(f);
    return 1;
}

int SPPSmooth(const char *baseoptr, const char *basenptr, int num, double *pos)
{
    double interval;
    return ReadHeader(baseoptr, pos, &interval);
}

/* Days from 1970-01-01 to the civil date. */
static long Days(long y, long m, long d)
{
    y -= m <= 2;
    long era = (y >= 0 ? y : y - 399) / 400, yoe = y - era * 400;
    long doy = (153 * (m + (m > 2 ? -3 : 9)) + 2) / 5 + d - 1;
    return era * 146097 + yoe * 365 + yoe / 4 - yoe / 100 + doy - 719468;
}

static double Seconds(const double *ep)
{
    return Days((long)ep[0], (long)ep[1], (long)ep[2]) * 86400.0 + ep[3] * 3600 + ep[4] * 60 + ep[5];
}

int RelPOSProcess(const char *baseoptr, const char *basenptr, const char *roveoptr, const char *rovenptr,
    const char *outptr, double *basepos, double elethres, double snrthres, int ppksys, int ppktype,
    double *startep, double *endep)
{
    double xyz[3], interval, a = 6378137.0, f = 1 / 298.257223563, e2 = f * (2 - f);
    if (!ReadHeader(roveoptr, xyz, &interval) || interval <= 0)
        return 0;
    double p = sqrt(xyz[0] * xyz[0] + xyz[1] * xyz[1]), lon = atan2(xyz[1], xyz[0]), lat = atan2(xyz[2], p * (1 - e2)), n = a;
    for (int i = 0; i < 10; i++)
    {
        n = a / sqrt(1 - e2 * sin(lat) * sin(lat));
        lat = atan2(xyz[2] + n * e2 * sin(lat), p);
    }
    double h = p * cos(lat) + xyz[2] * sin(lat) - a * sqrt(1 - e2 * sin(lat) * sin(lat));
    FILE *out = fopen(outptr, "w");
    if (!out)
        return 0;
    fprintf(out, "%% stand-in engine: rover header position at every epoch, no baseline solution\n");
    double t0 = Seconds(startep), t1 = Seconds(endep);
    for (double t = t0; t <= t1 || t == t0; t += interval)
    {
        long day = (long)floor(t / 86400), z = day + 719468, era = (z >= 0 ? z : z - 146096) / 146097;
        long doe = z - era * 146097, yoe = (doe - doe / 1460 + doe / 36524 - doe / 146096) / 365;
        long doy = doe - (365 * yoe + yoe / 4 - yoe / 100), mp = (5 * doy + 2) / 153;
        long d = doy - (153 * mp + 2) / 5 + 1, m = mp < 10 ? mp + 3 : mp - 9, y = yoe + era * 400 + (m <= 2);
        double s = t - day * 86400.0;
        fprintf(out, "%04ld/%02ld/%02ld %02d:%02d:%06.3f %14.9f %14.9f %10.4f 5\n", y, m, d,
            (int)(s / 3600), (int)(fmod(s, 3600) / 60), fmod(s, 60), lat * 180 / M_PI, lon * 180 / M_PI, h);
    }
    fclose(out);
    return 1;
}
