// Stand-in for the smartar AR SDK: the handle classes for the SDK object, the camera, sensor and
// screen devices and the camera image drawer. Each owns one native object of libsmartar.so
// (smartar.c) through self_, like src/smartar/*.cs. Calls return 0 or a negative error code.
using System;
using System.Runtime.InteropServices;

namespace smartar {
    /// <summary>
    /// Base of the wrapper classes: Dispose (or the finalizer) frees the native object once and
    /// zeroes self_, so a second call does nothing.
    /// </summary>
    public abstract class NativeHandle : IDisposable {
        public IntPtr self_;

        ~NativeHandle() {
            Dispose();
        }

        public void Dispose() {
            if(self_ != IntPtr.Zero) {
                Delete(self_);
                self_ = IntPtr.Zero;
            }
        }

        protected abstract void Delete(IntPtr self);
    } // NativeHandle

    public class Smart : NativeHandle {
        [DllImport("smartar", EntryPoint="smartar_Smart_Smart")]
        private static extern IntPtr smartar_Smart_Smart();

        [DllImport("smartar", EntryPoint="smartar_Smart_delete")]
        private static extern void smartar_Smart_delete(IntPtr self);

        public Smart() {
            self_ = smartar_Smart_Smart();
        }

        protected override void Delete(IntPtr self) {
            smartar_Smart_delete(self);
        }
    } // Smart

    /// <summary>
    /// Camera 0 faces back, camera 1 faces front; other ids give no native object.
    /// </summary>
    public class CameraDevice : NativeHandle {
        [DllImport("smartar", EntryPoint="smartar_CameraDevice_CameraDevice")]
        private static extern IntPtr smartar_CameraDevice_CameraDevice(IntPtr smart, int cameraId);

        [DllImport("smartar", EntryPoint="smartar_CameraDevice_delete")]
        private static extern void smartar_CameraDevice_delete(IntPtr self);

        [DllImport("smartar", EntryPoint="smartar_CameraDevice_getDefaultCameraId")]
        private static extern int smartar_CameraDevice_getDefaultCameraId(IntPtr smart, Facing facing, out int cameraId);

        [DllImport("smartar", EntryPoint="smartar_CameraDevice_getRotation")]
        private static extern int smartar_CameraDevice_getRotation(IntPtr self, out Rotation rotation);

        [DllImport("smartar", EntryPoint="smartar_CameraDevice_setVideoImageSize")]
        private static extern int smartar_CameraDevice_setVideoImageSize(IntPtr self, int width, int height);

        [DllImport("smartar", EntryPoint="smartar_CameraDevice_getSupportedFocusMode")]
        private static extern int smartar_CameraDevice_getSupportedFocusMode(IntPtr self, [Out] FocusMode[] modes, int maxModes);

        [DllImport("smartar", EntryPoint="smartar_CameraDevice_setFocusMode")]
        private static extern int smartar_CameraDevice_setFocusMode(IntPtr self, FocusMode mode);

        [DllImport("smartar", EntryPoint="smartar_CameraDevice_getDeviceInfo")]
        private static extern int smartar_CameraDevice_getDeviceInfo(IntPtr self, IntPtr info);

        [DllImport("smartar", EntryPoint="smartar_CameraDevice_start")]
        private static extern int smartar_CameraDevice_start(IntPtr self);

        [DllImport("smartar", EntryPoint="smartar_CameraDevice_stop")]
        private static extern int smartar_CameraDevice_stop(IntPtr self);

        public CameraDevice(Smart smart, int cameraId) {
            self_ = smartar_CameraDevice_CameraDevice(smart.self_, cameraId);
        }

        protected override void Delete(IntPtr self) {
            smartar_CameraDevice_delete(self);
        }

        /// <summary>
        /// The id of the camera facing that way, or -1 when there is none.
        /// </summary>
        public static int GetDefaultCameraId(Smart smart, Facing facing, out int cameraId) {
            return smartar_CameraDevice_getDefaultCameraId(smart.self_, facing, out cameraId);
        }

        public int GetRotation(out Rotation rotation) {
            return smartar_CameraDevice_getRotation(self_, out rotation);
        }

        public int SetVideoImageSize(int width, int height) {
            return smartar_CameraDevice_setVideoImageSize(self_, width, height);
        }

        /// <summary>
        /// Fills modes with the supported focus modes and returns how many it wrote.
        /// </summary>
        public int GetSupportedFocusMode(FocusMode[] modes) {
            return smartar_CameraDevice_getSupportedFocusMode(self_, modes, modes.Length);
        }

        public int SetFocusMode(FocusMode mode) {
            return smartar_CameraDevice_setFocusMode(self_, mode);
        }

        public int GetDeviceInfo(CameraDeviceInfo info) {
            return smartar_CameraDevice_getDeviceInfo(self_, info.self_);
        }

        public int Start() {
            return smartar_CameraDevice_start(self_);
        }

        public int Stop() {
            return smartar_CameraDevice_stop(self_);
        }
    } // CameraDevice

