/*
 * Drives a native AR library from a Unity camera. It builds the library objects and a native
 * controller handle, runs recognition on optional worker threads, draws the camera image and
 * optional landmarks around each render, and returns per-target recognition results. The lifecycle
 * has two guarded pairs: DoCreate and DoDestroy (from Awake, restarts and OnDestroy) handle
 * everything except the camera, while DoEnable (retried every Update) and DoDisable open and close
 * the camera device. Settings objects are applied through the Config methods, which push only
 * values that differ from the stored ones unless creating. Every native call except doCreate
 * passes self_, so it must only happen between DoCreate and DoDestroy.
 */
using System;
using System.Runtime.InteropServices;
using System.Linq;
using System.Threading;
using UnityEngine;
using smartar;
using AOT;

// Use SmartARController to control smartar. SmartARController must be attached to the main camera.
public class SmartARController : MonoBehaviour
{
    /// <summary>
    /// One recognition target: fileName is the asset loaded in ConfigRecognizer, and id is the key
    /// GetResult matches, which resolves to the loaded target at the same array index.
    /// </summary>
    [Serializable]
    public class TargetEntry
    {
        public string fileName;
        public string id;
    }
    
    /// <summary>
    /// recognitionMode, sceneMappingInitMode and useWorkerThread are only read in DoCreate, so
    /// changes to them take effect only after a recreate such as reCreateController; the other
    /// fields are pushed to the recognizer by ConfigRecognizer.
    /// </summary>
    [Serializable]
    public class RecognizerSettings
    {
        public smartar.RecognitionMode recognitionMode;
        public smartar.SceneMappingInitMode sceneMappingInitMode;
        public TargetEntry[] targets = new TargetEntry[0];
        public int maxTargetsPerFrame = 1;
        public int maxTriangulateMasks;
        public smartar.DenseMapMode denseMapMode;
        public smartar.SearchPolicy searchPolicy = smartar.SearchPolicy.SEARCH_POLICY_PRECISIVE;
        public bool useWorkerThread = true;
    }

    /// <summary>
    /// A change to cameraId or videoImageSize made through the property reopens the camera. A
    /// videoImageSize with either component zero keeps the device's default size, and focusMode is
    /// applied only if the device reports it as supported.
    /// </summary>
    [Serializable]
    public class CameraDeviceSettings
    {
        public int cameraId;
        public UnityEngine.Vector2 videoImageSize = new UnityEngine.Vector2(0, 0);
        public smartar.FocusMode focusMode = smartar.FocusMode.FOCUS_MODE_CONTINUOUS_AUTO_VIDEO;
    }

    [Serializable]
    public class MiscSettings
    {
        /// <summary>
        /// When true, OnPreRender fetches the overall recognition result each frame and draws its
        /// node points, landmarks and initialization points.
        /// </summary>
        public bool showLandmarks;
    }
    
    [SerializeField]
    RecognizerSettings recognizerSettings = new RecognizerSettings();
    /// <summary>
    /// The setter does not assign the field directly: ConfigRecognizer compares against the current
    /// settings, pushes only changed values to recognizer_, then stores the new object, so
    /// recognizer_ must already exist.
    /// </summary>
    public RecognizerSettings recognizerSettings_
    {
        get
        {
            return recognizerSettings;
        }
        set
        {
            ConfigRecognizer(value, false);
        }
    }
    
    [SerializeField]
    CameraDeviceSettings cameraDeviceSettings = new CameraDeviceSettings();
    /// <summary>
    /// The setter goes through ConfigCameraDevice, which reopens the camera when id or size changes
    /// and otherwise updates the focus mode while enabled.
    /// </summary>
    public CameraDeviceSettings cameraDeviceSettings_
    {
        get
        {
            return cameraDeviceSettings;
        }
        set
        {
            ConfigCameraDevice(value, false);
        }
    }
    
    [SerializeField]
    MiscSettings miscSettings = new MiscSettings();
    public MiscSettings miscSettings_
    {
        get
        {
            return miscSettings;
        }
        set
        {
            ConfigMisc(value, false);
        }
    }

    /// <summary>
    /// Handle of the native controller returned by doCreate; it is zero before DoCreate and reset
    /// to zero by DoDestroy.
    /// </summary>
    System.IntPtr self_;

