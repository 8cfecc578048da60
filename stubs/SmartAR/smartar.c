/* Stand-in for the smartar AR SDK's native library (libsmartar.so) and the native half of
 * SmartARController. Its camera sees what the host shows it (smartar_stub_showTarget/hideTarget: file
 * names in view, with a pose). Each camera frame (doDraw while enabled with a started camera) is
 * recognised by a worker thread (or in doDraw): the recognizer's targets in view, at most
 * maxTargetsPerFrame, are what getResult reports. Handles are tagged mallocs; a NULL or wrong one
 * gives ERR_PTR. One mutex guards all state.
 * Build: gcc -shared -fPIC -O2 -o libsmartar.so smartar.c -lpthread -lm */
#include <errno.h>
#include <math.h>
#include <pthread.h>
#include <stddef.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define API __attribute__((visibility("default")))
#define ERR_PTR ((int)0x808C0001)   /* NULL or invalid handle/pointer */
#define ERR_STATE ((int)0x808C0002) /* not allowed now */
#define ERR_VALUE ((int)0x808C0005) /* bad argument, unknown target */
#define MAXW 8                      /* workers counted */
#define PI ((float)M_PI)

typedef struct { float x, y, z; } V3;
typedef struct { float x, y, z, w; } Q4;
typedef struct { float m[16]; } M44; /* column-major: m[c*4+r] */
typedef struct { float x0, y0, x1, y1, x2, y2; } Tri;
typedef struct { int id; V3 p; int state; } Landmark; /* state 0: tracked */
typedef struct { int id; V3 p; } NodePoint;
typedef struct { int id; float x, y; } InitPoint;
typedef struct {
    int isRecognized; V3 position; Q4 rotation;
    int maxLandmarks; Landmark *landmarks; int numLandmarks;
    int maxNodePoints; NodePoint *nodePoints; int numNodePoints;
    int maxInitPoints; InitPoint *initPoints; int numInitPoints;
} Result;

enum { T_SMART = 0x5a5a0001, T_CAMINFO, T_CAM, T_SENSOR, T_SENSORINFO, T_SCREEN, T_DRAWER, T_LMDRAWER,
       T_REC, T_TARGET, T_STREAM, T_CTL };
typedef struct { int tag; } H; /* Smart, SensorDeviceInfo */
typedef struct { int tag, w, h; float fovy; } CamInfo;
/* CameraDevice (id 0 faces back, 1 front), SensorDevice, ScreenDevice, CameraImageDrawer */
typedef struct { int tag, started, rotation, id, w, h, focus, flipX, flipY; } Dev;
typedef struct { int tag, started; long long n[6]; } LmDrawer; /* last, total */
typedef struct { int tag, kind; char *name; } Named;            /* stream or target */
typedef struct { void *t; char *name; int hit; V3 p; Q4 r; } Slot;
typedef struct { int tag, mode, init, maxPerFrame, policy, maxMasks, dense, sensor, w, h; float fovy; Slot *s; int n; } Rec;
typedef struct { H *smart; Dev *sensor, *screen; Rec *rec; Dev *drawer; } CreateParam;
typedef struct {
    int tag, workers, enabled, finishing, running, arrived, sw, sh, w, h, nmasks; float fovy;
    Dev *screen, *drawer, *cam; Rec *rec; Tri *masks;
    uint64_t seq, ts, done, cnt[MAXW], us[MAXW];
} Ctl;
typedef struct { char *name; V3 p; Q4 r; } View;

static pthread_mutex_t mu = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t cv = PTHREAD_COND_INITIALIZER;
static View *views;
static int nviews;

#define LOCK pthread_mutex_lock(&mu)
#define UNLOCK pthread_mutex_unlock(&mu)
#define CHECK(T, p, tag) T *p = as(p_, tag); if (!p) return ERR_PTR

