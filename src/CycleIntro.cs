/*
 * Plays a camera intro along a spline, then hands the camera to the cycle controller and tweens it
 * into its follow offset. Awake saves the camera's starting pose. Reset restores that pose and
 * stops the spline, and StartIntro sets the spline moving. Update attaches the avatar partway
 * along the spline and reparents the camera at the spline's end.
 */
using UnityEngine;

public class CycleIntro : MonoBehaviour
{
    public void Awake()
    {
        mIntroSpline = _Camera.GetComponent<SplineControl>();

        // Cached once so Reset can return the camera to this world pose when the intro is
        // replayed.
        mPosition = _Camera.position;
        mRotation = _Camera.rotation;
    }

    public void Reset()
    {
        enabled = true;
        // Unparent first so the restored position and rotation are in world space rather than
        // relative to the cycle.
        _Camera.parent = null;
        _Camera.position = mPosition;
        _Camera.rotation = mRotation;
        mIntroSpline.enabled = true;
        mAvatarAttached = false;
        mTweenTime = 0.0f;
        mTweenCamera = false;
        // A speed of zero holds the spline still until StartIntro runs.
        mIntroSpline.Speed = 0.0f;
        mIntroSpline.CurrentPos = 0.0f;
        mIntroSpline.mEndReached = false;
    }

    public void StartIntro()
    {
        mIntroSpline.Speed = _Speed;
    }

    public void Update()
    {
        // The flag makes the attach, the speed change and the unpause happen only once per run.
        if (!mAvatarAttached && mIntroSpline.CurrentPos > _CameraAttachSplinePos)
        {
            mAvatarAttached = true;

            CycleGameManager.pInstance._CycleController.AttachAvatar();
            CycleGameManager.pInstance._CycleController.Speed = _CameraAttachSplineSpeed;
            CycleGameManager.pInstance.PauseGame(false);
        }

        if (mIntroSpline.mEndReached)
        {
            _Camera.parent = CycleGameManager.pInstance._CycleController.transform;
            CycleGameManager.pInstance._CycleController._Camera = _Camera;
            mIntroSpline.enabled = false;
            mTweenCamera = true;
            mTweenStartPos = _Camera.localPosition;
        }

        if (mTweenCamera)
        {
            mTweenTime += Time.deltaTime;

            // The 0.4 factor reaches 1 at 2.5 seconds, so the camera reaches the offset just as
            // the tween stops; at 1.25 seconds it is halfway there.
            _Camera.localPosition = Vector3.Lerp(mTweenStartPos, CycleGameManager.pInstance._CycleController._CameraOffset,
                    mTweenTime * 0.4f);

            if (mTweenTime >= 2.5f)
            {
                mTweenCamera = false;
                enabled = false;
            }
        }
    }

    public Transform _Camera;
    public float _Speed;
    public float _CameraAttachSplinePos;
    public float _CameraAttachSplineSpeed;

    Vector3 mPosition;
    Quaternion mRotation;
    SplineControl mIntroSpline;
    bool mAvatarAttached = false;
    bool mTweenCamera = false;
    float mTweenTime = 0.0f;
    Vector3 mTweenStartPos;
}
