// Stand-in for the smartar AR SDK: the recognizer, its targets and the streams targets are read
// from. Handles over native objects of libsmartar.so (smartar.c), like src/smartar/*.cs. A stream
// remembers the name it was opened with and a target keeps its stream's name: that name is what the
// stand-in camera must be shown (StandInCamera.Show) for the target to be recognised.
using System;
using System.Runtime.InteropServices;

namespace smartar {
    public class Recognizer : NativeHandle {
        public const int MAX_NUM_LANDMARKS = 1024;
        public const int MAX_NUM_NODE_POINTS = 1024;
        public const int MAX_NUM_INITIALIZATION_POINTS = 256;

        [DllImport("smartar", EntryPoint="smartar_Recognizer_Recognizer")]
        private static extern IntPtr smartar_Recognizer_Recognizer(IntPtr smart, RecognitionMode mode, SceneMappingInitMode initMode);

        [DllImport("smartar", EntryPoint="smartar_Recognizer_delete")]
        private static extern void smartar_Recognizer_delete(IntPtr self);

        [DllImport("smartar", EntryPoint="smartar_Recognizer_setMaxTargetsPerFrame")]
        private static extern int smartar_Recognizer_setMaxTargetsPerFrame(IntPtr self, int maxTargets);

        [DllImport("smartar", EntryPoint="smartar_Recognizer_setSearchPolicy")]
        private static extern int smartar_Recognizer_setSearchPolicy(IntPtr self, SearchPolicy policy);

        [DllImport("smartar", EntryPoint="smartar_Recognizer_setMaxTriangulateMasks")]
        private static extern int smartar_Recognizer_setMaxTriangulateMasks(IntPtr self, int maxMasks);

        [DllImport("smartar", EntryPoint="smartar_Recognizer_setDenseMapMode")]
        private static extern int smartar_Recognizer_setDenseMapMode(IntPtr self, DenseMapMode mode);

        [DllImport("smartar", EntryPoint="smartar_Recognizer_setTargets")]
        private static extern int smartar_Recognizer_setTargets(IntPtr self, IntPtr[] targets, int numTargets);

        [DllImport("smartar", EntryPoint="smartar_Recognizer_setSensorDeviceInfo")]
        private static extern int smartar_Recognizer_setSensorDeviceInfo(IntPtr self, IntPtr info);

        [DllImport("smartar", EntryPoint="smartar_Recognizer_setCameraDeviceInfo")]
        private static extern int smartar_Recognizer_setCameraDeviceInfo(IntPtr self, IntPtr info);

        [DllImport("smartar", EntryPoint="smartar_Recognizer_reset")]
        private static extern int smartar_Recognizer_reset(IntPtr self);

        public Recognizer(Smart smart, RecognitionMode mode, SceneMappingInitMode initMode) {
            self_ = smartar_Recognizer_Recognizer(smart.self_, mode, initMode);
        }

        protected override void Delete(IntPtr self) {
            smartar_Recognizer_delete(self);
        }

        public int SetMaxTargetsPerFrame(int maxTargets) {
            return smartar_Recognizer_setMaxTargetsPerFrame(self_, maxTargets);
        }

        public int SetSearchPolicy(SearchPolicy policy) {
            return smartar_Recognizer_setSearchPolicy(self_, policy);
        }

        public int SetMaxTriangulateMasks(int maxMasks) {
            return smartar_Recognizer_setMaxTriangulateMasks(self_, maxMasks);
        }

        public int SetDenseMapMode(DenseMapMode mode) {
            return smartar_Recognizer_setDenseMapMode(self_, mode);
        }

        /// <summary>
        /// The targets to look for, in order; null clears them.
        /// </summary>
        public int SetTargets(Target[] targets) {
            if(targets == null) {
                return smartar_Recognizer_setTargets(self_, null, 0);
            }
            var handles = new IntPtr[targets.Length];
            for(int i = 0; i < targets.Length; ++i) {
                handles[i] = targets[i].self_;
            }
            return smartar_Recognizer_setTargets(self_, handles, handles.Length);
        }

        public int SetSensorDeviceInfo(SensorDeviceInfo info) {
            return smartar_Recognizer_setSensorDeviceInfo(self_, info.self_);
        }

        public int SetCameraDeviceInfo(CameraDeviceInfo info) {
            return smartar_Recognizer_setCameraDeviceInfo(self_, info.self_);
        }

        public int Reset() {
            return smartar_Recognizer_reset(self_);
        }
    } // Recognizer

    public class Target : NativeHandle {
        [DllImport("smartar", EntryPoint="smartar_Target_delete")]
        private static extern void smartar_Target_delete(IntPtr self);

        protected override void Delete(IntPtr self) {
            smartar_Target_delete(self);
        }
    } // Target

    public class LearnedImageTarget : Target {
        [DllImport("smartar", EntryPoint="smartar_LearnedImageTarget_LearnedImageTarget")]
        private static extern IntPtr smartar_LearnedImageTarget_LearnedImageTarget(IntPtr smart, IntPtr stream);

        public LearnedImageTarget(Smart smart, StreamIn stream) {
            self_ = smartar_LearnedImageTarget_LearnedImageTarget(smart.self_, stream.self_);
        }
    } // LearnedImageTarget

    public class SceneMapTarget : Target {
        [DllImport("smartar", EntryPoint="smartar_SceneMapTarget_SceneMapTarget")]
        private static extern IntPtr smartar_SceneMapTarget_SceneMapTarget(IntPtr smart, IntPtr stream);

        public SceneMapTarget(Smart smart, StreamIn stream) {
            self_ = smartar_SceneMapTarget_SceneMapTarget(smart.self_, stream.self_);
        }
    } // SceneMapTarget

    /// <summary>
    /// Close frees the native stream (the same as Dispose).
    /// </summary>
    public class StreamIn : NativeHandle {
        [DllImport("smartar", EntryPoint="smartar_StreamIn_delete")]
        private static extern void smartar_StreamIn_delete(IntPtr self);

        protected override void Delete(IntPtr self) {
            smartar_StreamIn_delete(self);
        }

        public void Close() {
            Dispose();
        }
    } // StreamIn

    public class FileStreamIn : StreamIn {
        [DllImport("smartar", EntryPoint="smartar_FileStreamIn_FileStreamIn")]
        private static extern IntPtr smartar_FileStreamIn_FileStreamIn(IntPtr smart, string filePath);

        public FileStreamIn(Smart smart, string filePath) {
            self_ = smartar_FileStreamIn_FileStreamIn(smart.self_, filePath);
        }
    } // FileStreamIn

    public class AssetStreamIn : StreamIn {
        [DllImport("smartar", EntryPoint="smartar_AssetStreamIn_AssetStreamIn")]
        private static extern IntPtr smartar_AssetStreamIn_AssetStreamIn(IntPtr smart, string fileName);

        public AssetStreamIn(Smart smart, string fileName) {
            self_ = smartar_AssetStreamIn_AssetStreamIn(smart.self_, fileName);
        }
    } // AssetStreamIn
} // smartar