static void *mk(int tag, size_t size) { H *h = calloc(1, size); if (h) h->tag = tag; return h; }
static void *as(void *p, int tag) { return p && ((H *)p)->tag == tag ? p : NULL; }
static void *mk_in(void *smart, int tag, size_t size) { return as(smart, T_SMART) ? mk(tag, size) : NULL; }
static void del(void *p, int tag) { LOCK; if (as(p, tag)) { ((H *)p)->tag = 0; free(p); } UNLOCK; }
static uint64_t now_ns(void) {
    struct timespec t; clock_gettime(CLOCK_MONOTONIC, &t);
    return (uint64_t)t.tv_sec * 1000000000u + t.tv_nsec;
}
/* vertical fov (degrees) of a camera with a 60 degree horizontal fov */
static float cam_fovy(int w, int h) { return 2 * atanf(tanf(PI / 6) * h / w) * 180 / PI; }
static Q4 qmul(Q4 a, Q4 b) {
    Q4 q = { a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
             a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z };
    return q;
}
static V3 qrot(Q4 q, V3 v) { /* q v q^-1 */
    float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
    if (n <= 0) return v;
    Q4 p = { v.x, v.y, v.z, 0 }, c = { -q.x / n, -q.y / n, -q.z / n, q.w / n }, r = qmul(qmul(q, p), c);
    V3 o = { r.x, r.y, r.z };
    return o;
}
/* a target read from "x.v9.dic" is also seen when "x.v9" is shown */
static int matches(const char *target, const char *shown) {
    size_t a = strlen(target), b = strlen(shown);
    return !strcmp(target, shown) || (a == b + 4 && !strncmp(target, shown, b) && !strcmp(target + b, ".dic"));
}

/* ---- the host's side of the camera: pose of the target in camera coordinates (camera looks
 * along -z); without one, 0.3 in front facing the camera. NULL hides all. ---- */
API void smartar_stub_showTarget(const char *name, const float *pos, const float *rot) {
    if (!name) return;
    LOCK;
    int i = 0;
    while (i < nviews && strcmp(views[i].name, name)) i++;
    View *v = i < nviews ? views : realloc(views, (i + 1) * sizeof(View));
    if (v) {
        if (i == nviews) v[nviews++].name = strdup(name);
        views = v; v += i;
        V3 p = { 0, 0, -0.3f }; Q4 r = { 0, 0, 0, 1 };
        if (pos) p.x = pos[0], p.y = pos[1], p.z = pos[2];
        if (rot) r.x = rot[0], r.y = rot[1], r.z = rot[2], r.w = rot[3];
        v->p = p; v->r = r;
    }
    UNLOCK;
}
API void smartar_stub_hideTarget(const char *name) {
    LOCK;
    for (int i = nviews - 1; i >= 0; i--)
        if (!name || !strcmp(views[i].name, name)) free(views[i].name), views[i] = views[--nviews];
    UNLOCK;
}

/* ---- Smart, device infos, devices ---- */
API H *smartar_Smart_Smart(void) { return mk(T_SMART, sizeof(H)); }
API void smartar_Smart_delete(void *p) { del(p, T_SMART); }
API CamInfo *smartar_CameraDeviceInfo_CameraDeviceInfo(void) { return mk(T_CAMINFO, sizeof(CamInfo)); }
API void smartar_CameraDeviceInfo_delete(void *p) { del(p, T_CAMINFO); }
API H *smartar_SensorDeviceInfo_SensorDeviceInfo(void) { return mk(T_SENSORINFO, sizeof(H)); }
API void smartar_SensorDeviceInfo_delete(void *p) { del(p, T_SENSORINFO); }
static int set_started(void *p, int tag, int on) {
    LOCK;
    Dev *d = as(p, tag);
    if (d) d->started = on;
    UNLOCK;
    return d ? 0 : ERR_PTR;
}
static int get_rotation(void *p, int tag, int *rot) {
    Dev *d = as(p, tag);
    if (!d || !rot) return ERR_PTR;
    *rot = d->rotation; /* the stand-in camera and screen both stay at 0 */
    return 0;
}

