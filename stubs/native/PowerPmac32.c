/* Stand-in for the Power PMAC DTK library PowerPmac32.dll (built as libPowerPmac32.dll.so).
 * Exports only the five functions PowerPmacCtrl calls. It never opens a socket and ignores the IP: it keeps
 * one simulated controller in memory, with per motor the raw position, home position, jog speed and
 * acceleration time, servo and home state. It reads the GPASCII text commands PowerPmacCtrl sends
 * (#nJ=, #nJ+, #nJ-, Motor[n].JogSpeed=, Motor[n].JogTa=, Mtr_Cmd(n)=Mtr_0x0_Exe...) and answers the status
 * query (Motor[n].ActPos Motor[n].HomePos Motor[n].ActVel Motor[n].Status[0] Mtr_StCompHome(n) Mtr_StIngHome(n))
 * with one name=value line each. A move runs at the jog speed plus the acceleration time and is computed
 * from the clock when queried; the encoder reads whole counts (ActPos, and HomePos taken from it), so a target
 * between two counts is read as the nearer one. Hardware limit switches sit at +-LIMIT counts; a move stops there.
 * Status[0] bits are those PowerPmacCtrl.ParsingAxisData decodes (AxisStatus j <-> bit 31-j). */
#define _GNU_SOURCE
#include <locale.h>
#include <math.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

/* DTK_ERROR_TYPE (src/VALRAFEN/Module/DTK_ERROR_TYPE.cs) */
#define DE_NO_ERROR 0
#define DE_NOT_CONNECTED 4
#define DE_INVALID_DEVICE 11
#define DE_INVALID_COMMAND 12
#define DE_INVALID_RES_LENGTH 24

#define MOTORS 9          /* Motor[1..8]; Motor[0] is not a real motor */
#define DEVICES 64
#define LIMIT 400000.0    /* hardware limit switches, counts */

/* Status[0] bits (AxisStatus j <-> bit 31-j) */
#define ST_HOME_IN_PROGRESS (1u << 30)
#define ST_NLIMIT_HW (1u << 29)
#define ST_PLIMIT_HW (1u << 28)
#define ST_LIMIT_STOP (1u << 25)
#define ST_HOME_COMPLETE (1u << 15)
#define ST_DES_VEL_ZERO (1u << 14)
#define ST_CLOSED_LOOP (1u << 13)
#define ST_IN_POS (1u << 12)
#define ST_SERVO_ON (1u << 11)

typedef struct
{
    double pos, start, target;   /* raw counts: at rest / at move start / move end */
    double t0, t1;                /* move start and end, ms */
    double home_pos;
    double jog_speed, jog_ta;     /* counts per ms, ms */
    int moving, homing, stops_at_limit;
    int servo, homed, limit_stop;
} Motor;

static Motor motors[MOTORS];
static int opened[DEVICES], connected[DEVICES];
static int initialized;

static double now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec * 1000.0 + ts.tv_nsec / 1e6;
}

static void init_controller(void)
{
    if (initialized) return;
    initialized = 1;
    for (int n = 0; n < MOTORS; n++)
    {
        motors[n].jog_speed = 100.0;
        motors[n].jog_ta = 10.0;
        motors[n].servo = 1;      /* nothing in the program enables or homes an axis */
        motors[n].homed = 1;
    }
}

/* Brings a motor up to the time t: a finished move ends at its target. */
static void update(Motor *m, double t)
{
    if (!m->moving) return;
    if (t < m->t1)
    {
        m->pos = m->start + (m->target - m->start) * (t - m->t0) / (m->t1 - m->t0);
        return;
    }
    m->pos = m->target;
    m->moving = 0;
    if (m->stops_at_limit) m->limit_stop = 1;
    if (m->homing)
    {
        m->homing = 0;
        m->home_pos = round(m->pos);
        m->homed = 1;
    }
}

static void start_move(Motor *m, double target, double t)
{
    m->stops_at_limit = fabs(target) >= LIMIT;
    if (m->stops_at_limit) target = target > 0 ? LIMIT : -LIMIT;
    m->start = m->pos;
    m->target = target;
    m->t0 = t;
    m->t1 = t + m->jog_ta + (m->jog_speed > 0 ? fabs(target - m->pos) / m->jog_speed : 0);
    m->moving = 1;
}

static void stop(Motor *m)
{
    m->moving = 0;
    m->homing = 0;
}

static uint32_t status_word(const Motor *m)
{
    uint32_t s = 0;
    if (m->homing) s |= ST_HOME_IN_PROGRESS;
    if (m->pos <= -LIMIT) s |= ST_NLIMIT_HW;
    if (m->pos >= LIMIT) s |= ST_PLIMIT_HW;
    if (m->limit_stop) s |= ST_LIMIT_STOP;
    if (m->homed) s |= ST_HOME_COMPLETE;
    if (!m->moving) s |= ST_DES_VEL_ZERO;
    if (m->servo) s |= ST_CLOSED_LOOP | ST_SERVO_ON;
    if (m->servo && !m->moving) s |= ST_IN_POS;
    return s;
}