    [HideInInspector]
    public smartar.Smart smart_;
    [HideInInspector]
    public smartar.CameraDevice cameraDevice_;
    [HideInInspector]
    public smartar.SensorDevice sensorDevice_;
    [HideInInspector]
    public smartar.ScreenDevice screenDevice_;
    [HideInInspector]
    public smartar.CameraImageDrawer cameraImageDrawer_;
    [HideInInspector]
    public smartar.LandmarkDrawer landmarkDrawer_;
    [HideInInspector]
    public smartar.Recognizer recognizer_;
    [HideInInspector]
    public smartar.Target[] targets_;
    [HideInInspector]
    public bool isFlipX_;
    [HideInInspector]
    public bool isFlipY_;
    [HideInInspector]
    public smartar.Rotation cameraRotation_;
    /// <summary>
    /// Number of native recognition worker threads chosen in DoCreate (0, 1 or 2); it also sizes
    /// recogCountBuf_ and recogTimeBuf_.
    /// </summary>
    int numWorkerThreads_;
    Thread[] workerThreads_;
    bool isFront_; // is front camera
    /// <summary>
    /// Set at the end of DoCreate and cleared at the start of DoDestroy so each runs once per
    /// cycle; enabled_ plays the same role for DoEnable and DoDisable.
    /// </summary>
    bool started_;
    [HideInInspector]
    public bool enabled_;

    /// <summary>
    /// Write-only; forwards the masks and their count to the native controller, so value must be
    /// non-null because its Length is read.
    /// </summary>
    public  smartar.Triangle2[] triangulateMasks_
    {
        set
        {
            smartarSmartARControllerSetTriangulateMasks(self_, value, value.Length);
        }
    }
    
    /// <summary>
    /// Unmanaged arrays sized for the recognizer's maximum counts: allocated in DoCreate, lent to
    /// the native result call in OnPreRender and freed in DoDestroy.
    /// </summary>
    IntPtr landmarkBuffer_ = IntPtr.Zero;
    IntPtr nodePointBuffer_ = IntPtr.Zero;
    IntPtr initPointBuffer_ = IntPtr.Zero;

    /// <summary>
    /// Recognition flag from the latest GetResult call, whichever target that call queried.
    /// </summary>
    bool isRecognized_;
    
    /// <summary>
    /// Once set by loadSceneMap it stays set, so every later target reload in ConfigRecognizer
    /// reads sceneMapFilePath_ instead of the entries' file names.
    /// </summary>
    [HideInInspector]
    public bool isLoadSceneMap_;
    [HideInInspector]
    String sceneMapFilePath_;

    public bool isLastRecognized() {
        return isRecognized_;
    }

    /// <summary>
    /// drawTimeSec_ accumulates, over all frames, the real time between OnPreRender and
    /// OnPostRender; drawStartTimeSec_ holds the current frame's start.
    /// </summary>
    float drawTimeSec_;
    float drawStartTimeSec_;

    ulong[] recogCountBuf_;
    ulong[] recogTimeBuf_;

    public ulong cameraFrameCount_
    {
        get
        {
            return smartarSmartARControllerGetCameraFrameCount(self_);
        }
    }

	/// <summary>
	/// Refills the same array on each call with one count per worker thread index, so a caller
	/// holding an earlier result sees it overwritten; with no worker threads the array is empty.
	/// </summary>
	public ulong[] recogCount_
	{
		get
		{
            for (int i = 0; i < recogCountBuf_.Length; ++i)
            {
                recogCountBuf_[i] = smartarSmartARControllerGetRecogCount(self_, i);
            }
			return recogCountBuf_;
		}
	}

	/// <summary>
	/// Same pattern as recogCount_, reading the native per-thread recognition time into the reused
	/// array.
	/// </summary>
	public ulong[] recogTime_
	{
		get
		{
            for (int i = 0; i < recogTimeBuf_.Length; ++i)
            {
                recogTimeBuf_[i] = smartarSmartARControllerGetRecogTime(self_, i);
            }
			return recogTimeBuf_;
		}
	}
    
    public ulong drawCount_
    {
        get
        {
            return (ulong)Time.renderedFrameCount;
        }
    }
    
    /// <summary>
    /// Total accumulated draw time in whole milliseconds, truncated: 1.2345 s becomes 1234.
    /// </summary>
    public ulong drawTime_
    {
        get
        {
            return (ulong)(drawTimeSec_ * 1000);
        }
    }