API int smartar_CameraDevice_getDefaultCameraId(void *smart, int facing, int *id) {
    if (!as(smart, T_SMART) || !id) return ERR_PTR;
    *id = facing == 0 || facing == 1 ? facing : -1;
    return *id < 0 ? ERR_VALUE : 0;
}
API Dev *smartar_CameraDevice_CameraDevice(void *smart, int id) {
    Dev *c = id == 0 || id == 1 ? mk_in(smart, T_CAM, sizeof(Dev)) : NULL;
    if (c) c->id = id, c->w = 640, c->h = 480, c->focus = id ? 4 : 2;
    return c;
}
API void smartar_CameraDevice_delete(void *p) { del(p, T_CAM); }
API int smartar_CameraDevice_getRotation(void *p, int *rot) { return get_rotation(p, T_CAM, rot); }
API int smartar_CameraDevice_setVideoImageSize(void *p_, int w, int h) {
    CHECK(Dev, c, T_CAM);
    if (w <= 0 || h <= 0 || w > 4096 || h > 4096 || (w | h) & 1) return ERR_VALUE;
    if (c->started) return ERR_STATE;
    c->w = w; c->h = h;
    return 0;
}
/* back camera: continuous picture/video, fixed, infinity, macro; front camera: fixed only */
API int smartar_CameraDevice_getSupportedFocusMode(void *p_, int *modes, int max) {
    static const int back[] = { 1, 2, 4, 5, 6 }, front[] = { 4 };
    CHECK(Dev, c, T_CAM);
    int n = c->id ? 1 : 5, i;
    for (i = 0; i < n && i < max && modes; i++) modes[i] = (c->id ? front : back)[i];
    return i;
}
API int smartar_CameraDevice_setFocusMode(void *p_, int mode) {
    CHECK(Dev, c, T_CAM);
    int modes[8], n = smartar_CameraDevice_getSupportedFocusMode(c, modes, 8);
    for (int i = 0; i < n; i++) if (modes[i] == mode) return c->focus = mode, 0;
    return ERR_VALUE;
}
API int smartar_CameraDevice_getDeviceInfo(void *p_, void *info) {
    CHECK(Dev, c, T_CAM);
    CamInfo *i = as(info, T_CAMINFO);
    if (!i) return ERR_PTR;
    i->w = c->w; i->h = c->h; i->fovy = cam_fovy(c->w, c->h);
    return 0;
}
API int smartar_CameraDevice_start(void *p) { return set_started(p, T_CAM, 1); }
API int smartar_CameraDevice_stop(void *p) { return set_started(p, T_CAM, 0); }

/* constructor, delete, start, stop of a device or drawer */
#define DEV(C, T, S) API void *smartar_##C##_##C(void *smart) { return mk_in(smart, T, sizeof(S)); } \
    API void smartar_##C##_delete(void *p) { del(p, T); } \
    API int smartar_##C##_start(void *p) { return set_started(p, T, 1); } \
    API int smartar_##C##_stop(void *p) { return set_started(p, T, 0); }
DEV(SensorDevice, T_SENSOR, Dev)
API int smartar_SensorDevice_getDeviceInfo(void *p, void *info) { return as(p, T_SENSOR) && as(info, T_SENSORINFO) ? 0 : ERR_PTR; }
API Dev *smartar_ScreenDevice_ScreenDevice(void *smart) { return mk_in(smart, T_SCREEN, sizeof(Dev)); }
API void smartar_ScreenDevice_delete(void *p) { del(p, T_SCREEN); }
API int smartar_ScreenDevice_getRotation(void *p, int *rot) { return get_rotation(p, T_SCREEN, rot); }

