// Stand-in for the smartar AR SDK: the camera of the stand-in sees what the host shows it. This
// class (not part of the real SDK) is how the example host and the tests put a target's file name
// in or out of view. A change is seen from the next camera frame on (the next
// SmartARController.OnPreRender while the camera runs).
using System;
using System.Runtime.InteropServices;

namespace smartar {
    public static class StandInCamera {
        [DllImport("smartar", EntryPoint="smartar_stub_showTarget")]
        private static extern void smartar_stub_showTarget(string fileName, ref Vector3 position, ref Quaternion rotation);

        [DllImport("smartar", EntryPoint="smartar_stub_hideTarget")]
        private static extern void smartar_stub_hideTarget(string fileName);

        [DllImport("smartar", EntryPoint="smartar_stub_LandmarkDrawer_getCounts")]
        private static extern int smartar_stub_LandmarkDrawer_getCounts(IntPtr drawer, [Out] long[] counts);

        /// <summary>
        /// Puts the target read from fileName (the name its stream was opened with; for a ".v9" entry
        /// the ".dic" may be left off) before the camera with that pose: position and rotation of the
        /// target in camera coordinates, the camera looking along -z. Showing it again moves it.
        /// </summary>
        public static void Show(string fileName, Vector3 position, Quaternion rotation) {
            if(fileName == null) {
                throw new ArgumentNullException("fileName");
            }
            smartar_stub_showTarget(fileName, ref position, ref rotation);
        }

        /// <summary>
        /// Shows the target 0.3 in front of the camera, facing it (identity rotation).
        /// </summary>
        public static void Show(string fileName) {
            Show(fileName, new Vector3(0f, 0f, -0.3f), new Quaternion(0f, 0f, 0f, 1f));
        }

        public static void Hide(string fileName) {
            if(fileName != null) {
                smartar_stub_hideTarget(fileName);
            }
        }

        public static void HideAll() {
            smartar_stub_hideTarget(null);
        }

        /// <summary>
        /// What a LandmarkDrawer drew: landmarks, node points and init points in its last call of
        /// each kind [0..2], and in all calls [3..5].
        /// </summary>
        public static long[] DrawCounts(LandmarkDrawer drawer) {
            var counts = new long[6];
            smartar_stub_LandmarkDrawer_getCounts(drawer.self_, counts);
            return counts;
        }
    } // StandInCamera
} // smartar