    public class SensorDeviceInfo : NativeHandle {
        [DllImport("smartar", EntryPoint="smartar_SensorDeviceInfo_SensorDeviceInfo")]
        private static extern IntPtr smartar_SensorDeviceInfo_SensorDeviceInfo();

        [DllImport("smartar", EntryPoint="smartar_SensorDeviceInfo_delete")]
        private static extern void smartar_SensorDeviceInfo_delete(IntPtr self);

        public SensorDeviceInfo() {
            self_ = smartar_SensorDeviceInfo_SensorDeviceInfo();
        }

        protected override void Delete(IntPtr self) {
            smartar_SensorDeviceInfo_delete(self);
        }
    } // SensorDeviceInfo

    public class SensorDevice : NativeHandle {
        [DllImport("smartar", EntryPoint="smartar_SensorDevice_SensorDevice")]
        private static extern IntPtr smartar_SensorDevice_SensorDevice(IntPtr smart);

        [DllImport("smartar", EntryPoint="smartar_SensorDevice_delete")]
        private static extern void smartar_SensorDevice_delete(IntPtr self);

        [DllImport("smartar", EntryPoint="smartar_SensorDevice_getDeviceInfo")]
        private static extern int smartar_SensorDevice_getDeviceInfo(IntPtr self, IntPtr info);

        [DllImport("smartar", EntryPoint="smartar_SensorDevice_start")]
        private static extern int smartar_SensorDevice_start(IntPtr self);

        [DllImport("smartar", EntryPoint="smartar_SensorDevice_stop")]
        private static extern int smartar_SensorDevice_stop(IntPtr self);

        public SensorDevice(Smart smart) {
            self_ = smartar_SensorDevice_SensorDevice(smart.self_);
        }

        protected override void Delete(IntPtr self) {
            smartar_SensorDevice_delete(self);
        }

        public int GetDeviceInfo(SensorDeviceInfo info) {
            return smartar_SensorDevice_getDeviceInfo(self_, info.self_);
        }

        public int Start() {
            return smartar_SensorDevice_start(self_);
        }

        public int Stop() {
            return smartar_SensorDevice_stop(self_);
        }
    } // SensorDevice

    /// <summary>
    /// The phone's screen; the stand-in screen stays at ROTATION_0.
    /// </summary>
    public class ScreenDevice : NativeHandle {
        [DllImport("smartar", EntryPoint="smartar_ScreenDevice_ScreenDevice")]
        private static extern IntPtr smartar_ScreenDevice_ScreenDevice(IntPtr smart);

        [DllImport("smartar", EntryPoint="smartar_ScreenDevice_delete")]
        private static extern void smartar_ScreenDevice_delete(IntPtr self);

        [DllImport("smartar", EntryPoint="smartar_ScreenDevice_getRotation")]
        private static extern int smartar_ScreenDevice_getRotation(IntPtr self, out Rotation rotation);

        public ScreenDevice(Smart smart) {
            self_ = smartar_ScreenDevice_ScreenDevice(smart.self_);
        }

        protected override void Delete(IntPtr self) {
            smartar_ScreenDevice_delete(self);
        }

        public int GetRotation(out Rotation rotation) {
            return smartar_ScreenDevice_getRotation(self_, out rotation);
        }
    } // ScreenDevice

    public class CameraImageDrawer : NativeHandle {
        [DllImport("smartar", EntryPoint="smartar_CameraImageDrawer_CameraImageDrawer")]
        private static extern IntPtr smartar_CameraImageDrawer_CameraImageDrawer(IntPtr smart);

        [DllImport("smartar", EntryPoint="smartar_CameraImageDrawer_delete")]
        private static extern void smartar_CameraImageDrawer_delete(IntPtr self);

        [DllImport("smartar", EntryPoint="smartar_CameraImageDrawer_setFlipX")]
        private static extern int smartar_CameraImageDrawer_setFlipX(IntPtr self, bool flip);

        [DllImport("smartar", EntryPoint="smartar_CameraImageDrawer_setFlipY")]
        private static extern int smartar_CameraImageDrawer_setFlipY(IntPtr self, bool flip);

        [DllImport("smartar", EntryPoint="smartar_CameraImageDrawer_start")]
        private static extern int smartar_CameraImageDrawer_start(IntPtr self);

        [DllImport("smartar", EntryPoint="smartar_CameraImageDrawer_stop")]
        private static extern int smartar_CameraImageDrawer_stop(IntPtr self);

        public CameraImageDrawer(Smart smart) {
            self_ = smartar_CameraImageDrawer_CameraImageDrawer(smart.self_);
        }

        protected override void Delete(IntPtr self) {
            smartar_CameraImageDrawer_delete(self);
        }

        public int SetFlipX(bool flip) {
            return smartar_CameraImageDrawer_setFlipX(self_, flip);
        }

        public int SetFlipY(bool flip) {
            return smartar_CameraImageDrawer_setFlipY(self_, flip);
        }

        public int Start() {
            return smartar_CameraImageDrawer_start(self_);
        }

        public int Stop() {
            return smartar_CameraImageDrawer_stop(self_);
        }
    } // CameraImageDrawer
} // smartar