/* ---- drawers ---- */
DEV(CameraImageDrawer, T_DRAWER, Dev)
API int smartar_CameraImageDrawer_setFlipX(void *p_, int f) { CHECK(Dev, d, T_DRAWER); d->flipX = !!f; return 0; }
API int smartar_CameraImageDrawer_setFlipY(void *p_, int f) { CHECK(Dev, d, T_DRAWER); d->flipY = !!f; return 0; }
DEV(LandmarkDrawer, T_LMDRAWER, LmDrawer)
static int draw(void *p_, const void *m, const void *pts, int n, int k) { /* counts the points */
    CHECK(LmDrawer, d, T_LMDRAWER);
    if (!m || n < 0 || (n && !pts)) return ERR_PTR;
    if (!d->started) return ERR_STATE;
    d->n[k] = n; d->n[3 + k] += n;
    return 0;
}
#define DRAW(fn, k) API int smartar_LandmarkDrawer_##fn(void *d, const M44 *m, const void *p, int n) { return draw(d, m, p, n, k); }
DRAW(drawLandmarks, 0)
DRAW(drawNodePoints, 1)
DRAW(drawInitPoints, 2)
API int smartar_stub_LandmarkDrawer_getCounts(void *p_, long long *out) {
    CHECK(LmDrawer, d, T_LMDRAWER);
    if (out) memcpy(out, d->n, sizeof d->n);
    return 0;
}

/* ---- streams and targets remember the name they were opened with ---- */
static Named *named(void *smart, int tag, int kind, const char *name) {
    Named *n = name ? mk_in(smart, tag, sizeof(Named)) : NULL;
    if (n) n->kind = kind, n->name = strdup(name);
    return n;
}
static void named_delete(void *p, int tag) {
    Named *n = as(p, tag);
    if (n) free(n->name), del(n, tag);
}
static Named *target(void *smart, void *stream, int kind) {
    Named *s = as(stream, T_STREAM);
    return s ? named(smart, T_TARGET, kind, s->name) : NULL;
}
API Named *smartar_AssetStreamIn_AssetStreamIn(void *smart, const char *name) { return named(smart, T_STREAM, 1, name); }
API Named *smartar_FileStreamIn_FileStreamIn(void *smart, const char *path) { return named(smart, T_STREAM, 2, path); }
API void smartar_StreamIn_delete(void *p) { named_delete(p, T_STREAM); }
API Named *smartar_LearnedImageTarget_LearnedImageTarget(void *smart, void *stream) { return target(smart, stream, 1); }
API Named *smartar_SceneMapTarget_SceneMapTarget(void *smart, void *stream) { return target(smart, stream, 2); }
API void smartar_Target_delete(void *p) { named_delete(p, T_TARGET); }

/* ---- recognizer: copies each target's name, so a target may be deleted while set ---- */
API Rec *smartar_Recognizer_Recognizer(void *smart, int mode, int init) {
    Rec *r = mode >= 0 && mode <= 1 && init >= 0 && init <= 3 ? mk_in(smart, T_REC, sizeof(Rec)) : NULL;
    if (r) r->mode = mode, r->init = init, r->maxPerFrame = 1, r->policy = 1, r->w = 640, r->h = 480, r->fovy = cam_fovy(640, 480);
    return r;
}
static void clear_targets(Rec *r) {
    for (int i = 0; i < r->n; i++) free(r->s[i].name);
    free(r->s); r->s = NULL; r->n = 0;
}
API void smartar_Recognizer_delete(void *p) {
    LOCK;
    Rec *r = as(p, T_REC);
    if (r) clear_targets(r);
    UNLOCK;
    del(p, T_REC);
}
#define REC_SET(fn, field, lo, hi) API int smartar_Recognizer_##fn(void *p_, int v) { \
    CHECK(Rec, r, T_REC); if (v < lo || v > hi) return ERR_VALUE; LOCK; r->field = v; UNLOCK; return 0; }
