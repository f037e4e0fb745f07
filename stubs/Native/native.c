/* Stand-in for the phone side of PluginManager: each entry point it declares with
   DllImport("__Internal") prints one line "native: _Name args" and returns a plain value.
   The phone's answers are typed into the player with "send Main Method arg". */
#include <stdio.h>

#define SAY(...) do { printf(__VA_ARGS__); printf("\n"); fflush(stdout); } while (0)

void _FaceDetector(void) { SAY("native: _FaceDetector"); }
void _SavePhotoByPathWithRect(const char *path, const char *rect) { SAY("native: _SavePhotoByPathWithRect %s %s", path, rect); }
void _SendMediaContent(const char *path, int scene, const char *title, const char *desc) { SAY("native: _SendMediaContent %s %d", path, scene); }
void _SendWBImageContent(const char *path, const char *text) { SAY("native: _SendWBImageContent %s", path); }
void _SaveGifByPathAndHashAndCountAndDelay(const char *path, const char *hash, int count, float delay) { SAY("native: _SaveGifByPathAndHashAndCountAndDelay %s %s %d %.3f", path, hash, count, delay); }
void _SendEmoticonContent(const char *path, const char *thumb, int scene, const char *title, const char *desc) { SAY("native: _SendEmoticonContent %s %s %d", path, thumb, scene); }
void _GetQQOAuth(void) { SAY("native: _GetQQOAuth"); }
void _SendQQMessageWithImage(const char *path, int scene, const char *url, const char *title, const char *desc) { SAY("native: _SendQQMessageWithImage %s %d %s", path, scene, url); }
void _SendEmoticonQQMessage(const char *path, int scene, const char *title, const char *desc) { SAY("native: _SendEmoticonQQMessage %s %d", path, scene); }
void _GetContacts(void) { SAY("native: _GetContacts"); }
void _GetCurrentDeviceID(void) { SAY("native: _GetCurrentDeviceID"); }
void _ShowAlertButton(const char *title, const char *message, const char *confirm, const char *cancel) { SAY("native: _ShowAlertButton %s %s %s", message, confirm, cancel); }
void _ShowAlertMsg(const char *title, const char *message, const char *confirm, const char *time) { SAY("native: _ShowAlertMsg %s %s", message, confirm); }
void _ShowLoading(int type) { SAY("native: _ShowLoading %d", type); }
void _StopLoading(void) { SAY("native: _StopLoading"); }
void _StartTom(void) { SAY("native: _StartTom"); }
void _StopTom(void) { SAY("native: _StopTom"); }
void _PlayTomEnd(void) { SAY("native: _PlayTomEnd"); }
void _StartRecorder(void) { SAY("native: _StartRecorder"); }
long long _AvailableMemory(void) { SAY("native: _AvailableMemory"); return 1024; }
long long _UsedMemory(void) { SAY("native: _UsedMemory"); return 256; }
long long _VerifyPhone(const char *phone) { SAY("native: _VerifyPhone %s", phone); return 0; }