/* Mtr_Cmd(n)=Mtr_0x0_Exe... : the PMAC project's motor command symbols */
static int motor_command(Motor *m, const char *name, double t)
{
    if (strcmp(name, "Mtr_010_ExeServoOn") == 0) m->servo = 1;
    else if (strcmp(name, "Mtr_020_ExeServoOff") == 0) { stop(m); m->servo = 0; }
    else if (strcmp(name, "Mtr_080_ExeStop") == 0) stop(m);
    else if (strcmp(name, "Mtr_090_ExeErrClear") == 0) m->limit_stop = 0;
    else if (strcmp(name, "Mtr_030_ExeHome") == 0 && m->servo)
    {
        start_move(m, 0.0, t);    /* the home switch is at raw position 0 */
        m->homing = 1;
        m->homed = 0;
    }
    else return 0;
    return 1;
}

/* One word of a command line. Queries append "word=value\n" to out. Returns 0 when the word is not understood. */
static int execute(const char *word, double t, char *out, size_t size, size_t *used)
{
    int n, len = 0;
    char name[64], arg[64];
    double value = 0;
    Motor *m;

    if (sscanf(word, "#%d%63s", &n, arg) == 2 || sscanf(word, "Motor[%d].%63[^=]%n", &n, name, &len) == 2 ||
        sscanf(word, "Mtr_Cmd(%d)=%63s", &n, name) == 2 || sscanf(word, "Mtr_St%63[^(](%d)", name, &n) == 2)
    {
        if (n < 1 || n >= MOTORS) return 0;
    }
    else return 0;
    m = &motors[n];
    update(m, t);

    if (word[0] == '#')
    {
        if (!m->servo) return 0;
        if (strcmp(arg, "J+") == 0) start_move(m, LIMIT, t);
        else if (strcmp(arg, "J-") == 0) start_move(m, -LIMIT, t);
        else if (sscanf(arg, "J=%lf", &value) == 1) start_move(m, value + m->home_pos, t);
        else return 0;
        return 1;
    }
    if (strncmp(word, "Mtr_Cmd(", 8) == 0) return motor_command(m, name, t);
    if (len > 0 && word[len] == '=')
    {
        if (sscanf(word + len + 1, "%lf", &value) != 1) return 0;
        if (strcmp(name, "JogSpeed") == 0) m->jog_speed = value;
        else if (strcmp(name, "JogTa") == 0) m->jog_ta = value;
        else return 0;
        return 1;
    }

    char reply[128];
    if (strncmp(word, "Mtr_St", 6) == 0)
    {
        if (strcmp(name, "CompHome") == 0) snprintf(reply, sizeof reply, "%s=%d\n", word, m->homed);
        else if (strcmp(name, "IngHome") == 0) snprintf(reply, sizeof reply, "%s=%d\n", word, m->homing);
        else return 0;
    }
    else if (strcmp(name, "ActPos") == 0) snprintf(reply, sizeof reply, "%s=%.17g\n", word, round(m->pos));
    else if (strcmp(name, "HomePos") == 0) snprintf(reply, sizeof reply, "%s=%.17g\n", word, m->home_pos);
    else if (strcmp(name, "ActVel") == 0)   /* counts per servo cycle (0.2 ms) */
        snprintf(reply, sizeof reply, "%s=%.17g\n", word, m->moving ? (m->target - m->start) / (m->t1 - m->t0) * 0.2 : 0.0);
    else if (strcmp(name, "Status[0]") == 0) snprintf(reply, sizeof reply, "%s=$%X\n", word, status_word(m));
    else return 0;

    size_t add = strlen(reply);
    if (*used + add >= size) return 0;
    memcpy(out + *used, reply, add + 1);
    *used += add;
    return 1;
}

uint32_t DTKPowerPmacOpen(uint32_t ipAddress, uint32_t mode)
{
    init_controller();
    for (uint32_t id = 0; id < DEVICES; id++)
    {
        if (!opened[id])
        {
            opened[id] = 1;
            return id;
        }
    }
    return 0xFFFFFFFFu;
}

uint32_t DTKPowerPmacClose(uint32_t id)
{
    if (id >= DEVICES || !opened[id]) return DE_INVALID_DEVICE;
    opened[id] = connected[id] = 0;
    return DE_NO_ERROR;
}

uint32_t DTKConnect(uint32_t id)
{
    if (id >= DEVICES || !opened[id]) return DE_INVALID_DEVICE;
    connected[id] = 1;
    return DE_NO_ERROR;
}

uint32_t DTKDisconnect(uint32_t id)
{
    if (id >= DEVICES || !opened[id]) return DE_INVALID_DEVICE;
    if (!connected[id]) return DE_NOT_CONNECTED;
    connected[id] = 0;
    return DE_NO_ERROR;
}

uint32_t DTKGetResponseA(uint32_t id, const char *command, char *response, int32_t length)
{
    if (id >= DEVICES || !opened[id]) return DE_INVALID_DEVICE;
    if (!connected[id]) return DE_NOT_CONNECTED;
    if (length <= 0) return DE_INVALID_RES_LENGTH;

    /* numbers as the driver writes them, whatever locale the process runs in */
    static locale_t c_locale;
    if (!c_locale) c_locale = newlocale(LC_NUMERIC_MASK, "C", (locale_t)0);
    locale_t previous = uselocale(c_locale);

    char *copy = strdup(command), *save = NULL;
    size_t used = 0;
    uint32_t result = DE_NO_ERROR;
    double t = now_ms();
    response[0] = '\0';
    for (char *word = strtok_r(copy, " \r\n", &save); word; word = strtok_r(NULL, " \r\n", &save))
    {
        if (!execute(word, t, response, (size_t)length, &used))
        {
            result = DE_INVALID_COMMAND;
            break;
        }
    }
    free(copy);
    uselocale(previous);
    return result;
}