REC_SET(setMaxTargetsPerFrame, maxPerFrame, 1, 1 << 20)
REC_SET(setSearchPolicy, policy, 0, 1)
REC_SET(setMaxTriangulateMasks, maxMasks, 0, 1 << 20)
REC_SET(setDenseMapMode, dense, 0, 1)
API int smartar_Recognizer_setTargets(void *p_, void **targets, int n) {
    CHECK(Rec, r, T_REC);
    if (n < 0 || (n && !targets)) return ERR_VALUE;
    for (int i = 0; i < n; i++) if (!as(targets[i], T_TARGET)) return ERR_PTR;
    Slot *s = calloc(n ? n : 1, sizeof(Slot));
    if (!s) return ERR_STATE;
    for (int i = 0; i < n; i++) s[i].t = targets[i], s[i].name = strdup(((Named *)targets[i])->name);
    LOCK; clear_targets(r); r->s = s; r->n = n; UNLOCK;
    return 0;
}
API int smartar_Recognizer_setSensorDeviceInfo(void *p_, void *info) {
    CHECK(Rec, r, T_REC);
    return as(info, T_SENSORINFO) ? r->sensor = 1, 0 : ERR_PTR;
}
API int smartar_Recognizer_setCameraDeviceInfo(void *p_, void *info) {
    CHECK(Rec, r, T_REC);
    CamInfo *i = as(info, T_CAMINFO);
    if (!i) return ERR_PTR;
    if (i->w <= 0) return ERR_VALUE; /* not filled by a camera */
    LOCK; r->w = i->w; r->h = i->h; r->fovy = i->fovy; UNLOCK;
    return 0;
}
API int smartar_Recognizer_reset(void *p_) {
    CHECK(Rec, r, T_REC);
    LOCK; for (int i = 0; i < r->n; i++) r->s[i].hit = 0; UNLOCK;
    return 0;
}