    /// <summary>
    /// When creating is true, every value is pushed to the recognizer; otherwise only values that
    /// differ from the stored recognizerSettings are pushed. The new object is stored last, so all
    /// comparisons use the old values.
    /// </summary>
    void ConfigRecognizer(RecognizerSettings newSettings, bool creating)
    {
        if (creating || newSettings.maxTargetsPerFrame != recognizerSettings.maxTargetsPerFrame)
        {
            recognizer_.SetMaxTargetsPerFrame(newSettings.maxTargetsPerFrame);
        }
        if (creating || newSettings.searchPolicy != recognizerSettings.searchPolicy)
        {
            recognizer_.SetSearchPolicy(newSettings.searchPolicy);
        }
        if (creating || newSettings.maxTriangulateMasks != recognizerSettings.maxTriangulateMasks)
        {
            recognizer_.SetMaxTriangulateMasks(newSettings.maxTriangulateMasks);
        }
        if (creating || newSettings.denseMapMode != recognizerSettings.denseMapMode)
        {
            recognizer_.SetDenseMapMode(newSettings.denseMapMode);
        }
        if (creating || !newSettings.targets.SequenceEqual(recognizerSettings.targets))
        {
            // The new targets are built and handed to the recognizer before the old ones are
            // disposed, so the recognizer never holds disposed targets.
            var oldTargets = targets_;
            targets_ = new smartar.Target[newSettings.targets.Length];
            for (int i = 0, size = newSettings.targets.Length; i < size; ++i)
            {
                String fileName = newSettings.targets[i].fileName;
                // In scene-map-load mode each entry loads the same file at sceneMapFilePath_ as a
                // scene map, ignoring the entry's file name.
                if (isLoadSceneMap_)
                {
                    smartar.FileStreamIn streamIn = new smartar.FileStreamIn (smart_, sceneMapFilePath_);
                    targets_[i] = new smartar.SceneMapTarget(smart_, streamIn);
                    streamIn.Close();
                }
                else
                {
                    // Case-sensitive suffix check: "poster.v9" is loaded as "poster.v9.dic". The
                    // ".map" check below ignores case.
                    if (fileName.EndsWith(".v9"))
                    {
                        fileName += ".dic";
                    }
                    smartar.AssetStreamIn streamIn = new smartar.AssetStreamIn(smart_, fileName);
                    if (fileName.EndsWith(".map",StringComparison.OrdinalIgnoreCase))
                    {
                        targets_[i] = new smartar.SceneMapTarget(smart_, streamIn);
                    }
                    else
                    {
                        targets_[i] = new smartar.LearnedImageTarget(smart_, streamIn);
                    }
                    streamIn.Close();
                }
            }
            // The order of targets_ matches recognizerSettings.targets, which GetResult relies on
            // to map an id to a loaded target.
            recognizer_.SetTargets(targets_);
            if (oldTargets != null)
            {
                for (int i = 0, size = oldTargets.Length; i < size; ++i)
                {
                    oldTargets[i].Dispose();
                }
            }
        }
        
        recognizerSettings = newSettings;
    }
    
    /// <summary>
    /// An id or size change made outside creation needs a fresh CameraDevice, so the camera is
    /// disabled and re-enabled if it is currently enabled. While disabled, the new settings are
    /// only stored and take effect at the next DoEnable. Focus mode is applied when creating, or
    /// when it changes while enabled.
    /// </summary>
    void ConfigCameraDevice(CameraDeviceSettings newSettings, bool creating)
    {
        if (!creating && (newSettings.cameraId != cameraDeviceSettings.cameraId || newSettings.videoImageSize != cameraDeviceSettings.videoImageSize))
        {
            cameraDeviceSettings = newSettings;
            if (enabled_)
            {
                DoDisable();
                DoEnable();
            }
        }
        else
        {
            if (creating || (enabled_ && newSettings.focusMode != cameraDeviceSettings.focusMode))
            {
                // Up to 32 supported modes are read, and only the first numSupported are valid. An
                // unsupported mode is silently not applied, yet it is still stored in the
                // settings.
                var supportedModes = new smartar.FocusMode[32];
                var numSupported = cameraDevice_.GetSupportedFocusMode(supportedModes);
                supportedModes = supportedModes.Take(numSupported).ToArray();
                if (supportedModes.Contains(newSettings.focusMode))
                {
                    cameraDevice_.SetFocusMode(newSettings.focusMode);
                }
            }
            cameraDeviceSettings = newSettings;
        }
    }
    
    void ConfigMisc(MiscSettings newSettings, bool creating)
    {
        miscSettings = newSettings;
    }
    
