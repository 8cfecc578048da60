/*
 * Poses the controller's camera and each TargetEffector object from per-frame recognition results.
 * Each Update queries a result for every TargetEffector. The first recognized one is pinned to the
 * world origin and the camera transform is posed from it, and each later recognized one is placed
 * relative to that camera. setPose converts an adjusted pose into Unity axes and scale.
 */
using UnityEngine;

public class SmartAREffector : MonoBehaviour
{
    [SerializeField] private float _transformScaleFactor = 100;
    [HideInInspector]
    public SmartARController smartARController_;
    private float nearClipPlane_;
    
    private Transform lastRecognizedCameraTransform_;
    int firstRecognizedIndex_ = -1;

    void Awake()
    {
        // Needs at least one SmartARController in the scene, because indexing an empty array
        // throws.
        smartARController_ = GameObject.FindObjectsOfType<SmartARController>()[0];
        // Positions are multiplied by this; the default factor of 100 gives 2000.
        nearClipPlane_ = 20 * _transformScaleFactor;
    }


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(smartARController_ == null) return;

        if (!smartARController_.enabled_) return;
        
        TargetEffector[] targets = GameObject.FindObjectsOfType<TargetEffector>();
        if (targets == null || targets.Length <= 0) return;

        firstRecognizedIndex_ = -1;
        for (int i = 0; i < targets.Length; ++i)
        {
            smartARController_.GetResult(targets[i].targetID, ref targets[i].result_);

            if (targets[i].result_.isRecognized_)
            {
                // The first recognized target anchors the world, so the camera moves rather than
                // the target.
                if (firstRecognizedIndex_ == -1)
                {
                    targets[i].transform.position = new Vector3(0, 0, 0);
                    targets[i].transform.rotation = Quaternion.identity;
                    firstRecognizedIndex_ = i;
                    
                    setPose(smartARController_.transform, targets[i].result_);
                }
                else
                {
                    // Scratch transform: it takes the camera pose relative to this target, inverts
                    // it against the real camera rotation, and is destroyed in the same frame.
                    Transform localCameraPos = new GameObject().transform;
                    setPose(localCameraPos, targets[i].result_);

                    localCameraPos.rotation =  smartARController_.transform.rotation * Quaternion.Inverse(localCameraPos.rotation);
                    localCameraPos.position = localCameraPos.rotation * localCameraPos.position;
                    
                    targets[i].transform.position = smartARController_.transform.position - localCameraPos.position;
                    targets[i].transform.rotation = localCameraPos.rotation;

                    Destroy(localCameraPos.gameObject);
                }
            }
        }
    }
    
    private void setPose(Transform transformObject, smartar.RecognitionResult result)
    {
        smartar.Vector3 landmarkPos = new smartar.Vector3();
        setPose(transformObject, result, landmarkPos);
    }
    
    public void setPose(Transform transformObject, smartar.RecognitionResult result, smartar.Vector3 landmarkPos)
    {
        smartar.Vector3 adjustPos;
        smartar.Quaternion adjustRot;
        
        smartARController_.adjustPose(result.position_, result.rotation_, out adjustPos, out adjustRot);

        // Starting from identity, a -90° turn about X and then the adjusted rotation, with y and z
        // swapped for Unity's axes, are applied around the origin.
        transformObject.rotation = Quaternion.identity;

        transformObject.RotateAround(Vector3.zero, Vector3.right, -90);

        Quaternion aRot = new Quaternion(adjustRot.x_, adjustRot.z_, adjustRot.y_, adjustRot.w_);
        float angle;
        Vector3 axis;
        aRot.ToAngleAxis(out angle, out axis);

        transformObject.RotateAround(Vector3.zero, axis, angle);
        
        // landmarkPos is zero when called from the two-argument overload. For example, an adjusted
        // (0.1, 0.2, 0.3) with factor 2000 gives (200, 600, 400).
        transformObject.position = new Vector3((adjustPos.x_ + landmarkPos.x_) * nearClipPlane_, (adjustPos.z_ + landmarkPos.z_) * nearClipPlane_, (adjustPos.y_ + landmarkPos.y_) * nearClipPlane_);
    }
}