/* ---- SmartARController ---- */
static int camera_running(Ctl *c) { return c->enabled && c->cam && c->cam->started; }
/* recognition of the current frame by worker idx (lock held) */
static void recognize(Ctl *c, int idx) {
    uint64_t t0 = now_ns();
    Rec *r = c->rec;
    for (int i = 0, found = 0; i < r->n; i++) {
        Slot *s = &r->s[i];
        s->hit = 0;
        for (int j = 0; found < r->maxPerFrame && j < nviews; j++)
            if (matches(s->name, views[j].name)) { s->hit = 1; s->p = views[j].p; s->r = views[j].r; found++; break; }
    }
    if (idx < MAXW) c->cnt[idx]++, c->us[idx] += (now_ns() - t0 + 999) / 1000;
    if (c->done < c->seq) c->done = c->seq;
    pthread_cond_broadcast(&cv);
}
API Ctl *smartar_SmartARController_doCreate(const CreateParam *p, int workers) {
    Ctl *c = p && as(p->rec, T_REC) ? mk_in(p->smart, T_CTL, sizeof(Ctl)) : NULL;
    if (c) {
        c->screen = as(p->screen, T_SCREEN); c->drawer = as(p->drawer, T_DRAWER); c->rec = p->rec;
        c->workers = workers; c->w = 640; c->h = 480; c->fovy = cam_fovy(640, 480);
    }
    return c;
}
API void smartar_SmartARController_doDestroy(void *p) {
    LOCK;
    Ctl *c = as(p, T_CTL);
    if (c) {
        c->finishing = 1;
        pthread_cond_broadcast(&cv);
        while (c->running) pthread_cond_wait(&cv, &mu); /* workers still in runWorkerThread */
        free(c->masks);
    }
    UNLOCK;
    del(c, T_CTL);
}
API int smartar_SmartARController_doEnable(void *p_, void *cam) {
    CHECK(Ctl, c, T_CTL);
    Dev *k = as(cam, T_CAM);
    if (!k) return ERR_PTR;
    LOCK; c->cam = k; c->enabled = 1; c->w = k->w; c->h = k->h; c->fovy = cam_fovy(k->w, k->h); UNLOCK;
    return 0;
}
API int smartar_SmartARController_doDisable(void *p_) {
    CHECK(Ctl, c, T_CTL);
    LOCK;
    c->enabled = 0; c->cam = NULL;
    for (int i = 0; i < c->rec->n; i++) c->rec->s[i].hit = 0;
    UNLOCK;
    return 0;
}
/* a new camera frame: recognised by a worker (waiting up to 200 ms for one) or here */
API int smartar_SmartARController_doDraw(void *p_, int w, int h) {
    CHECK(Ctl, c, T_CTL);
    LOCK;
    c->sw = w; c->sh = h;
    if (camera_running(c)) {
        c->seq++; c->ts = now_ns();
        if (!c->workers || !c->running || c->finishing) recognize(c, 0);
        else {
            pthread_cond_broadcast(&cv);
            struct timespec t; clock_gettime(CLOCK_REALTIME, &t);
            if ((t.tv_nsec += 200000000) >= 1000000000) t.tv_sec++, t.tv_nsec -= 1000000000;
            while (c->done < c->seq && c->running && !c->finishing && pthread_cond_timedwait(&cv, &mu, &t) != ETIMEDOUT) {}
        }
    }
    UNLOCK;
    return 0;
}
API int smartar_SmartARController_doEndFrame(void *p) { return as(p, T_CTL) ? 0 : ERR_PTR; }
/* blocks taking new frames (worker index = order of arrival) until finishWorkerThread */
API void smartar_SmartARController_runWorkerThread(void *p) {
    LOCK;
    Ctl *c = as(p, T_CTL);
    if (c) {
        int idx = c->arrived++;
        uint64_t last = 0;
        c->running++;
        while (!c->finishing)
            if (c->seq > last && camera_running(c)) last = c->seq, recognize(c, idx);
            else pthread_cond_wait(&cv, &mu);
        c->running--;
        pthread_cond_broadcast(&cv);
    }
    UNLOCK;
}
API void smartar_SmartARController_finishWorkerThread(void *p) {
    LOCK;
    Ctl *c = as(p, T_CTL);
    if (c) c->finishing = 1, pthread_cond_broadcast(&cv);
    UNLOCK;
}
/* vertical fov on screen: the image fills the screen, cropped when the screen is wider */
API float smartar_SmartARController_getFovy(void *p) {
    LOCK;
    Ctl *c = as(p, T_CTL);
    float t = tanf((c ? c->fovy : 60) * PI / 360);
    if (c && c->sw > 0 && c->sh > 0 && c->sw * c->h > c->w * c->sh) t *= (float)c->w * c->sh / ((float)c->h * c->sw);
    UNLOCK;
    return 2 * atanf(t) * 180 / PI;
}
/* maps image pixels (origin top left) to clip space */
API M44 smartar_SmartARController_getInitPointMatrix(void *p) {
    LOCK;
    Ctl *c = as(p, T_CTL);
    M44 m = { { 2.0f / (c ? c->w : 640), 0, 0, 0, 0, -2.0f / (c ? c->h : 480), 0, 0, 0, 0, 1, 0, -1, 1, 0, 1 } };
    UNLOCK;
    return m;
}
/* mirrors the pose like the drawn image, then turns it by camera rotation - screen rotation */
API void smartar_SmartARController_adjustPose(void *p, const V3 *fp, const Q4 *fq, V3 *tp, Q4 *tq) {
    if (!fp || !fq || !tp || !tq) return;
    V3 P = *fp; Q4 Q = *fq;
    LOCK;
    Ctl *c = as(p, T_CTL);
    Dev *d = c ? c->drawer : NULL;
    int fx = d && d->flipX, fy = d && d->flipY;
    int rot = c ? ((c->cam ? c->cam->rotation : 0) - (c->screen ? c->screen->rotation : 0) + 360) % 360 : 0;
    UNLOCK;
    if (fx) P.x = -P.x, Q.y = -Q.y, Q.z = -Q.z;
    if (fy) P.y = -P.y, Q.x = -Q.x, Q.z = -Q.z;
    if (rot) {
        Q4 r = { 0, 0, sinf(rot * PI / 360), cosf(rot * PI / 360) };
        Q = qmul(r, Q); P = qrot(r, P);
    }
    *tp = P; *tq = Q;
}
static uint64_t counter(void *p, int i, int k) {
    LOCK;
    Ctl *c = as(p, T_CTL);
    uint64_t n = !c ? 0 : k == 2 ? c->seq : i < 0 || i >= MAXW ? 0 : k ? c->us[i] : c->cnt[i];
    UNLOCK;
    return n;
}
API uint64_t smartar_SmartARController_getCameraFrameCount(void *p) { return counter(p, 0, 2); }
API uint64_t smartar_SmartARController_getRecogCount(void *p, int i) { return counter(p, i, 0); }
API uint64_t smartar_SmartARController_getRecogTime(void *p, int i) { return counter(p, i, 1); } /* microseconds */
/* kept, at most the recognizer's maxTriangulateMasks */
API void smartar_SmartARController_setTriangulateMasks(void *p, const Tri *masks, int n) {
    LOCK;
    Ctl *c = as(p, T_CTL);
    if (c) {
        if (n > c->rec->maxMasks) n = c->rec->maxMasks;
        free(c->masks);
        c->masks = n > 0 && masks ? malloc(n * sizeof(Tri)) : NULL;
        c->nmasks = c->masks ? n : 0;
        if (c->masks) memcpy(c->masks, masks, n * sizeof(Tri));
    }
    UNLOCK;
}
/* the current frame: blank NV21 (Y 16, VU 128) of the video image size, and its timestamp (ns) */
API void smartar_SmartARController_getImage(void *p, unsigned char *image, uint64_t *ts) {
    LOCK;
    Ctl *c = as(p, T_CTL);
    size_t n = c ? (size_t)c->w * c->h : 0;
    if (image) memset(image, 16, n), memset(image + n, 128, n / 2);
    if (ts) *ts = c ? c->ts : 0;
    UNLOCK;
}
/* the target's pose when recognised; a 3x3 grid on the marker as landmarks, its corners as node
 * points, and the landmarks seen in the image (projected with the camera info) as init points */
