/*
 * Moves this GameObject's transform to the pose SmartAR reports for targetID. Awake allocates
 * unmanaged buffers. Start, and each OnGUI call until a controller is found, finds a
 * SmartARController and builds a RecognitionResult that points at those buffers. Update polls the
 * controller each frame and applies the pose only when the target is recognized. OnDestroy and
 * OnApplicationQuit both free the buffers.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using smartar;

public class CameraEffector : MonoBehaviour
{
    public string targetID;

    private SmartARController smartARController_;
    private RecognitionResult result_;
    /// <summary>
    /// Scale for pose positions, set in Start to the main camera's near clip distance times 1000; a
    /// near plane of 0.3 gives 300.
    /// </summary>
    private float nearClipPlane_;

    // landmarkArray_の生成用バッファ
    private System.IntPtr landmarkBuffer_ = System.IntPtr.Zero;

    // initPointArray_の生成用バッファ
    private System.IntPtr initPointBuffer_ = System.IntPtr.Zero;

    // 生成
    void DoCreate()
    {
        // Both buffers are allocated and freed together, so checking one of them is enough.
        if (landmarkBuffer_ != System.IntPtr.Zero)
        {
            return;
        }

        // バッファを確保
        landmarkBuffer_ = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Landmark)) * Recognizer.MAX_NUM_LANDMARKS);
        initPointBuffer_ = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(InitPoint)) * Recognizer.MAX_NUM_INITIALIZATION_POINTS);
    }

	// 初期化
	void DoEnable()
	{
        // SmartARControllerを取得
        if (smartARController_ != null)
        {
            return;
        }

        // Takes the first controller found; if there is none, the field stays null, Update does
        // nothing and OnGUI tries again.
        var controllers = (SmartARController[])FindObjectsOfType(typeof(SmartARController));
        if (controllers != null && controllers.Length > 0)
        {
            smartARController_ = controllers[0];
        }

        // パラメータを初期化
        result_ = new RecognitionResult();
        // result_ borrows the buffers from DoCreate, so Awake must run first; the max fields match
        // the sizes allocated there.
        result_.maxLandmarks_ = Recognizer.MAX_NUM_LANDMARKS;
        result_.landmarks_ = landmarkBuffer_;
        result_.maxInitPoints_ = Recognizer.MAX_NUM_INITIALIZATION_POINTS;
        result_.initPoints_ = initPointBuffer_;
	}

    // 破棄
    void DoDestroy()
    {
        // Both OnDestroy and OnApplicationQuit call this; resetting the pointers turns the second
        // call into a no-op.
        if (landmarkBuffer_ == System.IntPtr.Zero)
        {
            return;
        }

        // バッファを解放
        Marshal.FreeCoTaskMem(landmarkBuffer_);
        landmarkBuffer_ = System.IntPtr.Zero;

        Marshal.FreeCoTaskMem(initPointBuffer_);
        initPointBuffer_ = System.IntPtr.Zero;
    }
    
    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        DoCreate();
    }

    // Start is called just before any of the Update methods is called the first time.
    void Start()
    {
        DoEnable();
        nearClipPlane_ = Camera.main.nearClipPlane * 1000f;
    }

    // OnDestroy is called when the MonoBehaviour will be destroyed.
    void OnDestroy()
    {
        DoDestroy();
    }

    // OnApplicationQuit is called before the application is closed.
    void OnApplicationQuit()
    {
        DoDestroy();
    }

    // Update is called every frame, if the MonoBehaviour is enabled.
    void Update()
    {
        if (smartARController_ == null)
        {
            return;
        }

        if (smartARController_.enabled_ == false)
        {
            return;
        }

        smartARController_.GetResult(targetID, ref result_);

        if (result_.isRecognized_)
        {
            setPose(transform, result_);
        }
    }

	// OnGUI is called for rendering and handling GUI events.
	void OnGUI()
	{
        // Runs on every GUI event; once a controller is set, DoEnable returns at once.
        DoEnable();
	}

	// カメラにポーズを設定
    void setPose(Transform transformObject, RecognitionResult result)
    {
        smartar.Vector3 landmarkPos;
        landmarkPos.x_ = 0f;
        landmarkPos.y_ = 0f;
        landmarkPos.z_ = 0f;

        setPose(transformObject, result, landmarkPos);
    }

    public void setPose(Transform transformObject, RecognitionResult result, smartar.Vector3 landmarkPos)
    {
        smartar.Vector3 position;
        smartar.Quaternion rotation;
        smartARController_.adjustPose(result.position_, result.rotation_, out position, out rotation);

        // The rotation is rebuilt from identity on each call: first -90 degrees about world X,
        // then the adjusted rotation, so rotations do not build up across frames.
        transformObject.rotation = UnityEngine.Quaternion.identity;
        transformObject.RotateAround(UnityEngine.Vector3.zero, UnityEngine.Vector3.right, -90f);

        UnityEngine.Quaternion inverseRot = new UnityEngine.Quaternion(rotation.x_, rotation.z_, rotation.y_, rotation.w_);
        float angle;
        UnityEngine.Vector3 axis;
        inverseRot.ToAngleAxis(out angle, out axis);
        // RotateAround about the origin also moves the position, so the position must be assigned
        // after it.
        transformObject.RotateAround(UnityEngine.Vector3.zero, axis, angle);

        // y and z are swapped as in the quaternion; with nearClipPlane_ 300 and position (0.001,
        // 0.002, 0.003), this gives (0.3, 0.9, 0.6).
        transformObject.position = new UnityEngine.Vector3((position.x_ + landmarkPos.x_) * nearClipPlane_,
                                                        (position.z_ + landmarkPos.z_) * nearClipPlane_,
                                                        (position.y_ + landmarkPos.y_) * nearClipPlane_);
    }
}