    /// <summary>
    /// Passed by reference to native doCreate; as a C# struct it uses sequential layout, so its
    /// field order must match the native side.
    /// </summary>
    private struct CreateParam
    {
        public System.IntPtr smart_;
        public System.IntPtr sensorDevice_;
        public System.IntPtr screenDevice_;
        public System.IntPtr recognizer_;
        public System.IntPtr cameraImageDrawer_;
    };
    
    [DllImport("smartar", EntryPoint = "smartar_SmartARController_doCreate")]
    static extern System.IntPtr smartarSmartARControllerDoCreate(ref CreateParam param, bool workerThreadEnabled);
    
    /// <summary>
    /// Order matters: smart_ is created first because every other object is built on it, and
    /// ConfigRecognizer runs as soon as the recognizer exists. The camera is not opened here; that
    /// waits for DoEnable.
    /// </summary>
    void DoCreate()
    {
        if (started_) return;

        smart_ = new smartar.Smart();

        cameraImageDrawer_ = new smartar.CameraImageDrawer(smart_);
        landmarkDrawer_ = new smartar.LandmarkDrawer(smart_);
        recognizer_ = new smartar.Recognizer(smart_, recognizerSettings.recognitionMode, recognizerSettings.sceneMappingInitMode);
        ConfigRecognizer(recognizerSettings, true);

        sensorDevice_ = new smartar.SensorDevice(smart_);
        var sensorInfo = new smartar.SensorDeviceInfo();
        sensorDevice_.GetDeviceInfo(sensorInfo);
        recognizer_.SetSensorDeviceInfo(sensorInfo);

        screenDevice_ = new smartar.ScreenDevice(smart_);


        // Worker threads need a multi-core device and useWorkerThread. Target-tracking mode gets
        // two threads, and any other mode gets one.
        if (smartar.Utility.isMultiCore() && recognizerSettings.useWorkerThread)
        {
            bool needSensorTracker = recognizerSettings.recognitionMode == smartar.RecognitionMode.RECOGNITION_MODE_TARGET_TRACKING;
            numWorkerThreads_ = needSensorTracker ? 2 : 1;
        }
        else
        {
            numWorkerThreads_ = 0;
        }

        CreateParam param;
        param.smart_ = smart_.self_;
        param.sensorDevice_ = sensorDevice_.self_;
        param.screenDevice_ = screenDevice_.self_;
        param.recognizer_ = recognizer_.self_;
        param.cameraImageDrawer_ = cameraImageDrawer_.self_;

        // The flag tells the native controller whether recognition runs on worker threads.
        self_ = smartarSmartARControllerDoCreate(ref param, numWorkerThreads_ > 0);

        landmarkBuffer_ = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Landmark)) * smartar.Recognizer.MAX_NUM_LANDMARKS);
        nodePointBuffer_ = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(NodePoint)) * smartar.Recognizer.MAX_NUM_NODE_POINTS);
        initPointBuffer_ = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(InitPoint)) * smartar.Recognizer.MAX_NUM_INITIALIZATION_POINTS);

        // Sized by thread count, so recogCount_ and recogTime_ return empty arrays when no worker
        // threads run.
        recogCountBuf_ = new ulong[numWorkerThreads_];
        recogTimeBuf_ = new ulong[numWorkerThreads_];

        if (numWorkerThreads_ > 0)
        {
            workerThreads_ = new Thread[numWorkerThreads_];
            for (int i = 0; i < numWorkerThreads_; ++i)
            {
                // Each thread stays inside the native worker loop until DoDestroy calls
                // finishWorkerThread. The lambda reads self_ when it runs, after self_ is assigned
                // above.
                Thread thread = new Thread(() =>
                {
                    smartarSmartARControllerRunWorkerThread(self_);
                });
                thread.Start();
                workerThreads_[i] = thread;
            }
        }
        else
        {
            workerThreads_ = null;
        }
        
        started_ = true;
    }
    
     /// <summary>
     /// Called from Update every frame and returns at once while enabled, so after a pause or
     /// disable the camera reopens on the next Update. Camera info reaches the recognizer and the
     /// native controller before any device starts.
     /// </summary>
     void DoEnable() {
        if (enabled_) return;

        cameraDevice_ = new smartar.CameraDevice(smart_, cameraDeviceSettings.cameraId);
        cameraDevice_.GetRotation(out cameraRotation_);

        // check if this camera is front facing camera
        int frontCameraId;
        smartar.CameraDevice.GetDefaultCameraId(smart_, smartar.Facing.FACING_FRONT, out frontCameraId);
        // GetDefaultCameraId yields -1 when there is no front camera, which makes isFront_ false.
        isFront_ = frontCameraId != -1 && cameraDeviceSettings.cameraId == frontCameraId;
        if (cameraDeviceSettings.videoImageSize.x != 0 && cameraDeviceSettings.videoImageSize.y != 0)
        {
            cameraDevice_.SetVideoImageSize((int)cameraDeviceSettings.videoImageSize.x, (int)cameraDeviceSettings.videoImageSize.y);
        }
        ConfigCameraDevice(cameraDeviceSettings, true);
        
        // adjust camera image
        isFlipX_ = false;
        isFlipY_ = false;
		// Front camera images are mirrored by the drawer: rotation 0 or 90 flips the X axis, and
		// any other rotation flips the Y axis. adjustPose applies the same flags to poses.
		if (isFront_)
        {
			if(smartar.Rotation.ROTATION_0 == cameraRotation_ || smartar.Rotation.ROTATION_90 == cameraRotation_)
			{
				isFlipX_ = true;
			}
			else
			{
		        isFlipY_ = true;
			}
		}
        cameraImageDrawer_.SetFlipX(isFlipX_);
        cameraImageDrawer_.SetFlipY(isFlipY_);
        
        var deviceInfo = new smartar.CameraDeviceInfo();
        cameraDevice_.GetDeviceInfo(deviceInfo);
        recognizer_.SetCameraDeviceInfo(deviceInfo);
        
        // The native controller receives the new camera handle before the drawers and devices
        // start.
        smartarSmartARControllerDoEnable(self_, cameraDevice_.self_);

        cameraImageDrawer_.Start();
        landmarkDrawer_.Start();
        cameraDevice_.Start();
        sensorDevice_.Start();

        // make default camera clear and draw in OnPostRender.
        // attach this script to main camera.
        if (camera.clearFlags != CameraClearFlags.Depth && camera.clearFlags != CameraClearFlags.Nothing)
        {
            camera.clearFlags = CameraClearFlags.Depth;
        }

        enabled_ = true;
    }

    /// <summary>
    /// enabled_ is cleared first, so a repeated call is a no-op. Devices stop in the reverse of
    /// their start order, and the recognizer is reset before the native disable. The camera device
    /// is disposed here and rebuilt by the next DoEnable.
    /// </summary>
    void DoDisable()
    {
        if (!enabled_) return;

        enabled_ = false;

        sensorDevice_.Stop();
        cameraDevice_.Stop();
        landmarkDrawer_.Stop();
        cameraImageDrawer_.Stop();
        recognizer_.Reset();

        smartarSmartARControllerDoDisable(self_);

        cameraDevice_.Dispose();
    }
    
    /// <summary>
    /// Worker threads are told to finish and are joined before anything they use is freed. The
    /// recognizer's targets are cleared before the targets are disposed, and smart_ is disposed
    /// last because every other object was built on it.
    /// </summary>
    void DoDestroy()
    {
        if (!started_) return;
        
        started_ = false;

        if (numWorkerThreads_ > 0)
        {
            smartarSmartARControllerFinishWorkerThread(self_);
            for (int i = 0; i < numWorkerThreads_; ++i)
            {
                workerThreads_[i].Join();
            }
        }

        recognizer_.SetTargets(null);

        Marshal.FreeCoTaskMem(landmarkBuffer_);
        landmarkBuffer_ = IntPtr.Zero;
        Marshal.FreeCoTaskMem(nodePointBuffer_);
        nodePointBuffer_ = IntPtr.Zero;
        Marshal.FreeCoTaskMem(initPointBuffer_);
        initPointBuffer_ = IntPtr.Zero;

        smartarSmartARControllerDoDestroy(self_);
        self_ = IntPtr.Zero;
        
        screenDevice_.Dispose();
        sensorDevice_.Dispose();
        recognizer_.Dispose();
        for (int i = 0, size = targets_.Length; i < size; ++i)
        {
            targets_[i].Dispose();
        }
        cameraImageDrawer_.Dispose();
        landmarkDrawer_.Dispose();
        smart_.Dispose();

    }

    /// <summary>
    /// Rebuilds everything with the current settings. The camera is not reopened here but by the
    /// next Update's DoEnable.
    /// </summary>
    public void restartController()
    {
        DoDisable();
        DoDestroy();
        DoCreate();
    }

    /// <summary>
    /// Use this to change recognitionMode or sceneMappingInitMode, which only DoCreate reads.
    /// </summary>
    public void reCreateController(smartar.RecognitionMode recognitionMode, smartar.SceneMappingInitMode sceneMappingInitMode = smartar.SceneMappingInitMode.SCENE_MAPPING_INIT_MODE_TARGET)
    {
        DoDisable();
        DoDestroy();
        recognizerSettings.recognitionMode = recognitionMode;
        recognizerSettings.sceneMappingInitMode = sceneMappingInitMode;
        DoCreate();
    }
    
    /// <summary>
    /// Switches to scene mapping initialized from a target and keeps at most the first target
    /// entry; an empty list stays empty, so nothing is loaded. It then restarts so that
    /// ConfigRecognizer loads the map file into that slot.
    /// </summary>
    public void loadSceneMap(String filePath)
    {
        recognizerSettings.recognitionMode = smartar.RecognitionMode.RECOGNITION_MODE_SCENE_MAPPING;
        recognizerSettings.sceneMappingInitMode = smartar.SceneMappingInitMode.SCENE_MAPPING_INIT_MODE_TARGET;
        recognizerSettings.targets = recognizerSettings.targets.Take(1).ToArray();
        sceneMapFilePath_ = filePath;
        isLoadSceneMap_ = true;
        restartController();
    }

    // Use this for initialization
    void                Awake()
    {
            DoCreate();
    }

    // Use this for initialization
    void                Start()
    {
        // This script must be attached to a Unity camera.
        GL.IssuePluginEvent(0);
    }

    void                OnEnable()
    {
    }

    /// <summary>
    /// Only disables the camera; the native objects remain until OnDestroy.
    /// </summary>
    void                OnDisable()
    {
        DoDisable();
    }
    
    void                OnDestroy()
    {
        DoDisable();
        DoDestroy();
    }
    
    void                OnApplicationFocus(bool focus)
    {
    }

    /// <summary>
    /// Disables on both pause and resume; after a resume, Update re-enables.
    /// </summary>
    void                OnApplicationPause(bool pause)
    {
        DoDisable();
    }
    
    void                OnApplicationQuit()
    {
        DoDisable();
        DoDestroy();
    }

    // Update is called once per frame
    void                Update()
    {
        // No-op when already enabled.
        DoEnable();
            
        // update camera fov
        camera.fieldOfView = smartarSmartARControllerGetFovy(self_);
    }
    
    /// <summary>
    /// The timing start is recorded first, and native drawing happens before Unity renders the
    /// scene.
    /// </summary>
    void                OnPreRender()
    {
        drawStartTimeSec_ = Time.realtimeSinceStartup;

        GL.IssuePluginEvent(0);
        
        smartarSmartARControllerDoDraw(self_, Screen.width, Screen.height);
        
        // The result borrows the preallocated unmanaged buffers with their capacities, so the
        // native call fills them without allocating. GetResult(null) asks for the overall result
        // rather than a specific target's.
        if (miscSettings.showLandmarks)
        {
            smartar.RecognitionResult result = new smartar.RecognitionResult();
            result.maxLandmarks_ = smartar.Recognizer.MAX_NUM_LANDMARKS;
            result.landmarks_ = landmarkBuffer_;
            result.maxNodePoints_ = smartar.Recognizer.MAX_NUM_NODE_POINTS;
            result.nodePoints_ = nodePointBuffer_;
            result.maxInitPoints_ = smartar.Recognizer.MAX_NUM_INITIALIZATION_POINTS;
            result.initPoints_ = initPointBuffer_;

            GetResult(null, ref result);

            smartar.Vector3 rpos = new smartar.Vector3();
            smartar.Quaternion rrot = new smartar.Quaternion();
            // The natively adjusted pose becomes a matrix and is combined with a perspective
            // projection built from the camera's field of view, the screen aspect, near 0.01 and
            // far 100.
            smartarSmartARControllerAdjustPose(self_, ref result.position_, ref result.rotation_, out rpos, out rrot);
            
            smartar.Matrix44 rigidMatrix = new smartar.Matrix44();
            smartar.Utility.convertPose2Matrix(rpos, rrot, out rigidMatrix);
            
            smartar.Matrix44 projectionMatrix = smartar.Utility.setPerspectiveM(camera.fieldOfView, (float)Screen.width/Screen.height, 0.01f, 100f);
            
            landmarkDrawer_.DrawNodePoints(projectionMatrix * rigidMatrix, result.nodePoints_, result.numNodePoints_);
            landmarkDrawer_.DrawLandmarks(projectionMatrix * rigidMatrix, result.landmarks_, result.numLandmarks_);


            // Initialization points use their own native matrix instead of the pose.
            smartar.Matrix44 initPointMatrix = smartarSmartARControllerGetInitPointMatrix(self_);
            landmarkDrawer_.DrawInitPoints(initPointMatrix, result.initPoints_, result.numInitPoints_);
        }
		// Resets Unity's cached GL state after the native drawing has changed it.
		GL.InvalidateState();
    }
    
    void                OnPostRender()
    {
        smartarSmartARControllerDoEndFrame(self_);

        // Adds this frame's render time: a start at 10.00 s and an end at 10.02 s add 0.02 s.
        drawTimeSec_ += Time.realtimeSinceStartup - drawStartTimeSec_;
    }
    
    /// <summary>
    /// Scene mapping that is not initialized from a target allows only one target entry, so extras
    /// are dropped. The array is assigned on the settings object obtained through the getter, so
    /// the property setter and ConfigRecognizer are not invoked.
    /// </summary>
    void                OnValidate()
    {
        bool needSingleTarget = recognizerSettings_.recognitionMode == smartar.RecognitionMode.RECOGNITION_MODE_SCENE_MAPPING
            && recognizerSettings_.sceneMappingInitMode != smartar.SceneMappingInitMode.SCENE_MAPPING_INIT_MODE_TARGET;
        if (needSingleTarget && 0 < recognizerSettings_.targets.Length)
        {
            recognizerSettings_.targets = new TargetEntry[] { recognizerSettings_.targets[0] };
        }
    }
    
    [DllImport("smartar", EntryPoint = "smartar_SmartARController_getResult")]
    static extern int smartarSmartARControllerGetResult(System.IntPtr self, System.IntPtr target, ref smartar.RecognitionResult result);

    /// <summary>
    /// A null or empty id asks the native side for the overall result, with a zero target.
    /// Otherwise the first entry whose id matches exactly selects the loaded target at the same
    /// index. An unknown id resets result to a default value and returns a fixed error code. Every
    /// path updates isRecognized_.
    /// </summary>
    public int GetResult(string id, ref smartar.RecognitionResult result)
    {
        int ret = -1;
        if (id == null || id.Equals(string.Empty))
        {
            ret = smartarSmartARControllerGetResult(self_, System.IntPtr.Zero, ref result);
            isRecognized_ = result.isRecognized_;
            return ret;
        }
        for (int i = 0, numTargets = recognizerSettings.targets.Length; i < numTargets; ++i)
        {
            if (string.Compare(recognizerSettings.targets[i].id, id) == 0)
            {
                ret = smartarSmartARControllerGetResult(self_, targets_[i].self_, ref result);
                isRecognized_ = result.isRecognized_;
                return ret;
            }
        }
        result = new smartar.RecognitionResult();
        isRecognized_ = result.isRecognized_;
        return -2138308603;
    }

    // Adjust a recognition result to fit to the current screen size and the orientation of the camera.
    public void adjustPose(smartar.Vector3 srcPosition, smartar.Quaternion srcRotation, out smartar.Vector3 rotPosition, out smartar.Quaternion rotRotation)
    {
        smartar.Rotation screenRotation;
        screenDevice_.GetRotation(out screenRotation);

        // Camera rotation relative to the screen, treating the enum's integer values as degrees:
        // camera 90 and screen 270 give -180, and (-180 + 360) % 360 = 180.
        int delta = (int)cameraRotation_ - (int)screenRotation;
        smartar.Rotation deltaRotation = (smartar.Rotation)((delta + 360) % 360);

        rotPosition = srcPosition;
        rotRotation = srcRotation;

        // flip
        if (isFlipX_)
        {
            // Mirroring the X axis negates the x position and the rotation's y and z components;
            // the Y flip below does the same for y, with x and z.
            rotPosition.x_ = -rotPosition.x_;
            rotRotation.y_ = -rotRotation.y_;
            rotRotation.z_ = -rotRotation.z_;
        }
        if (isFlipY_)
        {
            rotPosition.y_ = -rotPosition.y_;
            rotRotation.x_ = -rotRotation.x_;
            rotRotation.z_ = -rotRotation.z_;
        }

        // rotate
        if (deltaRotation != smartar.Rotation.ROTATION_0)
        {
            float angle;
            switch (deltaRotation)
            {
                // Quaternions use half the rotation angle, so 90° becomes PI/4 in the quaternion
                // (0, sin, 0, cos) about Unity's Y axis.
                case smartar.Rotation.ROTATION_90: angle = Mathf.PI / 4; break;
                case smartar.Rotation.ROTATION_180: angle = Mathf.PI / 2; break;
                case smartar.Rotation.ROTATION_270: angle = 3 * Mathf.PI / 4; break;
                default: throw new System.InvalidOperationException("unexpected value: " + deltaRotation);
            }
            // y and z are swapped when converting to a Unity quaternion and swapped back after the
            // multiply, so the turn is about this library's z axis.
            UnityEngine.Quaternion q = new UnityEngine.Quaternion(rotRotation.x_, rotRotation.z_, rotRotation.y_, rotRotation.w_);
            UnityEngine.Quaternion rq = new UnityEngine.Quaternion(0, Mathf.Sin(angle), 0, Mathf.Cos(angle));
            q *= rq;
            rotRotation.x_ = q.x;
            rotRotation.y_ = q.z;
            rotRotation.z_ = q.y;
            rotRotation.w_ = q.w;
        }
    }
    
    [DllImport("smartar", EntryPoint = "smartar_SmartARController_doEndFrame")]
    static extern int smartarSmartARControllerDoEndFrame(System.IntPtr self);

    [DllImport("smartar", EntryPoint = "smartar_SmartARController_doDisable")]
    static extern int smartarSmartARControllerDoDisable(System.IntPtr self);
    
    [DllImport("smartar", EntryPoint = "smartar_SmartARController_doDestroy")]
    static extern void smartarSmartARControllerDoDestroy(System.IntPtr self);

    [DllImport("smartar", EntryPoint = "smartar_SmartARController_doDraw")]
    static extern int smartarSmartARControllerDoDraw(System.IntPtr self, int width, int height);

    [DllImport("smartar", EntryPoint = "smartar_SmartARController_doEnable")]
    static extern int smartarSmartARControllerDoEnable(System.IntPtr self, System.IntPtr cameraDevice);

    [DllImport("smartar", EntryPoint = "smartar_SmartARController_getFovy")]
    static extern float smartarSmartARControllerGetFovy(System.IntPtr self);

    [DllImport("smartar", EntryPoint = "smartar_SmartARController_getInitPointMatrix")]
    static extern Matrix44 smartarSmartARControllerGetInitPointMatrix(System.IntPtr self);
    
    [DllImport("smartar", EntryPoint = "smartar_SmartARController_adjustPose")]
    static extern void smartarSmartARControllerAdjustPose(System.IntPtr self,
        ref smartar.Vector3 fromPosition, ref smartar.Quaternion fromRotation, out smartar.Vector3 toPosition, out smartar.Quaternion toRotation);

    [DllImport("smartar", EntryPoint = "smartar_SmartARController_runWorkerThread")]
    static extern void smartarSmartARControllerRunWorkerThread(System.IntPtr self);

    [DllImport("smartar", EntryPoint = "smartar_SmartARController_finishWorkerThread")]
    static extern void smartarSmartARControllerFinishWorkerThread(System.IntPtr self);
	
	[DllImport("smartar", EntryPoint = "smartar_SmartARController_getCameraFrameCount")]
	static extern ulong smartarSmartARControllerGetCameraFrameCount(System.IntPtr self);
    
    [DllImport("smartar", EntryPoint = "smartar_SmartARController_getRecogCount")]
    static extern ulong smartarSmartARControllerGetRecogCount(System.IntPtr self, int index);
    
    [DllImport("smartar", EntryPoint = "smartar_SmartARController_getRecogTime")]
    static extern ulong smartarSmartARControllerGetRecogTime(System.IntPtr self, int index);
    
    [DllImport("smartar", EntryPoint = "smartar_SmartARController_setTriangulateMasks")]
    static extern void smartarSmartARControllerSetTriangulateMasks(System.IntPtr self, [MarshalAs(UnmanagedType.LPArray)] smartar.Triangle2[] masks, int numMasks);
    
    [DllImport("smartar", EntryPoint = "smartar_SmartARController_getImage")]
    static extern void smartarSmartARControllerGetImage(System.IntPtr self, System.IntPtr image, out ulong timestamp);

    /// <summary>
    /// Copies the native controller's current camera image into the caller's buffer and returns its
    /// timestamp.
    /// </summary>
    public void getImage(System.IntPtr image, out ulong timestamp)
    {
        smartarSmartARControllerGetImage(self_, image, out timestamp);

    }

    /// <summary>
    /// The same native value that Update assigns to camera.fieldOfView.
    /// </summary>
    public float getFovyFromSmartAR()
    {
        return smartarSmartARControllerGetFovy(self_);
    }
}
