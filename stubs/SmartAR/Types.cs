// Stand-in for the smartar AR SDK: its enums, the value structs it exchanges with the native
// library (libsmartar.so, built from smartar.c here) and the math helpers in Utility. Every struct
// has the same field order and sizes as its C twin in smartar.c.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace smartar {
    public enum RecognitionMode { RECOGNITION_MODE_TARGET_TRACKING, RECOGNITION_MODE_SCENE_MAPPING }
    public enum SceneMappingInitMode { SCENE_MAPPING_INIT_MODE_TARGET, SCENE_MAPPING_INIT_MODE_HFG, SCENE_MAPPING_INIT_MODE_VFG, SCENE_MAPPING_INIT_MODE_SFM }
    public enum DenseMapMode { DENSE_MAP_DISABLE, DENSE_MAP_SEMI_DENSE }
    public enum SearchPolicy { SEARCH_POLICY_FAST, SEARCH_POLICY_PRECISIVE }
    public enum FocusMode { FOCUS_MODE_MANUAL, FOCUS_MODE_CONTINUOUS_AUTO_PICTURE, FOCUS_MODE_CONTINUOUS_AUTO_VIDEO, FOCUS_MODE_EDOF, FOCUS_MODE_FIXED, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }
    public enum Rotation { ROTATION_0 = 0, ROTATION_90 = 90, ROTATION_180 = 180, ROTATION_270 = 270 }
    public enum Facing { FACING_BACK, FACING_FRONT }

    [StructLayout(LayoutKind.Sequential)]
    public struct Vector3 {
        public float x_, y_, z_;
        public Vector3(float x, float y, float z) { x_ = x; y_ = y; z_ = z; }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Quaternion {
        public float x_, y_, z_, w_;
        public Quaternion(float x, float y, float z, float w) { x_ = x; y_ = y; z_ = z; w_ = w; }
    }

    /// <summary>
    /// 4x4 float matrix stored column-major like OpenGL: field mRC_ is row R, column C.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Matrix44 {
        public float m00_, m10_, m20_, m30_, m01_, m11_, m21_, m31_, m02_, m12_, m22_, m32_, m03_, m13_, m23_, m33_;

        public float this[int row, int col] {
            get { return Unsafe.Add(ref m00_, Index(row, col)); }
            set { Unsafe.Add(ref m00_, Index(row, col)) = value; }
        }

        private static int Index(int row, int col) {
            if((uint)row > 3 || (uint)col > 3) {
                throw new IndexOutOfRangeException();
            }
            return col * 4 + row;
        }

        public static Matrix44 Identity {
            get { var m = new Matrix44(); m.m00_ = m.m11_ = m.m22_ = m.m33_ = 1f; return m; }
        }

        public static Matrix44 operator *(Matrix44 a, Matrix44 b) {
            var m = new Matrix44();
            for(int r = 0; r < 4; ++r) {
                for(int c = 0; c < 4; ++c) {
                    float s = 0f;
                    for(int k = 0; k < 4; ++k) {
                        s += a[r, k] * b[k, c];
                    }
                    m[r, c] = s;
                }
            }
            return m;
        }
    }

    /// <summary>
    /// A triangle in camera image pixels; the stand-in keeps the masks it is given and masks no point.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Triangle2 {
        public float x0_, y0_, x1_, y1_, x2_, y2_;
    }

    /// <summary>
    /// A 3D point of the map in target coordinates; state_ is 0 (tracked): the stand-in tracks every landmark.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Landmark {
        public int id_;
        public Vector3 position_;
        public int state_;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NodePoint {
        public int id_;
        public Vector3 position_;
    }

    /// <summary>
    /// A point in camera image pixels.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct InitPoint {
        public int id_;
        public float x_, y_;
    }

    /// <summary>
    /// Pose of the target in camera coordinates (OpenGL style: the camera looks along -z). The
    /// caller sets the buffers and max* counts; the native side fills them and the num* counts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RecognitionResult {
        [MarshalAs(UnmanagedType.Bool)]
        public bool isRecognized_;
        public Vector3 position_;
        public Quaternion rotation_;
        public int maxLandmarks_;
        public IntPtr landmarks_;
        public int numLandmarks_;
        public int maxNodePoints_;
        public IntPtr nodePoints_;
        public int numNodePoints_;
        public int maxInitPoints_;
        public IntPtr initPoints_;
        public int numInitPoints_;
    }

    public static class Utility {
        public static bool isMultiCore() {
            return Environment.ProcessorCount > 1;
        }

        /// <summary>
        /// Rigid transform of the pose: rotation (normalised; a zero quaternion counts as none),
        /// then translation.
        /// </summary>
        public static void convertPose2Matrix(Vector3 position, Quaternion rotation, out Matrix44 matrix) {
            float x = rotation.x_, y = rotation.y_, z = rotation.z_, w = rotation.w_;
            float n = x * x + y * y + z * z + w * w, s = n > 0f ? 2f / n : 0f;
            matrix = Matrix44.Identity;
            matrix.m00_ = 1f - s * (y * y + z * z); matrix.m01_ = s * (x * y - z * w); matrix.m02_ = s * (x * z + y * w);
            matrix.m10_ = s * (x * y + z * w); matrix.m11_ = 1f - s * (x * x + z * z); matrix.m12_ = s * (y * z - x * w);
            matrix.m20_ = s * (x * z - y * w); matrix.m21_ = s * (y * z + x * w); matrix.m22_ = 1f - s * (x * x + y * y);
            matrix.m03_ = position.x_; matrix.m13_ = position.y_; matrix.m23_ = position.z_;
        }

        /// <summary>
        /// OpenGL perspective projection; fovy in degrees.
        /// </summary>
        public static Matrix44 setPerspectiveM(float fovy, float aspect, float zNear, float zFar) {
            float f = 1f / (float)Math.Tan(fovy * Math.PI / 360.0), r = 1f / (zNear - zFar);
            var m = new Matrix44();
            m.m00_ = f / aspect;
            m.m11_ = f;
            m.m22_ = (zFar + zNear) * r;
            m.m23_ = 2f * zFar * zNear * r;
            m.m32_ = -1f;
            return m;
        }
    }
} // smartar
