/* Stand-in for the Scanlab RTC5 card library RTC5DLLx64.dll (built as libRTC5DLLx64.dll.so).
 * Exports only the 27 functions Scanner calls through RTC5Wrap, plus standin_set_error for tests.
 * It keeps the list buffers, the error word, the laser signal and the execution of a list: execute_list
 * walks the loaded list once, applies its settings (speeds, delays) and gives each jump/mark vector its end
 * time from the distance, the speed (bits per ms) and the delay (10 us units); get_status reports busy
 * until the last vector's end, get_value(0) reports the laser signal (on by laser_signal_on, or while a
 * mark vector runs). stop_execution ends the list and switches the laser signal off. */
#define _GNU_SOURCE
#include <math.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <time.h>

#define LIST_SIZE 65536
#define ERROR_REJECTED (1u << 6)   /* list command rejected: list full */

enum { JUMP, MARK, JUMP_SPEED, MARK_SPEED, SCANNER_DELAYS, OTHER };

typedef struct
{
    int type;
    int x, y;
    double value;
    uint32_t jump_delay, mark_delay;
    double end;   /* ms, set when the list is executed */
} Command;

static Command lists[2][LIST_SIZE];
static int counts[2];
static int loading = -1;                 /* list being loaded (0/1), -1 none */
static int running = -1;                 /* list executed last */
static double run_end;
static double jump_speed = 1000.0, mark_speed = 1000.0;   /* bits per ms */
static uint32_t jump_delay, mark_delay;                   /* 10 us */
static int head_x, head_y;
static int laser_signal;
static uint32_t error_word;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static double now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec * 1000.0 + ts.tv_nsec / 1e6;
}

static void add(Command c)
{
    pthread_mutex_lock(&lock);
    if (loading >= 0 && counts[loading] < LIST_SIZE) lists[loading][counts[loading]++] = c;
    else if (loading >= 0) error_word |= ERROR_REJECTED;
    pthread_mutex_unlock(&lock);
}

/* index of the command running at time t in the executed list; the list length when it is done */
static int current(double t)
{
    int i = 0;
    if (running < 0) return 0;
    while (i < counts[running] && lists[running][i].end <= t) i++;
    return i;
}

uint32_t init_rtc5_dll(void) { return 0; }
uint32_t get_error(void) { return error_word; }
void reset_error(uint32_t code) { error_word &= ~code; }
void standin_set_error(uint32_t code) { error_word |= code; }

uint32_t load_program_file(const char *path) { (void)path; return 0; }

/* no name: the 1:1 table; a named file that cannot be opened: 3 (file open error) */
uint32_t load_correction_file(const char *name, uint32_t no, uint32_t dim)
{
    (void)no; (void)dim;
    if (!name || !*name) return 0;
    FILE *f = fopen(name, "rb");
    if (!f) return 3;
    fclose(f);
    return 0;
}

void home_position(int32_t x, int32_t y) { (void)x; (void)y; }
void set_laser_control(uint32_t ctrl) { (void)ctrl; }

void set_start_list(uint32_t list)
{
    pthread_mutex_lock(&lock);
    loading = (list == 1 || list == 2) ? (int)list - 1 : -1;
    if (loading >= 0) counts[loading] = 0;
    pthread_mutex_unlock(&lock);
}

void set_end_of_list(void)
{
    pthread_mutex_lock(&lock);
    loading = -1;
    pthread_mutex_unlock(&lock);
}

void execute_list(uint32_t list)
{
    if (list != 1 && list != 2) return;
    pthread_mutex_lock(&lock);
    double t = now_ms();
    running = (int)list - 1;
    for (int i = 0; i < counts[running]; i++)
    {
        Command *c = &lists[running][i];
        if (c->type == JUMP || c->type == MARK)
        {
            double speed = c->type == JUMP ? jump_speed : mark_speed;
            double distance = hypot((double)c->x - head_x, (double)c->y - head_y);
            t += (speed > 0 ? distance / speed : 0) + (c->type == JUMP ? jump_delay : mark_delay) / 100.0;
            head_x = c->x;
            head_y = c->y;
        }
        else if (c->type == JUMP_SPEED) jump_speed = c->value;
        else if (c->type == MARK_SPEED) mark_speed = c->value;
        else if (c->type == SCANNER_DELAYS) { jump_delay = c->jump_delay; mark_delay = c->mark_delay; }
        c->end = t;
    }
    run_end = t;
    pthread_mutex_unlock(&lock);
}

void stop_execution(void)
{
    pthread_mutex_lock(&lock);
    double t = now_ms();
    if (running >= 0)
        for (int i = 0; i < counts[running]; i++)
            if (lists[running][i].end > t) lists[running][i].end = t;
    run_end = t;
    laser_signal = 0;
    pthread_mutex_unlock(&lock);
}

void get_status(uint32_t *status, uint32_t *pos)
{
    pthread_mutex_lock(&lock);
    double t = now_ms();
    *status = t < run_end ? 1u : 0u;
    *pos = (uint32_t)current(t);
    pthread_mutex_unlock(&lock);
}

int32_t get_value(uint32_t signal)
{
    pthread_mutex_lock(&lock);
    double t = now_ms();
    int i = current(t);
    int marking = running >= 0 && t < run_end && i < counts[running] && lists[running][i].type == MARK;
    int32_t value = signal == 0 ? (laser_signal || marking) : 0;
    pthread_mutex_unlock(&lock);
    return value;
}

void laser_signal_on(void) { laser_signal = 1; }
void laser_signal_off(void) { laser_signal = 0; }

void get_encoder(int32_t *encoder0, int32_t *encoder1)
{
    *encoder0 = 0;   /* no stage encoder is wired to the stand-in */
    *encoder1 = 0;
}

void jump_abs(int32_t x, int32_t y) { add((Command){ .type = JUMP, .x = x, .y = y }); }
void mark_abs(int32_t x, int32_t y) { add((Command){ .type = MARK, .x = x, .y = y }); }
void fly_return(int32_t x, int32_t y) { add((Command){ .type = JUMP, .x = x, .y = y }); }
void set_jump_speed(double speed) { add((Command){ .type = JUMP_SPEED, .value = speed }); }
void set_mark_speed(double speed) { add((Command){ .type = MARK_SPEED, .value = speed }); }

void set_scanner_delays(uint32_t jump, uint32_t mark, uint32_t polygon)
{
    (void)polygon;
    add((Command){ .type = SCANNER_DELAYS, .jump_delay = jump, .mark_delay = mark });
}

void set_laser_timing(uint32_t half_period, uint32_t pulse1, uint32_t pulse2, uint32_t time_base)
{
    (void)half_period; (void)pulse1; (void)pulse2; (void)time_base;
    add((Command){ .type = OTHER });
}

void set_laser_delays(int32_t on_delay, uint32_t off_delay) { (void)on_delay; (void)off_delay; add((Command){ .type = OTHER }); }
void set_fly_x(double scale) { (void)scale; add((Command){ .type = OTHER }); }
void set_fly_y(double scale) { (void)scale; add((Command){ .type = OTHER }); }
void set_rot_center(int32_t x, int32_t y) { (void)x; (void)y; add((Command){ .type = OTHER }); }