API int smartar_SmartARController_getResult(void *p_, void *target, Result *res) {
    CHECK(Ctl, c, T_CTL);
    if (!res) return ERR_PTR;
    LOCK;
    Rec *r = c->rec;
    Slot *s = NULL;
    for (int i = 0; !s && i < r->n; i++) if (target ? r->s[i].t == target : r->s[i].hit) s = &r->s[i];
    int rc = target && !s ? ERR_VALUE : 0, nl = 0, nn = 0, ni = 0;
    if ((res->isRecognized = s && s->hit && camera_running(c))) {
        res->position = s->p; res->rotation = s->r;
        float f = r->h / 2.0f / tanf(r->fovy * PI / 360);
        for (int i = 0; i < 9; i++) {
            V3 v = { (i % 3 - 1) * 0.05f, (i / 3 - 1) * 0.05f, 0 }, q = qrot(s->r, v);
            q.x += s->p.x; q.y += s->p.y; q.z += s->p.z;
            float x = r->w / 2.0f + f * q.x / -q.z, y = r->h / 2.0f - f * q.y / -q.z;
            if (res->landmarks && nl < res->maxLandmarks) res->landmarks[nl++] = (Landmark){ i, v, 0 };
            if (i != 4 && i % 2 == 0 && res->nodePoints && nn < res->maxNodePoints) res->nodePoints[nn++] = (NodePoint){ i, v };
            if (q.z < 0 && x >= 0 && y >= 0 && x < r->w && y < r->h && res->initPoints && ni < res->maxInitPoints) res->initPoints[ni++] = (InitPoint){ i, x, y };
        }
    }
    res->numLandmarks = nl; res->numNodePoints = nn; res->numInitPoints = ni;
    UNLOCK;
    return rc;
}
