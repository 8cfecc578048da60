/*
 * Wraps a native smartar camera-device-info object created through P/Invoke, freeing it on Dispose
 * or on finalization.
 */
using System;
using System.Runtime.InteropServices;

namespace smartar {
    public class CameraDeviceInfo : IDisposable {
        public IntPtr self_;

        [DllImport("smartar", EntryPoint="smartar_CameraDeviceInfo_CameraDeviceInfo")]
        private static extern IntPtr smartar_CameraDeviceInfo_CameraDeviceInfo();

        [DllImport("smartar", EntryPoint="smartar_CameraDeviceInfo_delete")]
        private static extern void smartar_CameraDeviceInfo_delete(IntPtr self);

        public CameraDeviceInfo() {
            self_ = smartar_CameraDeviceInfo_CameraDeviceInfo();
        }
        ~CameraDeviceInfo() {
            Dispose();
        }

        public void Dispose() {
            // Zeroing the handle after deletion makes repeated Dispose calls, and the finalizer
            // after an explicit Dispose, into no-ops.
            if(self_ != IntPtr.Zero) {
                smartar_CameraDeviceInfo_delete(self_);
                self_ = IntPtr.Zero;
            }
        }
    } // CameraDeviceInfo
} // smartar
